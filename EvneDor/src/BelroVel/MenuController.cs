/*
 * Singleton that runs the menu overlay. It keeps a stack of panels where only the top one is
 * visible, and it animates four shared button groups (back, coin total, context, coin shop) from
 * the state on screen to the next panel's ContextState. When the stack is empty it falls back to a
 * stored default state. PushPanel, PopPanel and ClearPanels are the only ways the stack changes
 * besides ResetMenu and PlayGameIntro. The class also routes the Escape key, runs the screen fades
 * and the head transition, formats the coin total, shows queued notifications one at a time, and
 * fills and pushes the map, results, challenge, pause and save-me panels.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Extension;

namespace BelroVel {
	public class MenuController : SingletonMonoBehaviour<MenuController> {
		#region Public Members
		//--------------------------------------------------------------------------
		// Unity References
		[Header("Main")]
		[SerializeField] private MenuPanelMain p_Background;
		
		/// <summary>
		/// Only the top panel is shown; lower panels were hidden when they were covered, so every
		/// clear hides just the top one.
		/// </summary>
		private Stack<MenuPanelBase> p_PanelStack;
		
		// All the ui on the main panel
		[Header("Context Buttons")]
		[SerializeField] private UITweener[] p_Back;
		[SerializeField] private UITweener[] p_CoinTotal;
		
		[SerializeField] private UILabel p_CoinLabel;	
		
		[SerializeField] private UITweener[] p_Context;
		
		[SerializeField] private UITweener[] p_CoinShop;
		
		/// <summary>
		/// ContextState used whenever the stack is empty; it is also the baseline each first push
		/// and last pop is compared against.
		/// </summary>
		[HideInInspector] [SerializeField] private ContextState p_DefaultConextState;
		
		[Header("Notifications")]
		// all the notifications
		[SerializeField] private MenuPanelNotification p_NotificationPanel;
		/// <summary>
		/// Messages waiting for the single notification panel; at most one is on screen at a time.
		/// </summary>
		private Queue<string> p_Notifications;
		
		[Header("Panel Access")]
		// Panel refferences
		[SerializeField] private MenuPanelMap p_MapPanel;
		[SerializeField] private MenuPanelResults p_ResultsPanel;
		[SerializeField] private MenuPanelMineCompleted p_MineCompletedPanel;
		[SerializeField] private MenuPanelChallengeFailed p_ChallengeFailedPanel;
		[SerializeField] private MenuPanelChallengeSucceeded p_ChallengeSucceeded;
		[SerializeField] private MenuPanelPause p_PausePanel;
		[SerializeField] private MenuPanelMoreLives p_MoreLivesPanel;
		
		[SerializeField] private UIPanel p_ChallengeResultsBackdrop; 
		
		[Header("Fades")]
		// Fades
		[SerializeField] private UITweener[] p_FadeInBlack;
		[SerializeField] private UITweener[] p_FadeInWhite;
		[SerializeField] private UITweener[] p_FadeInWhiteFast;
		[SerializeField] private UITweener[] p_FadeOutBlack;
		[SerializeField] private UITweener[] p_FadeOutWhite;
		[SerializeField] private UITweener[] p_FadeOutWhiteFast;
		
		/// <summary>
		/// Only element 0 has its duration and finish handler set by the head transitions; the
		/// whole array is played together.
		/// </summary>
		[SerializeField] private UITweener[] p_TransitionHead;
		
		#endregion
		#region Public Functions
		//--------------------------------------------------------------------------
		// Initialization
		public override void Awake() {
			// Awake sets the default context to all flags off, reads the saved coin total (0 if
			// the setting leaves it unchanged) into the label, and creates the stack and queue
			// before the base singleton Awake runs.
			p_ChallengeResultsBackdrop.gameObject.SetActive( false );
			p_DefaultConextState.m_Back = false;
			p_DefaultConextState.m_CoinShop = false;
			p_DefaultConextState.m_Context = false;
			p_DefaultConextState.m_CoinTotal = false;
			
			int lTotalCoins = 0;
			SingletonMonoBehaviour<User>.Instance.GetSetting( "total_coins", out lTotalCoins );
			UpdateGoldDisplay( lTotalCoins );
			
			p_PanelStack = new Stack<MenuPanelBase>( 16 );
			p_Notifications = new Queue<string>( 16 );
			
			base.Awake();
		}
		
		/// <summary>
		/// Returns the menu to its start: the default context becomes "context group only" and is
		/// animated from whatever is on screen. The background is snapped visible, and the top
		/// panel is hidden at once without animation. The stack is then emptied, and the death
		/// scene and minigame are ended.
		/// </summary>
		public void ResetMenu() {
			ContextState lState;
			lState.m_Back = false;
			lState.m_CoinShop = false;
			lState.m_Context = true;
			lState.m_CoinTotal = false;

			p_ChallengeResultsBackdrop.gameObject.SetActive( false );
			
			SetDefaultContextState( lState );
			int lTotalCoins = 0;
			SingletonMonoBehaviour<User>.Instance.GetSetting( "total_coins", out lTotalCoins );
			UpdateGoldDisplay( lTotalCoins );
			
			p_Background.ShowNow();
			p_ChallengeResultsBackdrop.gameObject.SetActive( false );
			// Only the top panel needs hiding, since covered panels are already hidden.
			if( p_PanelStack.Count > 0 ) {
				p_PanelStack.Peek().HideNow();
			}
			p_PanelStack.Clear();
			
			
			SingletonMonoBehaviour<DeathController>.Instance.EndDeathScene();
			SingletonMonoBehaviour<MinigameManager>.Instance.EndMinigame();
		}
		
		/// <summary>
		/// Escape is ignored while MenuClickBlocker is on, that is during panel and intro
		/// animations. Otherwise the first match wins, in this order: an open dialog, an open shop
		/// (swallowed), the top panel's OnBackButton, then the game state with no panel open (exit
		/// dialog on the menu, pause panel while running).
		/// </summary>
		private void Update() {
			if( !MenuClickBlocker.Instance.enabled && Input.GetKeyDown( KeyCode.Escape ) ) {
				if( DialogPanel.Instance.dialogeShowing ) {
					DialogPanel.Instance.BackPressed();
				} else if ( MenuShopBlocker.Instance.enabled ) {
					// nothing, shops open
				} else if( p_PanelStack.Count > 0 ) {
					p_PanelStack.Peek().OnBackButton();
				} else {
					switch( GameCore.Instance.currentState ) {
					case GameCore.GameState.STATE_SHOW_MENU:
						p_Background.Dialog_ExitGame();
						break;
					case GameCore.GameState.STATE_RUNNING:
						PushPanel( p_PausePanel );
						break;
					default:
						break;
					}
				}
			}
		}
	
		// for main menu
		public void JustStartTheGame() {
			// Starts level INFINITE_EASY with argument 0 only after the intro run and black fade
			// have finished.
			MenuController.Instance.PlayGameIntro( delegate {
				GameCore.Instance.StartGame( GameCore.LevelType.INFINITE_EASY, 0 );
			});
		}
		
		#region Panel Controls
		//--------------------------------------------------------------------------
		// Panel Controls
		public void PushPanel( MenuPanelBase lPanel ) {
			// active panel, hide it
			if( p_PanelStack.Count > 0 ) {
				// The covered panel animates out but stays on the stack, so PopPanel can show it
				// again.
				p_PanelStack.Peek().Hide();
			} else { 
				// no panel, block click
				p_Background.clickBlocker = true;
			}
			
			// set context
			ContextState lCurrentContextState = ( ( p_PanelStack.Count == 0 ) ? 
				p_DefaultConextState : 
				p_PanelStack.Peek().contextState );
			
			// Only groups whose flag differs between the old and new state are played. For
			// example, going from the default (all off) to a panel with m_Back on plays just
			// p_Back.
			_ApplyContextState( lPanel.contextState, lCurrentContextState );
			
			// lPanel should be the current context
			lPanel.Show();
			p_PanelStack.Push( lPanel );
		}
		
		/// <summary>
		/// Does nothing on an empty stack. Otherwise the closing panel animates out, and the
		/// buttons animate from its state to the state of the panel now on top, or to the default
		/// when none is left.
		/// </summary>
		public void PopPanel() {
			if( p_PanelStack.Count == 0 ) {
				return;
			}
			
			// The stack is non-empty here, so this is always the closing panel's state; it must be
			// read before Pop.
			ContextState lCurrentContextState = ( ( p_PanelStack.Count == 0 ) ? 
				p_DefaultConextState :
				p_PanelStack.Peek().contextState );
			
			// hide panel
			p_PanelStack.Pop().Hide( delegate() {
				// Checked when the hide animation ends, so a panel pushed during the animation
				// prevents the interstitial.
				if( p_PanelStack.Count == 0 && GameCore.Instance.currentState == GameCore.GameState.STATE_SHOW_MENU ) {
					AdController.Instance.DisplayAdvert( AdController.AdSector.INTERSTITIAL, null );
				}
			});
			
			// previous menu available, show it
			if( p_PanelStack.Count > 0 ) {
				_ApplyContextState( p_PanelStack.Peek().contextState, lCurrentContextState );
				p_PanelStack.Peek().Show();
			} else {
				// if no available, add default context
				_ApplyContextState( p_DefaultConextState, lCurrentContextState );
				p_Background.clickBlocker = false;
			}
		}
		
		/// <summary>
		/// Empties the whole stack. With lHideNow, each button group is snapped, without animation,
		/// to its end when the default flag is set or to its start when not, and the top panel is
		/// deactivated at once. Otherwise the groups animate from the top panel's state to the
		/// default and the panel animates out.
		/// </summary>
		public void ClearPanels( bool lHideNow ) {
			if( p_PanelStack.Count == 0 ) {
				return;
			}
			
			MenuPanelBase lPanelBase = p_PanelStack.Peek();
			p_PanelStack.Clear();
			p_Background.clickBlocker = false;
			
			if( lHideNow ) {
				if( p_DefaultConextState.m_Back ) {
					p_Back.ResetAllEnd();
				} else {
					p_Back.ResetAll();
				}
				if( p_DefaultConextState.m_CoinShop ) {
					p_CoinShop.ResetAllEnd();
				} else {
					p_CoinShop.ResetAll();
				}
				if( p_DefaultConextState.m_CoinTotal ) {
					p_CoinTotal.ResetAllEnd();
				} else {
					p_CoinTotal.ResetAll();
				}
				if( p_DefaultConextState.m_Context ) {
					p_Context.ResetAllEnd();
				} else {
					p_Context.ResetAll(); 
				}
				
				lPanelBase.HideNow();
			} else {
				ContextState lCurrentContextState = lPanelBase.contextState;
				_ApplyContextState( p_DefaultConextState, lCurrentContextState );
				lPanelBase.Hide();
			}
		}
		
		/// <summary>
		/// Same as ClearPanels(bool), but lCallback also runs: at once when the stack is empty or
		/// lHideNow is set, otherwise after the top panel's hide animation. It is passed through
		/// the panel's single callback slot, so it replaces any callback already pending there.
		/// </summary>
		public void ClearPanels( bool lHideNow, BelroVelDelegate lCallback ) {
			if( p_PanelStack.Count > 0 ) {
				MenuPanelBase lPanelBase = p_PanelStack.Peek();
				p_PanelStack.Clear();
				p_Background.clickBlocker = false;
				
				if( lHideNow ) {
					if( p_DefaultConextState.m_Back ) {
						p_Back.ResetAllEnd();
					} else {
						p_Back.ResetAll();
					}
					if( p_DefaultConextState.m_CoinShop ) {
						p_CoinShop.ResetAllEnd();
					} else {
						p_CoinShop.ResetAll();
					}
					if( p_DefaultConextState.m_CoinTotal) {
						p_CoinTotal.ResetAllEnd();
					} else {
						p_CoinTotal.ResetAll();
					}
					if( p_DefaultConextState.m_Context ) {
						p_Context.ResetAllEnd();
					} else {
						p_Context.ResetAll(); 
					}
					lPanelBase.HideNow();
					lCallback();
				} else {
					ContextState lCurrentContextState = lPanelBase.contextState;
					_ApplyContextState( p_DefaultConextState, lCurrentContextState );
					lPanelBase.Hide( new MenuCallback( lCallback ) );
				}
			} else {
				lCallback();
			}
		}
		
		/// <summary>
		/// Animates the buttons from the state now on screen (the top panel's, or the old default
		/// when empty) to lState, then stores lState. While a panel is open this changes the
		/// buttons beneath that panel too.
		/// </summary>
		public void SetDefaultContextState( ContextState lState ) {
			ContextState lCurrentContextState = ( ( p_PanelStack.Count == 0 ) ? 
				p_DefaultConextState :
				p_PanelStack.Peek().contextState );
			
			_ApplyContextState( lState, lCurrentContextState );
			p_DefaultConextState = lState;
		}
		
		/// <summary>
		/// Stores the default without animating. The buttons on screen stay as they are, and later
		/// transitions still compare against the new default.
		/// </summary>
		public void SetDefaultContextStateDontPlay( ContextState lState ) {
			p_DefaultConextState = lState;
		}
		
		// apply is used when previous panel is closing and new panel is opening
		private void _ApplyContextState( ContextState lState, ContextState lCurrent ) {
			if( lState.m_Back != lCurrent.m_Back ) {
				p_Back.PlayAll( lState.m_Back );
			}
			if( lState.m_CoinShop != lCurrent.m_CoinShop ) {
				p_CoinShop.PlayAll( lState.m_CoinShop );
			}
			if( lState.m_CoinTotal != lCurrent.m_CoinTotal ) {
				p_CoinTotal.PlayAll( lState.m_CoinTotal );
			}
			if( lState.m_Context != lCurrent.m_Context ) {
				p_Context.PlayAll( lState.m_Context );
			}
		}
		
		/// <summary>
		/// For a dialog opening: hides back, coin shop and context while keeping the coin total as
		/// it is on screen.
		/// </summary>
		public void SetContextForDialogBoxIn() {
			ContextState lCurrentState = ( ( p_PanelStack.Count == 0 ) ?
				p_DefaultConextState :
				p_PanelStack.Peek().contextState );
			
			ContextState lState;
			lState.m_Back = false;
			lState.m_CoinShop = false;
			lState.m_CoinTotal = lCurrentState.m_CoinTotal;
			lState.m_Context = false;
			
			_ApplyContextState( lState, lCurrentState );
		}
		
		/// <summary>
		/// Reverse of SetContextForDialogBoxIn, with the arguments swapped so the groups animate
		/// back to the top panel's or the default state. This matches only if the stack and default
		/// have not changed since the dialog opened.
		/// </summary>
		public void SetContextForDialogBoxOut() {
			ContextState lCurrentState = ( ( p_PanelStack.Count == 0 ) ?
				p_DefaultConextState :
				p_PanelStack.Peek().contextState );
			
			ContextState lState;
			lState.m_Back = false;
			lState.m_CoinShop = false;
			lState.m_CoinTotal = lCurrentState.m_CoinTotal;
			lState.m_Context = false;
			
			_ApplyContextState( lCurrentState, lState );	
		}
		
		#endregion
		#region Menu State Controls
		/// <summary>
		/// Blocks clicks, animates all four groups off (this also becomes the default), hides and
		/// drops any open panels, and starts the background's running animation. After a one-second
		/// wait a black fade-out runs, and lCallback is called once it finishes.
		/// </summary>
		public void PlayGameIntro( BelroVelDelegate lCallback ) {
			MenuClickBlocker.Instance.enabled = true;
			
			ContextState lState;
			lState.m_Back = false;
			lState.m_CoinShop = false;
			lState.m_CoinTotal = false;
			lState.m_Context = false;
			
			SetDefaultContextState( lState );
			
			if( p_PanelStack.Count > 0 ) {
				p_PanelStack.Peek().Hide();
				p_PanelStack.Clear();
			}
			
			p_Background.PlayMiderelRunning();
			
			// The coroutine runs on this component, so disabling or destroying it before the
			// second has passed stops the intro and the callback.
			StartCoroutine( _IntroRunAnim( lCallback ) );
		}
		
		/// <summary>
		/// Clicks stay blocked until the white fade-in has finished.
		/// </summary>
		public void ShowMenuIntro() {
			MenuClickBlocker.Instance.enabled = true;
			FadeInWhite( new EventDelegate( delegate() {
				_MenuIntroReady();
			}));
		}
		
		private void _MenuIntroReady() {
			MenuClickBlocker.Instance.enabled = false;
		}
		
		
		private IEnumerator _IntroRunAnim( BelroVelDelegate lCallback ) {
			yield return new WaitForSeconds( 1f );
			
			// call back
			FadeOutBlack( new EventDelegate( delegate {
				_IntroRunFinished( lCallback );
			}));
		}
		
		/// <summary>
		/// Deactivates the background and unblocks clicks before calling back; a null callback is
		/// allowed.
		/// </summary>
		private void _IntroRunFinished( BelroVelDelegate lCallback ) {
			p_Background.gameObject.SetActive( false );
			MenuClickBlocker.Instance.enabled = false;
			
			if( lCallback != null ) {
				lCallback();
			}
		}
		
		#endregion
		#region Gold Shop Controls
		//--------------------------------------------------------------------------
		public void UpdateGoldDisplay( int lAmount ) {
			// Formats with digit grouping for the current culture, then turns commas into dots.
			// For example, 1234567 gives "1,234,567" under a comma culture and is shown as
			// "1.234.567".
			p_CoinLabel.text = string.Format( "{0:n0}", lAmount).Replace( ',', '.' );
		}
		#endregion
		#region Fades
		//--------------------------------------------------------------------------
		public void FadeInBlack( EventDelegate lCallback ) {
			p_FadeInBlack[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeInBlack[0].onFinished.Add( lCallback );
			}
			p_FadeInBlack.PlayAllFowards();
		}
	
		public void FadeOutBlack( EventDelegate lCallback ) {
			p_FadeOutBlack[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeOutBlack[0].onFinished.Add( lCallback );
			}
			p_FadeOutBlack.PlayAllFowards();
		}
		
		/// <summary>
		/// Sets the first head tween to 1.5 seconds and zeroes the alpha of the black fade-out
		/// sprite. It adds a handler that deactivates the head when it finishes, then activates it
		/// reset to its start. Playback begins in _StartHeadTransition.
		/// </summary>
		public void TransitionInHead() {
			p_TransitionHead[0].duration = 1.5f;
			p_FadeOutBlack[0].GetComponent<UISprite>().alpha = 0;
			p_TransitionHead[0].onFinished.Clear();
			
			p_TransitionHead[0].AddOnFinished( delegate() {
				p_TransitionHead[0].gameObject.SetActive( false );
			});
			p_TransitionHead[0].gameObject.SetActive( true );
			p_TransitionHead[0].ResetToBeginning();
			
			StartCoroutine( _StartHeadTransition() );
		}
		
		/// <summary>
		/// Same as TransitionInHead with a 0.75-second duration.
		/// </summary>
		public void TransitionInHeadFast() {
			p_TransitionHead[0].duration = 0.75f;
			p_FadeOutBlack[0].GetComponent<UISprite>().alpha = 0;
			p_TransitionHead[0].onFinished.Clear();
			
			p_TransitionHead[0].AddOnFinished( delegate() {
				p_TransitionHead[0].gameObject.SetActive( false );
			});
			p_TransitionHead[0].gameObject.SetActive( true );
			p_TransitionHead[0].ResetToBeginning();
			
			StartCoroutine( _StartHeadTransition() );
		}
		
		/// <summary>
		/// Waits for eight end-of-frame points, roughly eight frames, before playing the head
		/// tweens forward.
		/// </summary>
		private IEnumerator _StartHeadTransition() {
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			yield return new WaitForEndOfFrame();
			p_TransitionHead.PlayAllFowards();
		}
		
		#region fast white
		//--------------------------------------------------------------------------
		public void FadeInWhite( EventDelegate lCallback ) {
			p_FadeInWhite[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeInWhite[0].onFinished.Add( lCallback );
			}
			p_FadeInWhite.PlayAllFowards();
		}
		
		public void FadeOutWhite( EventDelegate lCallback ) {
			p_FadeOutWhite[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeOutWhite[0].onFinished.Add( lCallback );
			}
			p_FadeOutWhite.PlayAllFowards();
		}
		
		public void FadeInWhiteFast( EventDelegate lCallback ) {
			p_FadeInWhiteFast[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeInWhiteFast[0].onFinished.Add( lCallback );
			}
			p_FadeInWhiteFast.PlayAllFowards();
		}
		
		public void FadeOutWhiteFast( EventDelegate lCallback ) {
			p_FadeOutWhiteFast[0].onFinished.Clear();
			if( lCallback != null ) {
				p_FadeOutWhiteFast[0].onFinished.Add( lCallback );
			}
			p_FadeOutWhiteFast.PlayAllFowards();
		}
		#endregion
		
		#endregion
		#region Notification Controls
		/// <summary>
		/// Queues the message and shows it at once if the notification panel is free.
		/// </summary>
		public void QueueNotification( string message ) {
			p_Notifications.Enqueue( message );
			RefreshNotifications(); // lazy
		}
		
		/// <summary>
		/// Shows the oldest message only when the panel object is inactive; otherwise messages wait
		/// until this is called again with the panel closed.
		/// </summary>
		public void RefreshNotifications() {
			if( p_Notifications.Count > 0 && !p_NotificationPanel.gameObject.activeSelf ) {
				p_NotificationPanel.message = p_Notifications.Dequeue();
				p_NotificationPanel.Show();
			}
		}
		
		/// <summary>
		/// Drops all waiting messages and hides any shown one at once.
		/// </summary>
		public void ClearNotifications() {
			p_Notifications.Clear();
			if( p_NotificationPanel.gameObject.activeSelf ) {
				p_NotificationPanel.HideNow();
			}
		}
		#endregion
		#region Map Panel Controls
		//--------------------------------------------------------------------------
		// Map
		public bool mapOpen {
			// True while the map panel's object is active, including during its show and hide
			// animations.
			get { return p_MapPanel.gameObject.activeSelf; }
		}
		
		public void DrawMap( CompositeMap lMap, int lMapIndex, int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection ) {
			p_MapPanel.DrawMap( lMap, lMapIndex, lMiderelSegmentIndex, lMiderelDirection );
		}
		
		/// <summary>
		/// Places the marker before the push, so the map appears already positioned.
		/// </summary>
		public void PushMap( int lMiderelSegmentIndex, DPoint.Direction lMiderelDirection ) {
			p_MapPanel.PositionMiderelMarker( lMiderelSegmentIndex, lMiderelDirection );
			PushPanel( p_MapPanel );
		}
		#endregion
		#region Results Controls
		//--------------------------------------------------------------------------
		// Results
		public void PushResults( int lDist, int lDistBest, int lScore, int lScoreBest, string lComment ) {
			p_ResultsPanel.SetScore( lDist, lDistBest, lScore, lScoreBest, lComment );
			PushPanel( p_ResultsPanel );
		}
		#endregion
		#region Challenge Controls
		/// <summary>
		/// Clears every panel immediately, so the push compares against the default state. It then
		/// drops notifications, fills the list, pushes the panel, runs the fast white fade-in, and
		/// shows the results backdrop behind it.
		/// </summary>
		public void PushChallengeFailed( MenuPanelChallengeSucceeded.Challenge[] lChallenges ) {
			ClearPanels( true );
			ClearNotifications();
			
			p_ChallengeFailedPanel.SetChallenges( lChallenges );
			PushPanel( p_ChallengeFailedPanel );
			FadeInWhiteFast( null );
			p_ChallengeResultsBackdrop.gameObject.SetActive( true );
			
		}
		
		/// <summary>
		/// Same sequence as PushChallengeFailed, plus the high-score sound.
		/// </summary>
		public void PushChallengeSucceeded( MenuPanelChallengeSucceeded.Challenge[] lChallenges ) {
			ClearPanels( true );
			ClearNotifications();
			
			p_ChallengeSucceeded.SetChallenges( lChallenges );
			PushPanel( p_ChallengeSucceeded );
			FadeInWhiteFast( null );
			p_ChallengeResultsBackdrop.gameObject.SetActive( true );
			AudioManager.Instance.PlaySound( "Highscore", false );
		}
		
		#endregion
		#region Google Controls
		//--------------------------------------------------------------------------
		public void DisplayAchivements() {
			// When the local user is not authenticated, signs in first and opens the achievements
			// UI only on success; on failure a localized "could not connect" dialog is shown.
			if( !Social.localUser.authenticated ) {
				SingletonMonoBehaviour<FAchievementManager>.Instance.SignIn( delegate( bool lResult ) {
					if( lResult ) {
						Social.ShowAchievementsUI();
					} else {
						SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog( 700, 400,
							SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation( LocalisationEnum.dCouldNotConnectGoogle.ToString() ),
							SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation( LocalisationEnum.dialogButtonOk.ToString() ),
							null, null );
					}
				});
			} else {
				Social.ShowAchievementsUI();
			}
		}
		
		public void DisplayLeaderboards() {
			// Same sign-in flow as DisplayAchivements, opening the leaderboard UI instead.
			if( !Social.localUser.authenticated ) {
				SingletonMonoBehaviour<FAchievementManager>.Instance.SignIn( delegate( bool lResult ) {
					if( lResult ) {
						Social.ShowLeaderboardUI();
					} else {
						SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog( 700, 400,
							SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation( LocalisationEnum.dCouldNotConnectGoogle.ToString() ),
							SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation( LocalisationEnum.dialogButtonOk.ToString() ),
							null, null );
					}
				});
			} else {
				Social.ShowLeaderboardUI();
			}
		}

		#endregion
		#region Save Me
		/// <summary>
		/// With no SAVE_ME ad available, lFailed is invoked at once and no panel opens. Otherwise
		/// both callbacks are handed to the more-lives panel before it is pushed.
		/// </summary>
		public void DisplaySaveMe( BelroVelDelegate lYesComplete, BelroVelDelegate lFailed ) {
			if( !AdController.Instance.IsAdSectorAvailable( AdController.AdSector.SAVE_ME ) ) {
				lFailed.Invoke();
				MoonBug.Log( "[Save me] No video found, skipping save me", false );
				return;
			}
			
			p_MoreLivesPanel.m_OnSucess = lYesComplete;
			p_MoreLivesPanel.m_OnFailed = lFailed;
			PushPanel(p_MoreLivesPanel);
			
		}
		#endregion
		//-----------------------------------
		
		public bool challengeBackdrop {
			// Write-only switch for the backdrop shown behind the challenge result panels.
			set { p_ChallengeResultsBackdrop.gameObject.SetActive( value ); }
		}
		
		#endregion
	}
}
