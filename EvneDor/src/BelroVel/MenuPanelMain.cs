using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Extension;

/// <summary>
/// The first panel in the sequence containing information and buttons that
/// open other panels.
/// </summary>
namespace BelroVel
{
    /// <summary>
    /// Main screen with the Miderel idle, talk and turn-around animations, an intro fade and an exit
    /// dialog.
    /// </summary>
    public class MenuPanelMain : MenuPanelBase
    {
        [SerializeField]
        private GameObject p_BackgroundClickBlocker;

        [SerializeField]
        private GameObject p_MiderelIdleBase;

        [SerializeField]
        private GameObject p_MiderelTalkBase;
        
        [SerializeField]
        private GameObject p_MiderelTurnAround;

        private Coroutine p_SpeachCoroutine;

        [SerializeField]
        private UISprite p_FullWhite;

        [SerializeField]
        private GameObject[] p_GPGIcons;

        private bool firstRun = true;

        private void OnEnable()
        {
            // Stops any talk left over from a previous visit so it cannot reset Miderel midway
            // through the intro.
            if (p_SpeachCoroutine != null)
            {
                StopCoroutine(p_SpeachCoroutine);
                p_SpeachCoroutine = null;
            }

            p_MiderelIdleBase.transform.ShowAllChildren();
            p_MiderelTalkBase.transform.HideAllChildren();
            
            p_MiderelTurnAround.SetActive(false);
            p_MiderelIdleBase.SetActive(true);
            p_MiderelTalkBase.SetActive(true);
            p_MiderelTurnAround.SetActive(false);

            //Disable all input until the intro sequence has finished
            SingletonMonoBehaviour<MenuClickBlocker>.Instance.enabled = true;

            // The screen starts fully white and is faded after the delay below.
            p_FullWhite.alpha = 1;
            StartCoroutine(_DelayIntroFade(1f));    //We need a small delay because the page may not have been hidden yet

            // Otherwise weird things happen, no idea why.
            clickBlocker = false;
        }

        void Start()
        {
        }
        
        /// <summary>
        /// The interstitial advert is skipped on the first run so it does not interrupt the intro.
        /// </summary>
        private IEnumerator _DelayIntroFade(float lWaitTime)
        {
            yield return new WaitForSeconds(lWaitTime);
            
            //Fade out the white layer
            SingletonMonoBehaviour<MenuController>.Instance.FadeInWhite(new EventDelegate(delegate () {
                //Once the white layer has faded, enable input and start music.
                SingletonMonoBehaviour<MenuClickBlocker>.Instance.enabled = false;
                SingletonMonoBehaviour<AudioManager>.Instance.PlayMusic(SingletonMonoBehaviour<AudioManager>.Instance.menuMusic);
                if(!firstRun) SingletonMonoBehaviour<AdController>.Instance.DisplayAdvert(AdController.AdSector.INTERSTITIAL, null);   //Don't want to show the advert after the intro sequence
            }));

            // On the first run only, the intro plays 2 seconds after the fade starts; firstRun is
            // cleared afterwards.
            if(firstRun)
            {
                yield return new WaitForSeconds(2f);  
                PlayIntro();
                firstRun = false;
            }
        }

        public void PlayIntro()
        {
            p_MiderelIdleBase.transform.ShowAllChildren();
            p_MiderelTalkBase.transform.HideAllChildren();

            p_MiderelTurnAround.SetActive(false);
            Show();
        }

        public override void OnFinishedShow()
        {
            base.OnFinishedShow();
        }
        
        public void Dialog_ExitGame() {
            // Blocks background clicks while the dialog is open; Cancel lifts the block, Ok fades
            // to black and quits.
            clickBlocker = true;
            SingletonMonoBehaviour<DialogPanel>.Instance.ShowDialog(700, 380, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogExitGame.ToString()),
                SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonOk.ToString()), null, delegate ()
                {
                    SingletonMonoBehaviour<MenuController>.Instance.FadeOutBlack(new EventDelegate(delegate () {
                        Debug.Log("Quit request.");
                        Application.Quit();
                    }));
                }, SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.dialogButtonCancel.ToString()), null, delegate ()
                {
                    clickBlocker = false;
                });
        }

        public void TriggerContext()
        {
            SingletonMonoBehaviour<MenuController>.Instance.SetDefaultContextState(contextState);
        }

        /// <summary>
        /// Backed by the active state of the blocker object, so reading it reflects the scene.
        /// </summary>
        public bool clickBlocker {
            get { return p_BackgroundClickBlocker.activeSelf; }
            set { p_BackgroundClickBlocker.SetActive(value); }
        }
        
        // When Miderel is tapped, make him talk
        public void TapMiderel()
        {
            // Ignored while Miderel is already talking; the coroutine handle is cleared when he
            // returns to idle.
            if(p_SpeachCoroutine != null) {
                return;
            }
            p_MiderelIdleBase.transform.HideAllChildren();
            p_MiderelTalkBase.transform.ShowAllChildren();
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-39", SingletonMonoBehaviour<User>.Instance.currentLang());
            // Miderel returns to idle after 2.5 seconds.
            p_SpeachCoroutine = StartCoroutine(_MiderelWaitForIdle(2.5f));
        }

        private void _MiderelIdle()
        {
            p_MiderelIdleBase.transform.ShowAllChildren();
            p_MiderelTalkBase.transform.HideAllChildren();

            if (p_SpeachCoroutine != null) {
                p_SpeachCoroutine = null;
            }
        }

        private IEnumerator _MiderelWaitForIdle(float lWaitTime)
        {
            yield return new WaitForSeconds(lWaitTime);
            _MiderelIdle();
        }

        public void PlayMiderelRunning()
        {
            p_MiderelIdleBase.SetActive(false);
            p_MiderelTalkBase.SetActive(false);
            
            p_MiderelTurnAround.SetActive(true);
            SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice("410-30", SingletonMonoBehaviour<User>.Instance.currentLang());
        }

        public override void OnBackButton() {
        }
    }
}
