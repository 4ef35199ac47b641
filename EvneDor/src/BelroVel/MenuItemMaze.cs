/*
 * Creates numbered maze buttons by cloning this component's object and starts the chosen maze on
 * click unless it is locked. From the menu state it plays the intro first. From any other state it
 * clears panels and fades out, then ends any minigame and death scene before starting the game.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuItemMaze : MonoBehaviour
	{
		[SerializeField]
		private UILabel p_Name;
		
		[SerializeField]
		private UISprite p_LockedImage;
		
		[SerializeField]
		private UISprite p_UnlockedImage;
		
		[SerializeField]
		private UITweener p_Flash;
		
		private bool p_Locked;
		private int p_MazeIndex;
		private GameCore.LevelType p_MazePackage;

		public MenuItemMaze ()
		{

		}

		public Transform Create (int lIndex, bool lLocked, bool lFlash, GameCore.LevelType lMazePackage)
		{
			GameObject menuItem = Instantiate (gameObject, Vector3.zero, Quaternion.identity) as GameObject;
			menuItem.name = "Maze: " + lIndex.ToString ();
			menuItem.SetActive (true);
			
			MenuItemMaze item = menuItem.GetComponent<MenuItemMaze> ();
			// The caption is 1-based: index 0 reads as mapCaption followed by 1.
			item.p_Name.text = LocalisationManager.Instance.GetLocalisation (LocalisationEnum.mapCaption.ToString ()) + (lIndex + 1);
			item.p_Locked = lLocked;
			item.p_MazeIndex = lIndex;
			item.p_MazePackage = lMazePackage;
			item._SetLocked (item.p_Locked);
			item.p_Flash.enabled = lFlash;
			
			return menuItem.transform;
		}

		private void _SetLocked (bool locked)
		{
			p_LockedImage.gameObject.SetActive (locked);
			p_UnlockedImage.gameObject.SetActive (!locked);
		}

		public void Click ()
		{
			if (!p_Locked) {
				if (GameCore.Instance.currentState == GameCore.GameState.STATE_SHOW_MENU) {
					MenuController.Instance.PlayGameIntro (() => {
						GameCore.Instance.StartGame (p_MazePackage, p_MazeIndex);
					});
				} else {
					// Ending the minigame and death scene is deferred until the fade finishes and
					// happens right before StartGame.
					MenuController.Instance.ClearPanels (false, () => {
						MenuController.Instance.FadeOutBlack (new EventDelegate (() => {
							MinigameManager.Instance.EndMinigame ();
							DeathController.Instance.EndDeathScene ();
							GameCore.Instance.StartGame (p_MazePackage, p_MazeIndex);
						}));
					});
				}
			}
		}
	}
}
