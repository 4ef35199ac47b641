/*
 * Shows a modal message box with either Yes and No buttons or a single Ok button, sized to the
 * text it is given. Each ShowDialog call activates the panel, stores the button callbacks and
 * plays the in-tweens while MenuClickBlocker blocks menu input. A press runs that button's
 * on-press callback at once and plays the out-tweens. When the first out-tween finishes, the panel
 * deactivates and the matching on-finish callback runs. BackPressed sends the back action to Ok or
 * No, depending on which layout is shown.
 */
using System;
using UnityEngine;
using Extension;

/// <summary>
/// Parameterless callback used for every button press and for the end of a transition in
/// DialogPanel.
/// </summary>
public delegate void DialogCallback();

namespace BelroVel
{
    public class DialogPanel : SingletonMonoBehaviour<DialogPanel> {
        
        [SerializeField]
        private  UITweener[] p_TransitionInTweens;
        [SerializeField]
        private  UITweener[] p_TransitionOutTweens;
        [SerializeField]
        private UISprite p_Background;
        [SerializeField]
        private  UILabel p_Message;
        
        [SerializeField]
        private  UISprite p_ButtonYes;
        [SerializeField]
        private  UISprite p_ButtonNo;
        [SerializeField]
        private UISprite p_ButtonOk;
        
        [SerializeField]
        private UILabel p_LabelYes;
        [SerializeField]
        private UILabel p_LabelNo;
        [SerializeField]
        private UILabel p_LabelOk;

        /// <summary>
        /// Callbacks stored by ShowDialog. A call sets only the pair for its own layout, so the
        /// other layout's callbacks keep older values while those buttons stay hidden.
        /// </summary>
        private DialogCallback p_YesOnPress;
        private DialogCallback p_YesOnFinish;
        private DialogCallback p_NoOnPress;
        private DialogCallback p_NoOnFinish;
        private DialogCallback p_OkOnPress;
        private DialogCallback p_OkOnFinish;

        /// <summary>
        /// A button handler sets this to that button's on-finish callback, and it is invoked when
        /// the out-transition ends.
        /// </summary>
        private DialogCallback p_TransitionOutCallback;
        
        
        #region Events
        public override void Awake() {
            base.Awake();
           this.gameObject.SetActive(false);
            
            // Only the first tween of each array reports completion, so it alone decides when the
            // click blocker is released and when the panel hides.
            p_TransitionInTweens[0].AddOnFinished(_TransitionInCallback);
            p_TransitionOutTweens[0].AddOnFinished(_TransitionOutCallback);
            
            (p_ButtonYes.GetComponent<UIButton>()).onClick.Add(new EventDelegate(_YesPressed));
            (p_ButtonNo.GetComponent<UIButton>()).onClick.Add(new EventDelegate(_NoPressed));
            (p_ButtonOk.GetComponent<UIButton>()).onClick.Add(new EventDelegate(_OkPressed));
            
            this.gameObject.SetActive(false);
        }
        #endregion

