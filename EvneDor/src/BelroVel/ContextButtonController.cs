/*
 * Each frame this shows the waterfall button and shows the sign-in button only while the
 * platform's local user is not authenticated. A failed sign-in opens a one-button dialog.
 */
using UnityEngine;

namespace BelroVel
{
	public class ContextButtonController : MonoBehaviour 
	{
        [SerializeField]
        private GameObject  p_SignInButton;

        [SerializeField]
        private GameObject  p_WaterfallButton;

        
		private void Update () {
            p_WaterfallButton.gameObject.SetActive(true);
            p_SignInButton.gameObject.SetActive(!UnityEngine.Social.Active.localUser.authenticated);
        }
        
        public void SignIn() {            
            FAchievementManager.Instance.SignIn((bool lResult) => { 
                if(!lResult)
                {
                    // These six arguments match the Ok-only ShowDialog overload. It opens a 700 by
                    // 400 dialog with no press or finish callbacks.
                    SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 400, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dCouldNotConnectGoogle.ToString()), 
                        SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()), null, null);
                }
            });
        }
	}
}
