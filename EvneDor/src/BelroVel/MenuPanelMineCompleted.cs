/*
 * Shows the time bonus, hero bonus and total score after a mine is completed, with label tweens
 * and particle effects. SetScore fills the labels, restarts the tweens and sets p_ScoreAnimation.
 * OnEnable pauses the particles unless SetScore has run since the last enable, and then clears the
 * flag. Continue and the back button both push the maze selection panel.
 */
using UnityEngine;
using Extension;

/// <summary>
/// A panel showing the score after a mine has been completed.
/// </summary>
namespace BelroVel {
    public class MenuPanelMineCompleted : MenuPanelBase {
        [SerializeField]
        private UILabel p_Time;

        [SerializeField]
        private UILabel p_Hero;

        [SerializeField]
        private UILabel p_Score;

        [SerializeField]
        private UITweener[] p_LabelTweens;

        [SerializeField]
        private ParticleSystem[] p_ParticleSystems;

        [SerializeField]
        private MenuPanelSelectMazeNew p_SelectMazePanel;

        private bool p_ScoreAnimation;

        private void Awake() {
            gameObject.SetActive(false);
        }

        private void OnEnable() {
            // SetScore has to be called before the panel becomes active for the particles to keep
            // playing on this showing. Otherwise they are paused here.
            if (!p_ScoreAnimation) {
                foreach (ParticleSystem p in p_ParticleSystems) {
                    p.Pause();
                }
            }
            p_ScoreAnimation = false;
        }

        private void OnDisable() {
            foreach (ParticleSystem p in p_ParticleSystems) {
                // Particles are cleared on hide so old particles are gone the next time the panel
                // is shown.
                p.Clear();
            }
        }

        public void SetScore(int lTimeBonus, int lHeroBonus, int lScore) {
            p_Time.text = lTimeBonus.ToString();
            p_Hero.text = lHeroBonus.ToString();
            // "{0:n0}" groups thousands using the current culture's separator, and any comma is
            // then replaced with a dot. For example, 1234567 becomes "1.234.567" under a culture
            // that groups with commas.
            p_Score.text = string.Format("{0:n0}", lScore).Replace(',', '.');

            p_LabelTweens.ResetAll();
            p_LabelTweens.EnableAllTweens();
            p_ScoreAnimation = true;
        }

        public void Continue() {
            SingletonMonoBehaviour<MenuController>.Instance.PushPanel(p_SelectMazePanel);
        }

        public override void OnBackButton() {
            Continue();
        }

        public void PlayJingle() {
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("Highscore");
        }
    }
}
