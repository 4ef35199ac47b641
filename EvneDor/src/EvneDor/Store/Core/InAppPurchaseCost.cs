/*
 * Cost paid through a real in-app purchase. It holds one string per store (iOS, Google Play,
 * Amazon) plus a non-consumable flag, and routes payment through InAppPurchaseManager.Instance.
 * Pay subscribes success and failure handlers to the manager's events, then starts the purchase,
 * and reports the outcome to the Recipt callback as true or false.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class InAppPurchaseCost : StoreCostPackage
	{
		public String iOS;
		public String GooglePlay;
		public String Amazon;
		public Boolean IsNonConsumable;
		
		public InAppPurchaseCost ()
		{}

		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.InAppPurchaseCost";
			json["iOS"] = iOS;
			json["GooglePlay"] = GooglePlay;
			json["Amazon"] = Amazon;
			json["IsNonConsumable"] = IsNonConsumable;
		}

		public override void Deserialise(Dictionary<string,object> json)
		{
			iOS = json.GetValueOrDefault<String>("iOS");
			GooglePlay = json.GetValueOrDefault<String>("GooglePlay");
			Amazon = json.GetValueOrDefault<String>("Amazon");
			IsNonConsumable = json.GetValueOrDefault<Boolean>("IsNonConsumable");
			base.Deserialise (json);
		}

		public override void Pay(Recipt lReciptCallback)
		{
			// Declared as null first so the anonymous method can refer to itself and unsubscribe
			// once it fires; on failure it removes only itself before reporting false.
			InAppPurchaseManager.PurchaseFailureDelegate lFailedDelegate = null;
			lFailedDelegate = delegate(){
				UnityEngine.Debug.Log ("Purchase failed callback called. replying to recipt with false.");
				InAppPurchaseManager.Instance.OnPurchaseFailure -= lFailedDelegate;
				lReciptCallback.Invoke(false);
			};
			InAppPurchaseManager.Instance.OnPurchaseFailure += lFailedDelegate;

			InAppPurchaseManager.PurchaseSuccessDelegate lSuccessDelegate = null;
			lSuccessDelegate = delegate(string lProductId, string lCountryCode, double priceInLocalCurrency, string lReceipt, string lSignature ) {
                UnityEngine.Debug.Log("Purchase Success callback called inside InAppPurchaseCost object.");
				// A success event for another product is ignored and leaves both handlers
				// subscribed.
				if(InAppPurchaseManager.Instance.MatchesProductId(lProductId, this))
				{
					MetricsManager.LogStorePurchase (lProductId, lCountryCode, priceInLocalCurrency);
					// Both handlers are removed before the callback, so later purchase events
					// cannot report to this Recipt again.
					InAppPurchaseManager.Instance.OnPurchaseSuccess -= lSuccessDelegate;
					InAppPurchaseManager.Instance.OnPurchaseFailure -= lFailedDelegate;
					lReciptCallback.Invoke(true);
				}
			};
			InAppPurchaseManager.Instance.OnPurchaseSuccess -= lSuccessDelegate;
			InAppPurchaseManager.Instance.OnPurchaseSuccess += lSuccessDelegate;

            InAppPurchaseManager.Instance.PerformPurchase(this);
		}

        public override bool CanAfford()
        {
            // Returns true for every call; no balance is checked.
            return true;
        }

        public override string CostAsString()
        {
            // With no manager instance the cost text is empty instead of throwing.
            if (InAppPurchaseManager.Instance != null)
            {
                return InAppPurchaseManager.Instance.GetCostOfItem(this);
            }
            return string.Empty;
        }
    }



}
