using UnityEngine;
using System.Collections.Generic;

using EvneDor.Store.Core;

/// <summary>
/// Registers the store's Google Play product ids with Unibill, starts purchases and reports how they end. Restored
/// purchases are reported as successes too.
/// </summary>
public class InAppPurchaseManager : SingletonMonoBehaviour<InAppPurchaseManager>
{
	public delegate void PurchaseFailureDelegate();
	public delegate void PurchaseSuccessDelegate(string lProductId, string lCountryCode, double lPriceInLocalCurrency, string lReceipt, string lSignature);

	public event PurchaseFailureDelegate OnPurchaseFailure;
	public event PurchaseSuccessDelegate OnPurchaseSuccess;

	/// <summary>
	/// Runs on every catalogue refresh; each in-app cost of every item is registered once, and this manager
	/// becomes Unibill's listener.
	/// </summary>
	public void Prepare(StoreFront[] lStoreFronts)
	{
		List<string> lProductIds = new List<string>();
		foreach (StoreFront lStoreFront in lStoreFronts)
		{
			foreach (StoreItem lItem in lStoreFront.Items)
			{
				foreach (StoreCostPackage lCost in lItem.Costs)
				{
					InAppPurchaseCost lIAPCost = lCost as InAppPurchaseCost;
					if (lIAPCost != null && !lProductIds.Contains(lIAPCost.GooglePlay))
					{
						lProductIds.Add(lIAPCost.GooglePlay);
					}
				}
			}
		}

		Unibiller.Initialise(lProductIds.ToArray(), _OnPurchaseComplete, _OnPurchaseFailed);
	}

	public void PerformPurchase(InAppPurchaseCost lCost)
	{
		Debug.Log("[IAP] Purchasing " + lCost.GooglePlay);
		Unibiller.initiatePurchase(lCost.GooglePlay);
	}

	public bool MatchesProductId(string lProductId, InAppPurchaseCost lCost)
	{
		return lProductId == lCost.GooglePlay;
	}

	public string GetCostOfItem(InAppPurchaseCost lCost)
	{
		UnibillProduct lProduct = Unibiller.GetProduct(lCost.GooglePlay);
		return (lProduct != null) ? lProduct.price : string.Empty;
	}

	private void _OnPurchaseComplete(UnibillProduct lProduct, string lReceipt)
	{
		if (OnPurchaseSuccess != null)
		{
			OnPurchaseSuccess(lProduct.id, lProduct.currency, lProduct.value, lReceipt, string.Empty);
		}
	}

	private void _OnPurchaseFailed(string lProductId)
	{
		Debug.Log("[IAP] Purchase failed: " + lProductId);
		if (OnPurchaseFailure != null)
		{
			OnPurchaseFailure();
		}
	}
}
