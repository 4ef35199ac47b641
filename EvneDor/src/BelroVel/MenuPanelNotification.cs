/*
 * Shows a text message to the player and plays a one-time particle spin before hiding itself. The
 * message property writes to the label. PlaySpin resets the angle, turns on emission and starts
 * the Spin coroutine. When the spin finishes, the panel hides and asks MenuController to refresh
 * notifications. Emission is switched off whenever the panel is enabled or disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel used to update the player to changes
/// </summary>
namespace BelroVel
{
    public class MenuPanelNotification : MenuPanelBase
    {
        [SerializeField]
        private UILabel p_Message;

        [SerializeField]
        private ParticleSystem p_Particles;

        [SerializeField]
        private Transform p_ParticlePoint;

        private float p_Rotation;

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        #region EventHandlers

        private void OnEnable()
		{
            p_Particles.enableEmission = false;
		}

        private void OnDisable()
        {
            p_Particles.enableEmission = false;
        }

        #endregion


        #region Accessors

        public string message {
            set { p_Message.text = value; }
        }

        #endregion

        public void PlaySpin() {
            p_Rotation = 0;
            p_Particles.enableEmission = true;
            StartCoroutine(Spin());
        }

        private IEnumerator Spin() {
            while (true) {
                // The angle drops by 20 from 0, and the loop stops only below -720. Particles are
                // therefore emitted at 0, -20 and so on down to -720, which is 37 particles over
                // two full turns.
                if (p_Rotation < -720) break;

                // The emit point sits 0.2 units from p_ParticlePoint, rotated about the Z axis by
                // the current angle.
                Vector3 emitPosition = Quaternion.AngleAxis(p_Rotation, Vector3.forward) * Vector3.up * 0.2f;
                p_Particles.transform.position = p_ParticlePoint.transform.position + emitPosition;
                p_Particles.Emit(1);
                p_Rotation -= 20;
                yield return null;
                // Yielding twice means one particle is emitted every second frame.
                yield return null;
            }
            yield return new WaitForSeconds(2f);
            Hide(delegate () {
                SingletonMonoBehaviour<MenuController>.Instance.RefreshNotifications();
            });
        }

        /// <summary>
        /// The back button does nothing, so the notification cannot be dismissed before the spin
        /// hides it.
        /// </summary>
        public override void OnBackButton() {
        }
    }
}
