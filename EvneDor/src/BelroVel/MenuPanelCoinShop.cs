/*
 * Builds the coin shop list each time the panel is shown and removes it when the panel is hidden.
 * On enable it reads the "GoldStore" store front from the SelnoRelController singleton, creates
 * one row from the item template under the table for each enabled item, then lays out the table
 * and resets the scroll view. Awake deactivates the object, so rows are only built once the panel
 * is actually shown.
 */
using System;
using UnityEngine;
using EvneDor.Store.Core;

/// <summary>
/// A panel listing the coin packs available in the shop.
/// </summary>
namespace BelroVel
{
    public class MenuPanelCoinShop : MenuPanelBase
    {
        [SerializeField]
        private UIScrollView m_ScrollView;
        
        [SerializeField]
        private UITable m_Table;

        [SerializeField]
        private MenuItemCoin p_ItemTemplate;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        private void OnEnable()
		{
            StoreFront store = SingletonMonoBehaviour<SelnoRelController>.Instance.GetStoreFront("GoldStore");
            foreach (StoreItem item in store.Items)
            {
                if (!item.ItemEnabled)
                {
                    continue;
                }
                // If creating one item throws, the error is logged with the item's name and that
                // item is skipped, so the rest of the rows are still built.
                try
                {
                    Transform itemTransf = p_ItemTemplate.Create(item);
                    itemTransf.parent = m_Table.transform;
                    // Each row gets a zero local position and unit scale after reparenting, and
                    // then m_Table.Reposition places it.
                    itemTransf.localPosition = Vector3.zero;
                    itemTransf.localScale = Vector3.one;
                }
                catch (Exception e)
                {
                    Debug.Log(e.Message + ": " + item.Name);
                }
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();
		}

        private void OnDisable()
        {
            // Cleanup the shop items.
            foreach (Transform child in m_Table.transform)
            {
                // Unity's Destroy takes effect at the end of the frame, so the rows are still
                // children when the Reposition below runs.
                Destroy(child.gameObject);
            }
            m_Table.Reposition();
            m_ScrollView.ResetPosition();
        }
    }
}
