/*
 * Drives the pause panel. When shown during a running game it calls GameCore.Pause, and when
 * hidden in that state it calls Pause again, unless ExitGame has set p_Quitting. ExitGame plays a
 * voice line, clears the panels and fades to white, then returns GameCore to the menu and resets
 * the menu.
 */
using UnityEngine;

namespace BelroVel
{
	public class MenuPanelPause : MenuPanelBase
	{
		/// <summary>
		/// Set by ExitGame so that OnDisable skips its Pause call while the panels are being
		/// cleared on the way back to the menu.
		/// </summary>
		private bool	p_Quitting		= false;

		void Awake()
		{
			gameObject.SetActive(false);
		}

		void OnEnable()
		{
			if (SingletonMonoBehaviour<GameCore>.Instance.currentState == GameCore.GameState.STATE_RUNNING)
			{
				SingletonMonoBehaviour<GameCore>.Instance.Pause();
				// Reset on each running-state activation so an earlier exit attempt does not carry
				// over.
				p_Quitting = false;
			}
		}

		void OnDisable()
		{
			if (SingletonMonoBehaviour<GameCore>.Instance.currentState == GameCore.GameState.STATE_RUNNING)
			{
				if (!p_Quitting)
				{
					SingletonMonoBehaviour<GameCore>.Instance.Pause();
				}
			}
		}

		public void ExitGame()
		{
			p_Quitting = true;
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("411-25", SingletonMonoBehaviour<User>.Instance.currentLang());
			
			SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(false,
				()=>
				{		
					SingletonMonoBehaviour<MenuController>.Instance.FadeOutWhite(
						new EventDelegate(
							()=>	// go back to the menu after the fade
							{
								SingletonMonoBehaviour<GameCore>.Instance.BackToMenu();
								
								SingletonMonoBehaviour<MenuController>.Instance.ResetMenu();
							}));
				});		
		}
	}
}
