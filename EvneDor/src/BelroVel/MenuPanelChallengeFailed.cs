/*
 * Challenge-failed screen, which starts inactive. SetChallenges rebuilds its list of challenge
 * rows from a template. Play Again and Exit first animate the panel stack away, then fade, and
 * either restart the game or return to the menu and reset it.
 */
using System;
using UnityEngine;

namespace BelroVel {
	public class MenuPanelChallengeFailed : MenuPanelBase {
		[SerializeField] private UIScrollView m_ScrollView;
		[SerializeField] private UITable m_Table;
		[SerializeField] private MenuItemChallengeComplete p_ItemTemplate;
		
		private void Awake() {
			gameObject.SetActive( false );
		}
		
		public void SetChallenges( MenuPanelChallengeSucceeded.Challenge[] lChallenges ) {
			// Old rows are destroyed; Unity removes them at the end of the frame, so repositionNow
			// asks the table to lay out again later.
			foreach( Transform lTransform in m_Table.transform ) {
				Destroy( lTransform.gameObject );
			}
			
			foreach( MenuPanelChallengeSucceeded.Challenge lChallenge in lChallenges ) {
				try {
					Transform lTransform = p_ItemTemplate.Create( lChallenge.m_Description, lChallenge.m_Complete );
					lTransform.parent = m_Table.transform;
					lTransform.transform.localScale = Vector3.one;
					lTransform.transform.localPosition = Vector3.zero;
				} catch( Exception e ) {
					Debug.Log( e.Message + ": " + lChallenge.m_Description );
				}
			}
			
			m_Table.Reposition();
			m_Table.repositionNow = true;
			m_Table.onReposition = m_ScrollView.ResetPosition;
		}
		
		public void PlayAgain() {
			// Ends the death scene and minigame, hides the backdrop and restarts, but only after
			// the panel hide and the black fade-out have finished.
			MenuController.Instance.ClearPanels( false, delegate() {
				MenuController.Instance.FadeOutBlack( new EventDelegate(delegate() {
					SingletonMonoBehaviour<DeathController>.Instance.EndDeathScene();
					SingletonMonoBehaviour<MinigameManager>.Instance.EndMinigame();
					SingletonMonoBehaviour<MenuController>.Instance.challengeBackdrop = false;
					SingletonMonoBehaviour<GameCore>.Instance.StartGame();
				}) );
			} );
		}
		
		public void ExitGame() {
			// Returns to the menu and resets it only after the panel hide and the white fade-out.
			MenuController.Instance.ClearPanels( false, delegate() {
				MenuController.Instance.FadeOutWhite( new EventDelegate(delegate() {
					GameCore.Instance.BackToMenu();
					MenuController.Instance.ResetMenu();
				}));
			} );
		}
		
		/// <summary>
		/// Escape leaves the game rather than only popping this panel.
		/// </summary>
		public override void OnBackButton() {
			ExitGame();
		}
	}
	
}
