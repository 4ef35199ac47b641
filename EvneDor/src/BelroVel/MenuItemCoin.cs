/*
 * Builds coin-pack shop entries by cloning this component's object and filling the clone from a
 * store item, then runs an in-app purchase when an entry is clicked. Create must be called on the
 * template object and returns the clone's transform; Click relies on the clone's reward and cost
 * fields. Click asks for confirmation, then pays through the cost's receipt callback. On success
 * it logs the purchase; on failure it waits for open dialogs to close, then reports a network or
 * generic error. MenuShopBlocker is switched on before paying and switched off on both outcomes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using EvneDor.Store;
using EvneDor.Store.Core;
using EvneDor.MiderelRetroMania.StoreItems;

namespace BelroVel
{
	public class MenuItemCoin : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Name = null;

		[SerializeField]
		private UILabel p_CostLabel = null;
		
		private GoldRewardPackage p_Reward;
		private InAppPurchaseCost p_Cost;

		public MenuItemCoin ()
		{

		}

		/// <summary>
		/// Rejects items whose reward and cost are not of the expected types, so the Rewards[0] and
		/// Costs[0] casts below hold.
		/// </summary>
		public Transform Create (StoreItem lItem)
		{
			if (! lItem.CheckMonoReward<GoldRewardPackage> () ||
				! lItem.CheckMonoCost<InAppPurchaseCost> ()) {
				throw new System.Exception ("[SelnoRel Error] Store item has invalid reward items");
			}

			GameObject menuItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			MenuItemCoin item = menuItem.GetComponent<MenuItemCoin> ();
			item.p_Reward = lItem.Rewards [0] as GoldRewardPackage;
			item.p_Cost = lItem.Costs [0] as InAppPurchaseCost;

			// Groups thousands with n0 and swaps '.' for ','. So 1500 shows as "1,500" whether the
			// culture groups with '.' or ','.
			item.p_Name.text = string.Format ("{0:n0}", item.p_Reward.gold).Replace ('.', ',') + " " + LocalisationManager.Instance.GetLocalisation ("coinsName");
			item.p_CostLabel.text = item.p_Cost.CostAsString ();
			
			menuItem.name = "Coin: " + item.p_Reward.gold;
			menuItem.SetActive (true);
			
			return menuItem.transform;
		}

		public void Click ()
		{
			DialogCallback onBuyConfirmed = new DialogCallback (() => {
				MenuShopBlocker.Instance.enabled = true;
				p_Cost.Pay (new Recipt ((bool lSuccess) => {
					if (lSuccess) {
						// Give runs only for non-in-app costs. p_Cost is typed InAppPurchaseCost,
						// so this branch grants nothing itself and only logs, e.g. IAP =
						// "1000_Coins".
						if (! (p_Cost is InAppPurchaseCost)) {
							p_Reward.Give ();
						}

						string eventName = "Purchase";
						Dictionary<string, string> eventData = new Dictionary<string, string> ();
						eventData.Add ("IAP", p_Reward.gold + "_Coins");
						
						MetricsManager.LogEventWithParameters (eventName, eventData);

						MenuShopBlocker.Instance.enabled = false;
					} else {
						StartCoroutine (_WaitForShopError ());
					}
				}));
			});

			DialogPanel.Instance.ShowDialog (
							700,
							400,
							LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogInAppBuy1.ToString()) + p_Name.text + LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogInAppBuy3.ToString()),
							LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonYes.ToString()),
							onBuyConfirmed,
							null,
							LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonNo.ToString())
						);
		}
		
		private IEnumerator _WaitForShopError ()
		{
			// Keeps the shop blocker on until DialogPanel reports no dialog showing; only then is
			// the error dialog opened.
			while (DialogPanel.Instance.dialogeShowing) {
				yield return new WaitForEndOfFrame ();
			}
			MenuShopBlocker.Instance.enabled = false;
			
			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				DialogPanel.Instance.ShowDialog (700, 400, LocalisationManager.Instance.GetLocalisation (LocalisationEnum.NoInternet.ToString()), LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonOk.ToString()));
			}
			else
			{
				DialogPanel.Instance.ShowDialog (700, 400, LocalisationManager.Instance.GetLocalisation (LocalisationEnum.WentWrong.ToString()), LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonOk.ToString()));
			}
		}
	}
}
