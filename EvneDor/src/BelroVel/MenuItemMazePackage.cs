/*
 * Creates maze-package tiles in the shop and handles buying or opening them. Create clones this
 * component's object and unlocks free packages immediately. For priced packages it reads the
 * purchase flag stored under the package's PrefKey. When purchased, Click opens the package's maze
 * list. Otherwise it offers a purchase dialog if the cost is affordable, explains the
 * daily-challenge requirement for that cost type, or offers the coin shop.
 */
using UnityEngine;
using System.Collections;using EvneDor.Store;using EvneDor.Store.Core;
using EvneDor.MiderelRetroMania.StoreItems;

namespace BelroVel
{
	public class MenuItemMazePackage : MonoBehaviour
	{
		[SerializeField]
		private MenuPanelSelectMazePackage p_SelectMazePackage = null;

		[SerializeField]
		private MenuPanelCoinShop p_CoinShop = null;
		
		[SerializeField]
		private MenuPanelSelectMazeNew p_SelectMaze = null;
		
		[SerializeField]
		private GameObject p_Unlocked = null;
		
		[SerializeField]
		private GameObject p_Locked = null;
		
		[SerializeField]
		private GameObject p_Special = null;
		
		[SerializeField]
		private GameObject p_Coin = null;
		
		[SerializeField]
		private UILabel p_Amount = null;
		
		[SerializeField]
		private UILabel p_Label = null;		

		private StoreCostPackage p_CostPackage;
		private MazePackageReward p_RewardPackage;
		private bool p_Purchased;
		private string p_PrefKey;
		
		public MenuItemMazePackage ()
		{

		}
		
		public Transform Create (StoreItem lItem, bool lCompletePack)
		{
			if (! lItem.CheckMonoReward<MazePackageReward>()) {
				throw new System.Exception ("[SelnoRel Error] Store item has invalid reward items");
			}
			
			MazePackageReward package = lItem.Rewards [0] as MazePackageReward;
			
			GameObject menuItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			MenuItemMazePackage item = menuItem.GetComponent<MenuItemMazePackage> ();
			
			menuItem.name = "Maze Package: " + package.Name;
			menuItem.SetActive (true);
			item.p_RewardPackage = package;
			item.p_PrefKey = package.PrefKey;
			
			// A package with no costs is given at once and counts as purchased. p_CostPackage
			// stays null, but Click never reaches it for such items because purchased items take
			// the first branch.
			if (lItem.Costs.Length == 0) {
				item.p_RewardPackage.Give ();
				item.p_Purchased = true;
			} else {
				item.p_CostPackage = lItem.Costs [0];
				item.p_Amount.text = item.p_CostPackage.CostAsString ();
				
				int purchased = 0;
				// Any stored value above zero means bought; zero leaves the tile locked.
				User.Instance.GetSetting (package.PrefKey, out purchased);
				item.p_Purchased = purchased > 0;
			}
			
			item.p_Label.text = package.Name;
			item._SetLocked (!item.p_Purchased, lCompletePack);
			
			// Neither badge shows for free packages; a daily-challenge cost shows the special
			// badge and a coin cost shows the coin badge.
			item.p_Special.SetActive (item.p_CostPackage != null && item.p_CostPackage is DailyChallengeBlocker);
			item.p_Coin.SetActive (item.p_CostPackage != null && item.p_CostPackage is CoinPackage);
			
			return menuItem.transform;
		}

		/// <summary>
		/// Locked shows only the lock. Unlocked shows the unlocked marker only when lCompletePack
		/// is true, and otherwise shows neither.
		/// </summary>
		private void _SetLocked (bool lLocked, bool lCompletePack)
		{
			p_Locked.SetActive (lLocked);
			p_Unlocked.SetActive (!lLocked && lCompletePack);
		}
		
		private static Recipt qr;
		
		public void Click ()
		{
			if (p_Purchased) {
				// The package key is handed to the select panel before the maze list panel is
				// pushed.
				p_SelectMazePackage.m_MazePackage = p_PrefKey;
				MenuController.Instance.PushPanel (p_SelectMaze);
			} else if (p_CostPackage.CanAfford ()) {
				
				// CanAfford is checked before the cost type, so an affordable
				// DailyChallengeBlocker also reaches this buy dialog. In-app costs use the
				// dialogInAppBuy texts and other costs use the ShopDialogBuy texts, both built as
				// text1 + name + text2 + cost + text3.
				string buyTitle = string.Empty;
				if (p_CostPackage is InAppPurchaseCost) {
					buyTitle = LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogInAppBuy1.ToString ())
									+ p_Label.text
									+ LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogInAppBuy2.ToString ())
									+ p_CostPackage.CostAsString ()
									+ LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogInAppBuy3.ToString ());
				} else {
					buyTitle = LocalisationManager.Instance.GetLocalisation (LocalisationEnum.ShopDialogBuy1.ToString ())
									+ p_Label.text
									+ LocalisationManager.Instance.GetLocalisation (LocalisationEnum.ShopDialogBuy2.ToString ())
									+ p_CostPackage.CostAsString ()
									+ LocalisationManager.Instance.GetLocalisation (LocalisationEnum.ShopDialogBuy3.ToString ());
				}
				
				DialogCallback onBuyConfirmed = new DialogCallback (() => {
					p_CostPackage.Pay (new Recipt ((bool lResult) => {
						if (lResult) {
							// In-app costs skip Give here. Every successful payment marks the tile
							// purchased and hides both lock markers; the PrefKey setting is not
							// written in this method.
							if( !(p_CostPackage is InAppPurchaseCost) )
							{
								p_RewardPackage.Give();
							}
							p_Purchased = true;
							_SetLocked (false, false);
						}
															}));
				});
				
				DialogPanel.Instance.ShowDialog (700,
						400, 
						buyTitle, 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonOk.ToString ()), 
						onBuyConfirmed,
						null, 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonCancel.ToString ())
					);
			} else if (p_CostPackage is DailyChallengeBlocker) {
				DialogPanel.Instance.ShowDialog (700,
						400, 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.CompleteDailyForMaze.ToString ()), 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonOk.ToString ())
					);
			} else {
				// Reached for costs that cannot be afforded and are not daily-challenge gated;
				// openCoinShop pushes the coin shop panel.
				DialogCallback openCoinShop = new DialogCallback (() => {
					MenuController.Instance.PushPanel (p_CoinShop);
				});
				
				DialogPanel.Instance.ShowDialog (700,
						400, 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogBuyItemInsufficientCoins.ToString ()), 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonYes.ToString ()), 
						null, 
						openCoinShop, 
						LocalisationManager.Instance.GetLocalisation (LocalisationEnum.dialogButtonNo.ToString ())
					);
			}
		}
	}
}
