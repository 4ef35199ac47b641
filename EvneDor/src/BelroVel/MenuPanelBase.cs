/*
 * Defines the four button flags a panel asks the menu to show, and the base behaviour every menu
 * panel shares. Show and Hide block clicks and play the panel's transition tweens forward or
 * reversed. They register a finish handler on the first tween, which unblocks clicks, runs the
 * subclass hook and fires the optional one-shot callback. ShowNow and HideNow snap the tweens and
 * skip clicks, hooks and callbacks.
 */
using UnityEngine;
using Extension;

namespace BelroVel {
	[System.Serializable]
	public struct ContextState {
		public bool m_Back;
		public bool m_Context;
		public bool m_CoinShop;
		public bool m_CoinTotal;
	}
	
	public abstract class MenuPanelBase : MonoBehaviour {
		public UITweener[] m_TransitionTweens;
		
		//------------------------------------------------------------------------------
		[SerializeField] private ContextState p_ContextState;
		/// <summary>
		/// A single slot, so a new Show or Hide with a callback replaces any pending one. It is
		/// cleared before it runs, so it may set the next one.
		/// </summary>
		private MenuCallback p_MenuCallback;
		
		/// <summary>
		/// The object is activated first so the tweens can run; only the first tween's finish
		/// triggers _ShowMenuCallback.
		/// </summary>
		public void Show() {
			MenuClickBlocker.Instance.enabled = true;
			_ShowPanel();
			m_TransitionTweens[0].AddOnFinished( _ShowMenuCallback );
			m_TransitionTweens.PlayAllFowards();
		}
		
		public void Show( MenuCallback lCallback ) {
			p_MenuCallback = lCallback;
			Show();
		}
		
		/// <summary>
		/// Snaps to the end of the transition; clicks, OnFinishedShow and any pending callback are
		/// not touched.
		/// </summary>
		public void ShowNow() {
			_ShowPanel();
			m_TransitionTweens.ResetAllEnd();
		}
		
		/// <summary>
		/// The object stays active until the reversed tweens finish, then _HideMenuCallback
		/// deactivates it.
		/// </summary>
		public void Hide() {
			MenuClickBlocker.Instance.enabled = true;
			m_TransitionTweens[0].AddOnFinished( _HideMenuCallback );
			m_TransitionTweens.PlayAllReveresed();
		}
		
		public void Hide( MenuCallback lCallback ) {
			p_MenuCallback = lCallback;
			Hide();
		}
		
		/// <summary>
		/// Resets the tweens to their start and deactivates immediately; a pending callback stays
		/// in the slot.
		/// </summary>
		public void HideNow() {
			m_TransitionTweens.ResetAll();
			_HidePanel();
		}
		
		//------------------------------------------------------------------------------
		// Internal
		
		private void _ShowPanel() {
			gameObject.SetActive( true );
		}
		
		private void _HidePanel() {
			gameObject.SetActive( false );
		}
		
		private void _ShowMenuCallback() {
			MenuClickBlocker.Instance.enabled = false;
			// Unregisters itself so a later finish of the same tween does not rerun it.
			m_TransitionTweens[0].RemoveOnFinished( new EventDelegate( _ShowMenuCallback ) );
			
			OnFinishedShow();
			if( p_MenuCallback == null ) {
				return;
			}
			MenuCallback lCallback = p_MenuCallback;
			p_MenuCallback = null;
			lCallback();
		}
		
		private void _HideMenuCallback() {
			MenuClickBlocker.Instance.enabled = false;
			m_TransitionTweens[0].RemoveOnFinished( new EventDelegate( _HideMenuCallback ) );
			
			_HidePanel();
			OnFinishedHide();
			
			if( p_MenuCallback == null ) {
				return;
			}
			MenuCallback lCallback = p_MenuCallback;
			p_MenuCallback = null;
			lCallback();
		}
		
		// Properity accessors
		public ContextState contextState {
			get { return p_ContextState; }
		}
		
		public virtual void OnFinishedShow() { }
		public virtual void OnFinishedHide() { }
		
		/// <summary>
		/// By default Escape closes this panel through the menu stack; subclasses can override it.
		/// </summary>
		public virtual void OnBackButton() {
			MenuController.Instance.PopPanel();
		}
	}
}
