/*
 * Shop panel: enabling it adds one row for each enabled item in the Shop store front, and
 * disabling destroys the rows. If the user's autoPotion flag is set, enabling also sets
 * superInvincible.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelShop : MenuPanelBase
	{
		[SerializeField]
		private UIScrollView m_ScrollView;
		[SerializeField]
		private UITable m_Table;

		[SerializeField]
		private MenuItemShop p_ItemTemplate;
	
		
		void Awake()
		{
			gameObject.SetActive (false);
		}
		
		void OnEnable()
		{
			if(SingletonMonoBehaviour<User>.Instance.autoPotion)
				SingletonMonoBehaviour<User>.Instance.superInvincible = true;

			var lStoreFront = SingletonMonoBehaviour<SelnoRelController>.Instance.GetStoreFront("Shop");
			foreach(EvneDor.Store.Core.StoreItem lItem in lStoreFront.Items)
			{
				if(!lItem.ItemEnabled)
					continue;
				
				//Don't need to do null checking, because this should always be MiderelRetroMania compliant
				Transform lItemTransform = p_ItemTemplate.Create(lItem);
				lItemTransform.parent = m_Table.transform;
				
				lItemTransform.transform.localScale = Vector3.one;
				lItemTransform.transform.localPosition = Vector3.zero;
			}
			
			m_Table.Reposition();
			m_Table.repositionNow = true;
			// The scroll view resets from the table's onReposition callback, so it follows the
			// queued layout rather than preceding it.
			m_Table.onReposition = m_ScrollView.ResetPosition;
		}
		
		void OnDisable()
		{
			foreach(Transform child in m_Table.transform)
			{ 
				GameObject.Destroy(child.gameObject);
			}
			m_Table.Reposition();
			m_ScrollView.ResetPosition();
		}
	}
}