        #region Display Logic
        /// <summary>
        /// Yes/No layout. Each button is its label width plus 70, but at least 130: a 40-wide label
        /// gives 130, and a 100-wide label gives 170.
        /// </summary>
        public void ShowDialog(int lSizeX, int lSizeY, string lMessage, 
            string lYes, DialogCallback lYesOnPress, DialogCallback lYesOnFinish,
            string lNo, DialogCallback lNoOnpress = null, DialogCallback lNoOnFinish = null) {
            this.gameObject.SetActive(true);
            
            _Resize(lSizeX, lSizeY, lMessage);
            
            p_LabelYes.text = lYes;
            p_ButtonYes.width = Math.Max(p_LabelYes.width + 70, 130);
            p_ButtonYes.gameObject.SetActive(true);
            
            p_LabelNo.text = lNo;
            p_ButtonNo.width = Math.Max(p_LabelNo.width + 70, 130);
            p_ButtonNo.gameObject.SetActive(true);
            
            p_ButtonOk.gameObject.SetActive(false);
            
            p_YesOnPress = lYesOnPress;
            p_YesOnFinish = lYesOnFinish;
            p_NoOnPress = lNoOnpress;
            p_NoOnFinish = lNoOnFinish;

            _TransitionIn();
		}
        /// <summary>
        /// Ok-only layout. Hiding Yes and No here is also what makes BackPressed choose Ok.
        /// </summary>
        public void ShowDialog(int lSizeX, int lSizeY, string lMessage, 
            string lOk, DialogCallback lOkOnPress = null, DialogCallback lOkOnFinish = null) {
            this.gameObject.SetActive(true);
            
            _Resize(lSizeX, lSizeY, lMessage);
            
            p_ButtonYes.gameObject.SetActive(false);
            p_ButtonNo.gameObject.SetActive(false);
            
            p_LabelOk.text = lOk;
            p_ButtonOk.width = Math.Max(p_LabelOk.width + 70, 130);
            p_ButtonOk.gameObject.SetActive(true);
            
            p_OkOnPress = lOkOnPress;
            p_OkOnFinish = lOkOnFinish;
 

            _TransitionIn();
		}        
        private void _Resize(int lSizeX, int lSizeY, string lMessage) {
            p_Background.width = lSizeX;
            p_Background.height = lSizeY;
            
            p_Message.text = lMessage;
        }
    #endregion
    #region Display Animations
		/// <summary>
		/// Menu input stays blocked from here until the first in-tween finishes and
		/// _TransitionInCallback releases it.
		/// </summary>
		private void _TransitionIn() { 
            MenuClickBlocker.Instance.enabled = true;
            MenuController.Instance.SetContextForDialogBoxIn();
            p_TransitionInTweens.PlayAllFowards();       
        } 
        
        private void _TransitionOut() {                         
            MenuClickBlocker.Instance.enabled = true;
            MenuController.Instance.SetContextForDialogBoxOut();
            p_TransitionOutTweens.PlayAllFowards();       
        }
        private void _TransitionInCallback() {                         
            MenuClickBlocker.Instance.enabled = false;
        }
        
        /// <summary>
        /// The panel is hidden before the finish callback runs, so a callback that calls ShowDialog
        /// again reactivates the panel rather than being hidden afterwards.
        /// </summary>
        private void _TransitionOutCallback() {                         
            MenuClickBlocker.Instance.enabled = false;
            
            this.gameObject.SetActive(false);
            if(p_TransitionOutCallback != null) {
                p_TransitionOutCallback();
            }
        }
        #endregion

        /// <summary>
        /// The press callback runs before the out-animation starts, while the finish callback waits
        /// until the animation ends.
        /// </summary>
        private void _OkPressed() {
            if(p_OkOnPress != null) {
                p_OkOnPress();
            }
            p_TransitionOutCallback = p_OkOnFinish;
            _TransitionOut();
        }
        private void _YesPressed() {
            if(p_YesOnPress != null) {
                p_YesOnPress();
            }
            p_TransitionOutCallback = p_YesOnFinish;
            _TransitionOut();
        }
        private void _NoPressed() {
            if(p_NoOnPress != null) {
                p_NoOnPress();
            }
            p_TransitionOutCallback = p_NoOnFinish;
            _TransitionOut();
        }
        
        /// <summary>
        /// Back acts as Ok when the Ok button is shown and as No otherwise, running that button's
        /// callbacks.
        /// </summary>
        public void BackPressed() {            
            if(p_ButtonOk.gameObject.activeSelf) {
                 _OkPressed();
            }else{
                 _NoPressed();
            }
        }
        /// <summary>
        /// True from ShowDialog until the out-transition finishes, including while either animation
        /// plays.
        /// </summary>
        public bool dialogeShowing {
            get {
                return this.gameObject.activeSelf;
            }
        }
    }
}
