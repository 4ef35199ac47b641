/*
 * Offers the player a continue by watching a SAVE_ME video ad. The caller assigns m_OnSucess and
 * m_OnFailed before showing the panel. Yes plays the ad. Only a Complete result runs the success
 * callback. Every other result, as well as No and the back button, runs the failure callback after
 * the panels have cleared. Both delegates are set to null once either one has fired. Each outcome
 * logs a "SaveMe" metrics event with a single key. p_Slide[0] is enabled on show and disabled when
 * a choice is made or the panel hides.
 */
using System.Collections.Generic;
using UnityEngine;
using Extension;

namespace BelroVel {
    public class MenuPanelMoreLives : MenuPanelBase {
        [SerializeField]
        private UITweener[] p_Slide;

        public BelroVelDelegate m_OnSucess;
        public BelroVelDelegate m_OnFailed;

        private void Awake() {
            gameObject.SetActive(false);
        }

        private void OnEnable() {
            // The first tween is disabled, all tweens are reset, and then the first is re-enabled,
            // so the slide restarts from its beginning on each showing.
            p_Slide[0].enabled = false;
            p_Slide.ResetAll();
            p_Slide[0].enabled = true;
        }

        private void OnDisable() {
            p_Slide[0].enabled = false;
        }

        public void Yes() {
            p_Slide[0].enabled = false;
            SingletonMonoBehaviour<AdController>.Instance.DisplayAdvert(AdController.AdSector.SAVE_ME, delegate (BrivaRo.Adverts.AdvertDisplayResult lResult) {
                Debug.Log("Save with video has been watched, processing callback.");
                switch (lResult) {
                    // Only a completed ad counts as success; every other result runs the failure
                    // path after the panels clear.
                    case BrivaRo.Adverts.AdvertDisplayResult.Complete:
                        // On success, the callback runs right after ClearPanels is requested
                        // rather than in its completion callback. The failure path, by contrast,
                        // waits for the panels to clear.
                        SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(true);
                        // m_OnSucess must be assigned here, since invoking a null delegate throws
                        // a NullReferenceException.
                        m_OnSucess();
                        m_OnSucess = null; m_OnFailed = null;
                        MoonBug.Log("[Save me] Success");
                        MetricsManager.LogEventWithParameters("SaveMe", new Dictionary<string, string> { { "Saved", "1" } }, false);
                        break;
                    default:
                        SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(true, delegate () {
                            m_OnFailed();
                            m_OnSucess = null; m_OnFailed = null;
                        });
                        MoonBug.Log("[Save me] User watched ad but this failed");
                        MetricsManager.LogEventWithParameters("SaveMe", new Dictionary<string, string> { { "Failed", "1" } }, false);
                        break;
                }
            });
        }

        public void No() {
            SingletonMonoBehaviour<MenuController>.Instance.ClearPanels(true, delegate () {
                m_OnFailed();
                m_OnSucess = null; m_OnFailed = null;
                // Only the No path turns MenuClickBlocker off, and it does so after the failure
                // callback has run.
                SingletonMonoBehaviour<MenuClickBlocker>.Instance.enabled = false;
            });
            MoonBug.Log("[Save me] User did not use save me");
            MetricsManager.LogEventWithParameters("SaveMe", new Dictionary<string, string> { { "Skiped", "1" } }, false);
            p_Slide[0].enabled = false;
        }

        public override void OnBackButton() {
            No();
        }
    }
}
