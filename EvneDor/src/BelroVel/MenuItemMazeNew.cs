/*
 * Creates maze entries for a named package by cloning this component's object. Each entry shows
 * its position out of the package total and a completion marker, and starts that maze on click.
 * Click has no lock check. It always starts the game: through the intro from the menu state, or by
 * clearing panels and fading out otherwise.
 */
using UnityEngine;
using EvneDor.MiderelRetroMania.StoreItems;
using EvneDor.Store.Core;

namespace BelroVel
{
	public class MenuItemMazeNew : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Name = null;

		[SerializeField]
		private UILabel p_Number = null;

		[SerializeField]
		private GameObject p_Complete = null;
		
		private string p_Package;
		private int p_Index;

		public MenuItemMazeNew ()
		{
		}

		public Transform Create (string lPackage, string lName, int lIndex, int lCount, bool lComplete, UICenterOnClick.OnCenterCallback lOnClick)
		{			
			GameObject menuItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			menuItem.name = "Maze: " + lName;
			menuItem.SetActive (true);
			
			MenuItemMazeNew item = menuItem.GetComponent<MenuItemMazeNew> ();
			item.p_Name.text = lName;
			// The index is 0-based: lIndex 2 with lCount 10 shows "3/10".
			item.p_Number.text = (lIndex + 1) + "/" + lCount;
			item.p_Complete.SetActive (lComplete);
			
			item.p_Package = lPackage;
			item.p_Index = lIndex;
			// Requires a UICenterOnClick on the cloned object; its onClick is replaced with the
			// caller's callback.
			item.GetComponent<UICenterOnClick> ().onClick = lOnClick;
			
			return menuItem.transform;
		}
		
		public void Click ()
		{
			Debug.Log ("[Select Maze] Maze selected, starting game.");
			
			if (GameCore.Instance.currentState == GameCore.GameState.STATE_SHOW_MENU) {
				MenuController.Instance.PlayGameIntro (() => {
					GameCore.Instance.StartGame (p_Package, p_Index);
					
				});
			} else {
				MenuController.Instance.ClearPanels (false, () => {
					MenuController.Instance.FadeOutBlack (new EventDelegate (() => {
						MinigameManager.Instance.EndMinigame ();
						DeathController.Instance.EndDeathScene ();
						GameCore.Instance.StartGame (p_Package, p_Index);
						
					}));
				});
			}
		}

		public int index {
			get { return p_Index; }
		}
	}
}
