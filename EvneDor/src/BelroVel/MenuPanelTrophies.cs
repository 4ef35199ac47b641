/*
 * Rebuilds 20 achievement rows under the scroll view on every enable, with names and descriptions
 * read from localisation keys trophyName01 to trophyName20 and trophyDesc01 to trophyDesc20.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelTrophies : MenuPanelBase
	{
		[SerializeField]
		private UIScrollView m_ScrollView;
		[SerializeField]
		private MenuItemAchivement p_ItemTemplate;
	
		void Awake()
		{
			gameObject.SetActive (false);
		}
		
		void OnEnable()
		{
			foreach(Transform child in m_ScrollView.transform)
			{ 
				GameObject.Destroy(child.gameObject);
			}

			for(int i=0; i<20; i++)
			{
				var lName = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation("trophyName" + (i+1).ToString("00"));
				var lDescription = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation("trophyDesc" + (i+1).ToString("00"));
				// Even indices show as unlocked; saved progress plays no part.
				var lUnlocked = i%2==0;
				Transform lItemTransform = p_ItemTemplate.Create(lName, lUnlocked, lDescription);
				lItemTransform.parent = m_ScrollView.transform;
				// Rows stack downward by the template widget's height, so a height of 60 puts row
				// 3 at y -180.
				lItemTransform.localPosition = new Vector3(0, i*-p_ItemTemplate.GetComponent<UIWidget>().height, 0);;
				lItemTransform.localScale = Vector3.one;
			}

			m_ScrollView.ResetPosition ();
		}
	}
}
