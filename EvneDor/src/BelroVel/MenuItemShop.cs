/*
 * Builds and drives one row of a shop menu. A template instance clones itself in Create, fills the
 * clone's labels, sprite and bought/purchase state from a store item's first reward and first
 * cost, and returns the clone's transform for placement. Click reads the user's stored level for
 * the reward's preference key, asks for confirmation and pays; on success it grants the reward,
 * refreshes the row and logs a metric. A failed payment hands off to a coroutine that waits for
 * open dialogs to close before reporting.
 */
using UnityEngine;
using EvneDor.MiderelRetroMania.StoreItems;
using System;
using System.Collections.Generic;
using System.Collections;

using Recipt = EvneDor.Store.Core.Recipt;





namespace BelroVel
{
    public class MenuItemShop : MonoBehaviour
    {	
	/// <summary>
	/// Panel pushed by the callback of the insufficient-funds dialog that Click shows.
	/// </summary>
	[SerializeField] MenuPanelCoinShop p_CoinShop;
        [SerializeField] UILabel p_Name;
        [SerializeField] UILabel p_Description;
        [SerializeField] UILabel p_Cost;
        [SerializeField] UISprite p_Graphic;
        [SerializeField] GameObject p_Bought;
        [SerializeField] GameObject p_Purchase;
        [SerializeField] GameObject p_Coin;
        [SerializeField] UIWidget p_Container;


        /// <summary>
        /// Set only on clones by Create, and read by Click and _WaitForShopError, so those methods
        /// expect a row built through Create.
        /// </summary>
        BaseStoreItem  p_RewardPackage = null;
        EvneDor.Store.Core.StoreCostPackage p_CostPackage = null;

