/*
 * Handles difficulty choice: each handler plays the menu's game intro and, in its completion
 * callback, starts an endless game at the chosen difficulty.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelSelectDifficulty : MenuPanelBase
	{
		void Awake()
		{
			gameObject.SetActive(false);
		}

		/// <summary>
		/// The level starts only once the intro callback runs, not when the button is pressed.
		/// </summary>
		public void StartInfiniteEasy()
		{
            SingletonMonoBehaviour<MenuController>.Instance.PlayGameIntro(
                ()=>
                {
                    SingletonMonoBehaviour<GameCore>.Instance.StartGame(GameCore.LevelType.INFINITE_EASY);
                });
		}


		public void StartInfiniteHard()
        {
            SingletonMonoBehaviour<MenuController>.Instance.PlayGameIntro(
                ()=>
                {
                    SingletonMonoBehaviour<GameCore>.Instance.StartGame(GameCore.LevelType.INFINITE_HARD);
                });
		}
	}
}
