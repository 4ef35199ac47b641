/*
 * Challenge-succeeded screen, which starts inactive. It also defines the Challenge row data used
 * by the failed screen. SetChallenges rebuilds its list of rows from a template. ExitGame animates
 * the panel stack away, fades to white, returns to the menu and resets it.
 */
using System;
using UnityEngine;

namespace BelroVel {
	public class MenuPanelChallengeSucceeded : MenuPanelBase {
		//------------------------------------------------------------------------------
		[SerializeField] private UIScrollView m_ScrollView;
		[SerializeField] private UITable m_Table;
		[SerializeField] private MenuItemChallengeComplete p_ItemTemplate;
		
		/// <summary>
		/// One row of the list: the text shown and whether it is drawn as completed.
		/// </summary>
		public struct Challenge {
			public string m_Description;
			public bool m_Complete;
			
			public Challenge( string lDescription, bool lComplete ) {
				m_Description = lDescription;
				m_Complete = lComplete;
			}
		}
		
		private void Awake() {
			gameObject.SetActive( false );
		}
		
		public void SetChallenges( Challenge[] lChallenges ) {
			// Destroyed rows disappear at the end of the frame, so repositionNow triggers a later
			// layout that no longer counts them.
			foreach( Transform lTransform in m_Table.transform ) {
				Destroy( lTransform.gameObject );
			}
			
			foreach( Challenge lChallenge in lChallenges ) {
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
		
		public void Continue() {
			
		}
		
		public void ExitGame() {
			// The white fade starts only once the panel's hide animation has finished, and the
			// menu is reset only after the fade.
			MenuController.Instance.ClearPanels( false, delegate() {
				MenuController.Instance.FadeOutWhite( new EventDelegate(delegate() {
					GameCore.Instance.BackToMenu();
					MenuController.Instance.ResetMenu();
				}));
			} );
		}
		
		public override void OnBackButton() {
			ExitGame();
		}
	}
	
}