        /// <summary>
        /// Call on the template: it instantiates a copy of this whole GameObject at the origin and
        /// configures the copy's component, leaving this instance's fields unchanged.
        /// </summary>
        public Transform Create(EvneDor.Store.Core.StoreItem lItem)
        {
            // Rejects the item before anything is cloned if the BaseStoreItem reward check fails.
            if(!SelnoRelCoreExtension.CheckMonoReward<BaseStoreItem>(lItem))
                throw new Exception("[SelnoRel Error] Store item has invalid reward items");

            GameObject go = Instantiate(this.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
            MenuItemShop item = go.GetComponent< MenuItemShop >();

            item.p_RewardPackage = lItem.Rewards[0] as BaseStoreItem;
            // An item with no costs leaves the cost package null.
            item.p_CostPackage = lItem.Costs.Length > 0 ? lItem.Costs[0] : null;

            // SetSuperPotionComplete looks up a sibling row by this "Item: " + NameKey name, so
            // changing the format changes what that lookup finds.
            go.name = "Item: " + item.p_RewardPackage.NameKey;
	

            go.SetActive(true);
            item.p_Name.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(item.p_RewardPackage.NameKey);
            item.p_Description.text = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(item.p_RewardPackage.DescriptionKey);
            int level = 0;
            // The stored purchase level for the reward's preference key decides the price and the
            // bought state below.
            SingletonMonoBehaviour<User>.Instance.GetSetting(item.p_RewardPackage.PrefKey, out level);

            // The Item_SuperInvincible row is shown as level 1 whenever the user's autoPotion flag
            // is set, whatever its stored level.
            if (item.p_RewardPackage.PrefKey == "Item_SuperInvincible")
            {
            	if (SingletonMonoBehaviour<User>.Instance.autoPotion){
            		level = 1;
            	}
            }

            if(item.p_RewardPackage is MultiStoreItem)
            {
                MultiStoreItem group_item = (item.p_RewardPackage as MultiStoreItem);
                EvneDor.Store.Core.StoreFront store = group_item.m_GroupStoreFront;
                // Clamps to the last tier index. For example, stored level 5 with 4 tiers gives
                // Min(5, 3) = 3.
                level = Math.Min(level, store.Items.Length - 1);
                EvneDor.Store.Core.StoreItem curItem = store.Items[level];
                
                EvneDor.Store.Core.StoreItem currentUpgradeItem = group_item.currentItem;
                // Price comes from the group's current upgrade item, not from lItem's costs. With
                // no current item the cost label is set to null.
                item.p_Cost.text = currentUpgradeItem == null ? null : currentUpgradeItem.Costs[0].CostAsString();
                item.p_Graphic.spriteName = item.p_RewardPackage.GetSpriteKey();
                // A row is complete at the top tier: with numItems 4, levels 3 and above show the
                // bought marker.
                item._SetComplete(level >= ((item.p_RewardPackage as MultiStoreItem).numItems -1));
            }
            else
            {
                item.p_Cost.text = item.p_CostPackage.CostAsString();
                item.p_Graphic.spriteName = item.p_RewardPackage.GetSpriteKey();
                // Single-level rewards count as bought as soon as the stored level is above 0.
                item._SetComplete(level > 0);
            }

            // The coin icon appears only for a non-empty price that is neither the "Gold
            // Multiplier" item nor an in-app purchase cost.
            item.p_Coin.SetActive(item.p_Cost.text != string.Empty && lItem.Name != "Gold Multiplier" && !(item.p_CostPackage is EvneDor.Store.Core.InAppPurchaseCost));
            return go.transform;
        }

        /// <summary>
        /// Keeps the purchase button and the bought marker as exact opposites.
        /// </summary>
        void _SetComplete(bool complete)
        {
            p_Purchase.SetActive(!complete);
            p_Bought.SetActive(complete);
        }
        
        /// <summary>
        /// Re-reads the level from user settings rather than relying on what Create displayed.
        /// </summary>
        public void Click()
        {
            int currentLevel = 0;
            SingletonMonoBehaviour<User>.Instance.GetSetting(p_RewardPackage.PrefKey, out currentLevel);

            // Single items top out at level 1 and tiered items at numItems - 1; for example, 3
            // tiers give a max of 2.
            int maxLevel = p_RewardPackage is MultiStoreItem ? (p_RewardPackage as MultiStoreItem).numItems - 1 : 1;
            // Level this purchase should reach; _WaitForShopError compares against it to tell a
            // purchase that went through from one that did not.
            int targetLevel = p_RewardPackage is MultiStoreItem ? (p_RewardPackage as MultiStoreItem).currentLevel + 1 : 1;

            // At or above the max, only the unavailable dialog is shown and payment is never
            // reached.
            if(currentLevel >= maxLevel)
            {
                SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogBuyItemUnavailable.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
                return;
            }

            // Tiered items pay the first cost of their current upgrade item, so the price follows
            // the tier rather than the package stored by Create.
            EvneDor.Store.Core.StoreCostPackage costPackage = p_RewardPackage is MultiStoreItem ? (p_RewardPackage as MultiStoreItem).currentItem.Costs[0] : p_CostPackage;

            if(costPackage.CanAfford()) {
                string dialogMessage = string.Empty;
                // In-app and currency purchases use separate localised fragments, each joined as
                // fragment, item name, fragment, price, fragment.
                if(costPackage is EvneDor.Store.Core.InAppPurchaseCost)
                {
                    dialogMessage = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogInAppBuy1.ToString()) + p_Name.text + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogInAppBuy2.ToString()) + costPackage.CostAsString() + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogInAppBuy3.ToString());
                }
                else
                {
                    dialogMessage = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.ShopDialogBuy1.ToString()) + p_Name.text + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.ShopDialogBuy2.ToString()) + costPackage.CostAsString() + SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.ShopDialogBuy3.ToString());
                }

                SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 400, dialogMessage, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()), delegate
                { 
                    // Blocks shop input while payment is outstanding. The success branch clears it
                    // here, and the failure branch clears it inside _WaitForShopError.
                    SingletonMonoBehaviour<MenuShopBlocker>.Instance.enabled = true;

                    costPackage.Pay(new Recipt( delegate(bool lSuccess){
                        if(lSuccess)
                        {                           
                            // Only non-in-app purchases are granted their reward inside this
                            // callback.
                            if(!(costPackage is EvneDor.Store.Core.InAppPurchaseCost))
                            {
                            	p_RewardPackage.Give();
                            }

                        	SetSuperPotionComplete();

                            // Re-reads the level after granting so the row reflects the new tier.
                            SingletonMonoBehaviour<User>.Instance.GetSetting(p_RewardPackage.PrefKey , out currentLevel);

                            // Below the max, the row stays purchasable at the next price.
                            // Otherwise the price is cleared and the row is marked bought.
                            if (currentLevel < maxLevel)
                            {
                                EvneDor.Store.Core.StoreCostPackage nextCost = p_RewardPackage is MultiStoreItem ? (p_RewardPackage as MultiStoreItem).currentItem.Costs[0] : p_CostPackage;
                                p_Cost.text = nextCost.CostAsString();
                                _SetComplete(false);
                            }
                            else
                            {
                                p_Cost.text = null;
                                _SetComplete(true);
                            }

                            p_Graphic.spriteName = p_RewardPackage.GetSpriteKey();

                            String eventName = "Purchase";

                            Dictionary<string, string> paramters = new Dictionary<string, string>();
                            // The key records the payment kind and the value records the
                            // preference key, e.g. GoldPurchase mapped to PrefKey.
                            paramters.Add(costPackage is EvneDor.Store.Core.InAppPurchaseCost ? "IAP" : "GoldPurchase", p_RewardPackage.PrefKey );

                            MetricsManager.LogEventWithParameters(eventName, paramters);

                            SingletonMonoBehaviour<MenuShopBlocker>.Instance.enabled = false;
                        }
                        else
                        {
                            MoonBug.LogWarning("[IAP] Purchase failed, starting coroutine");
                            // The blocker stays enabled until the coroutine finishes waiting, so
                            // the shop ignores input until the error is reported.
                            StartCoroutine(_WaitForShopError(targetLevel));
                        }
                    }));
                },
                null, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonCancel.ToString()));
            } else {
                // When the cost cannot be afforded, the dialog's callback pushes the coin shop
                // panel.
                SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogBuyItemInsufficientCoins.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()), null, delegate{
			SingletonMonoBehaviour<MenuController>.Instance.PushPanel(p_CoinShop);
		}, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonNo.ToString()), null);
            }
        }


        /// <summary>
        /// Runs after every successful purchase but acts only for Item_AutoPotion. It sets the
        /// user's superInvincible flag and marks the sibling named "Item: ShopItem11" as bought,
        /// which relies on Create's naming and on both rows sharing a parent.
        /// </summary>
        private void SetSuperPotionComplete()
        {
            if (p_RewardPackage.PrefKey == "Item_AutoPotion")
            {
                Debug.Log("[Shop] Setting super potion to complete");
                SingletonMonoBehaviour<User>.Instance.superInvincible = true;
                
                Transform item = this.transform.parent.Find("Item: ShopItem11");
                if (item != null)
                {
                    item.GetComponent<MenuItemShop>()._SetComplete(true);
                }
                else
                {
                    Debug.LogWarning("[Shop] Could not find super potion item to set to true.");
                }

            }

        }
    /// <summary>
    /// Reports a failed payment, checking whether the level rose anyway to choose between an error
    /// message and a restored message.
    /// </summary>
    private IEnumerator _WaitForShopError(int targetLevel)
        {
   			// Polls at each frame end so the report never opens while another dialog is up.
   			while(SingletonMonoBehaviour<DialogPanel>.Instance.dialogeShowing)
   			{
   				yield return new WaitForEndOfFrame();
   			}
   			
   			
	        // Releases the blocker that Click enabled before paying.
	        SingletonMonoBehaviour<MenuShopBlocker>.Instance.enabled = false;
            // No connection is reported before any level check.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
		        SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700,400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.NoInternet.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
            }
            else if(p_RewardPackage is MultiStoreItem)
            {
                MultiStoreItem mItem = p_RewardPackage as MultiStoreItem;
                // If the tier level is still below targetLevel, nothing was bought; reaching it is
                // reported as a restored purchase.
                if(mItem.currentLevel < targetLevel) {
	            	SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700,400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.WentWrong.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
            	} else {
	            	SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700,400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.PurchaseRestored.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
            	}
            }
            else
            {
            	int level = 0;
            	SingletonMonoBehaviour<User>.Instance.GetSetting(p_RewardPackage.PrefKey, out level);
                // For single items, any nonzero stored level counts as restored.
                if(level == 0) {
	            	SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700,400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.WentWrong.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
            	} else {
	            	SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700,400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.PurchaseRestored.ToString()), SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()));
            	}
            }			 
		}
    }
}
