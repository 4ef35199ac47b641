/*
 * Implements the notification platform by forwarding schedule and cancel requests to a native
 * Android bridge class through Unity's Java interop. Every request goes through
 * CallActivityFunction. It does nothing off Android, and on the first call it hands the current
 * activity to the bridge before the requested method. Failures in the interop are logged rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SoldaTo
{
    public class NotificationsGoogle : INotificationPlatform
    {
        string[] m_GoogleCloudMessagingProjectIds;
        AndroidJavaObject _currentActivity;

        protected NotificationsGoogle()
        {
            m_GoogleCloudMessagingProjectIds = null;
        }

        public NotificationsGoogle(String[] pGoogleCloudMessagingProjectIds)
        {
            // Copies the caller's array, so later changes to it do not affect this object; a null
            // array throws here.
            m_GoogleCloudMessagingProjectIds = new String[pGoogleCloudMessagingProjectIds.Length];
            Array.Copy(pGoogleCloudMessagingProjectIds, m_GoogleCloudMessagingProjectIds, pGoogleCloudMessagingProjectIds.Length);
        }

        public virtual string Name { get { return "NotificationsGoogle"; } }

        /// <summary>
        /// Cancels each stored notification using the same fields it was scheduled with.
        /// </summary>
        public void ClearLocalNotifications(IList<NotificationData> pNotifications)
        {
            for (int i = 0; i < pNotifications.Count; i++)
            {
                NotificationData nd = pNotifications[i];
                CancelNotification(nd.id, nd.minutes, nd.body, nd.title, nd.sound);
            }
        }

        public void CreateLocalNotification(NotificationData pNotification)
        {
            ScheduleNotification(pNotification.id, pNotification.minutes, pNotification.body, pNotification.title, pNotification.sound);
        }

        public virtual void RegisterForNotifications()
        {
            // Nothing
        }

        public virtual void UnregisterForNotifications()
        {
            // Nothing
        }

        /// <summary>
        /// Sound resource name used as the default for every notification created by
        /// NotificationMgr.
        /// </summary>
        public string DefaultSoundResource { get { return "push_notification.mp3"; } }

        #region HELPER FUNCTIONS


        //Helper function to convert the byte array for the device token to string.
        private static string ByteArrayToString(byte[] ba)
        {
            // Writes two lowercase hex digits per byte, so bytes 0x0A and 0xFF become "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Schedules the notification. This notification appear when your game is in background with sound, notification text, in notification area with your game icon.
        /// </summary>
        void ScheduleNotification(int ID, int timeFromNowInMins, string body, string title = null, string sound = null)
        {
            CallActivityFunction("ScheduleNotification", ID, timeFromNowInMins, title, body, sound);
        }

        /// <summary>
        /// Cancels the notification with the specified identifier.
        /// </summary>
        void CancelNotification(int ID, int timeFromNowInMins, string body, string title = null, string sound = null)
        {
            CallActivityFunction("CancelNotification", ID, timeFromNowInMins, body, title, sound);
        }

        /// <summary>
        /// Calls the activity function.
        /// </summary>
        void CallActivityFunction(string methodName, params object[] args)
        {
            // Off Android there is no Java side, so every request is silently skipped.
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }

            try
            {
                AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaClass nativeBridge = new AndroidJavaClass("com.brivaro.localnotifications.AndroidNativeBridge");

                // The activity is looked up and registered with the bridge only once, and the
                // reference is cached for later calls.
                if (_currentActivity == null)
                {
                    _currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    Debug.LogWarning("Attempting to set main activity for AndroidNative Bridge");
                    _currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => { nativeBridge.CallStatic("SetMainActivity", new object[] { _currentActivity }); }));
                }

                // Both the registration and the requested method are posted to the UI thread, with
                // the registration posted first on the first call.
                _currentActivity.Call("runOnUiThread", new AndroidJavaRunnable(() => { nativeBridge.CallStatic(methodName, args); }));
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
        #endregion
    }
}
