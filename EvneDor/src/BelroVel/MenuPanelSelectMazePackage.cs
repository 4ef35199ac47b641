/*
 * Package list panel. On enable it loads the player's maze progress and adds one item for each
 * enabled MazePackages store item whose only reward is a MazePackageReward for a package GameCore
 * reports as existing. A package counts as complete only when every maze in its mazelist has a
 * progress entry marked complete. Rows are destroyed on disable, so each visit rebuilds the list.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelSelectMazePackage : MenuPanelBase
	{
		/// <summary>
		/// Holds the selected package key, which MenuPanelSelectMazeNew reads on enable; it is not
		/// serialized and lives only at runtime.
		/// </summary>
		[System.NonSerialized]
		[HideInInspector]
		public string m_MazePackage;
		
		[SerializeField]
		private UIScrollView m_ScrollView;
		[SerializeField]
		private UITable m_Table;

		[SerializeField]
		private MenuItemMazePackage p_ItemTemplate;
	
		void Awake()
		{
			gameObject.SetActive (false);
		}
		
		void OnEnable()
		{
	 		var lPlayerProgress = SingletonMonoBehaviour<User>.Instance.UnpackMazeInfo();
			
			var lStoreFront = SingletonMonoBehaviour<SelnoRelController>.Instance.GetStoreFront("MazePackages");
			foreach(EvneDor.Store.Core.StoreItem lItem in lStoreFront.Items)
			{
				if(!lItem.ItemEnabled)
					continue;
				
				if(lItem.Rewards == null || lItem.Rewards.Length != 1 || !(lItem.Rewards[0] is EvneDor.MiderelRetroMania.StoreItems.MazePackageReward))
					continue;
				
				EvneDor.MiderelRetroMania.StoreItems.MazePackageReward lPackage = lItem.Rewards[0] as EvneDor.MiderelRetroMania.StoreItems.MazePackageReward;

				if(!SingletonMonoBehaviour<GameCore>.Instance.MazePackageExists(lPackage.PrefKey))
					continue;
				
				// A failure while building one package, such as a missing list resource leaving
				// lListAsset null, is logged and skips only that package.
				try
				{ 
					bool lPackageComplete = true;
					TextAsset lListAsset = Resources.Load("Maze Binary/" + lPackage.PrefKey + "/mazelist") as TextAsset;

					var lMazeList = lListAsset.text.Split(new char[] {'\n'});
					for(int i=0; i<lMazeList.Length-1; i++)
					{
						// Keys are PrefKey, an underscore and the maze index, e.g. Pack_3. A
						// missing key counts as incomplete.
						string lName = lPackage.PrefKey + "_" + i;
						if(lPlayerProgress.ContainsKey(lName))
						{
							if(!lPlayerProgress[lName].complete)
							{
								lPackageComplete = false;
								break;
							}
						}
						else
						{
							lPackageComplete = false;
							break;
						}
					}

					Transform lItemTransform = p_ItemTemplate.Create(lItem, lPackageComplete);
					lItemTransform.parent = m_Table.transform;
					
					lItemTransform.transform.localScale = Vector3.one;
					lItemTransform.transform.localPosition = Vector3.zero;
				}
				catch(System.Exception e)
				{
					Debug.Log(e.Message);
				}
			}
			
			m_Table.Reposition();
			m_ScrollView.ResetPosition();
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
