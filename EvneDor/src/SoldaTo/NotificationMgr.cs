/*
 * Schedules local notifications while the app is in the background and cancels them when it
 * returns. NotificationsGoogle does the device work, and a subclass supplies the actual
 * notifications by overriding CreateLocalNotifications and calling CreateNotification. Every
 * created notification is kept in a pending list that is saved to PlayerPrefs as JSON. Awake can
 * therefore load the previous session's list and cancel those notifications. Pausing schedules,
 * resuming clears, and quitting schedules only if nothing is already pending; nothing is scheduled
 * until RegisterForNotifications has run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace SoldaTo
{

    public abstract class NotificationMgr<T> : SingletonMonoBehaviour<T>
        where T : SingletonMonoBehaviour<T>
    {
        [Header("~ Push Notifications ~")]
        [SerializeField]
        string[] m_GoogleCloudMessagingProjectIds;

        INotificationPlatform m_NotificationPlatform = null;

        /// <summary>
        /// Last pause state seen, used to ignore repeated callbacks with the same state.
        /// </summary>
        bool p_PausedState = false;

        [Serializable]
        private class Notifications
        {
            public List<NotificationData> notifications = new List<NotificationData>();

            /// <summary>
            /// Encodes a JSON array of strings, each already a JSON object, so every notification
            /// is serialized twice over.
            /// </summary>
            public string ToJSON()
            {
                List<string> itemsAsJSON = new List<string>();
                for (int i = 0; i < this.notifications.Count; i++)
                {
                    itemsAsJSON.Add(this.notifications[i].ToJSON());
                }

                return MiniJSON.Json.Serialize(itemsAsJSON);
            }

            /// <summary>
            /// Reverses ToJSON: each array element is a JSON string that is parsed again into a
            /// NotificationData. A null or empty input yields an empty list rather than an error.
            /// </summary>
            public void FromJSON(string json)
            {
                this.notifications = new List<NotificationData>();

                if (!string.IsNullOrEmpty(json))
                {
                    IList<object> jsonList = (IList<object>)MiniJSON.Json.Deserialize(json);

                    for (int j = 0; j < jsonList.Count; j++)
                    {
                        NotificationData data = new NotificationData();
                        data.FromJSON(jsonList[j].ToString());
                        this.notifications.Add(data);
                    }
                }
            }
        }

        [SerializeField, Header("Internal")]
        Notifications pendingNotifications;

        /// <summary>
        /// Reset to 0 by ClearLocalNotifications, so ids are unique only between clears.
        /// </summary>
        int nextNotificationId = 0;

        /// <summary>
        /// Create all the local notifications that will be sent should the user stay away from the game
        /// Make sure you call CreateNotification() after you have called RegisterForNotifications(), preferably on Start
        /// </summary>
        protected abstract void CreateLocalNotifications();

        readonly string kPlayerPrefsKey_Notifications = "com.brivaro.localnotifications.notifications";

        public bool IsRegistered { get; private set; }

        public override void Awake()
        {
            base.Awake();

            // Always builds a NotificationsGoogle, which skips native calls on anything other than
            // Android.
            m_NotificationPlatform = new NotificationsGoogle(m_GoogleCloudMessagingProjectIds);
            Log("[NotificationMgr] Started with platform: " + m_NotificationPlatform.Name, logToConsole);

            // Loading before clearing lets the previous session's scheduled notifications be
            // cancelled and the saved list emptied at startup.
            LoadNotifications();
            ClearLocalNotifications();
        }

        private static void Log(string pMsg, bool pLogToConsole = true)
        {
            if (pLogToConsole)
            {
                UnityEngine.Debug.Log(pMsg);
            }
        }

        private static void LogWarning(string pMsg, bool pLogToConsole = true)
        {
            if (pLogToConsole)
            {
                UnityEngine.Debug.LogWarning(pMsg);
            }
        }

        private static void LogError(string pMsg, bool pLogToConsole = true)
        {
            if (pLogToConsole)
            {
                UnityEngine.Debug.LogError(pMsg);
            }
        }

        /// <summary>
        /// Registers the application for notifications. This must be called before calling CreateLocalNotifications()
        /// </summary>
        /// <param name="pLocalisation2CharCode">The two character localisation code of the current locale (i.e. "en" for English)</param>
        public void RegisterForNotifications(string pLocalisation2CharCode)
        {
            // A null platform means Awake has not run yet, so registration is refused.
            if (m_NotificationPlatform == null)
            {
                Debug.LogError("[NotificationMgr] Trying to register before the object has Awoke");
                return;
            }

            // The platform is asked to register only on the first call; later calls just set the
            // flag again.
            if (!this.IsRegistered)
            {
                m_NotificationPlatform.RegisterForNotifications();
            }

            this.IsRegistered = true;

            Log("[NotificationMgr] Registered for Notifications", logToConsole);
        }

        /// <summary>
        /// Unregisters the listener for push notifications
        /// Call this when turning notifications off so the user won't keep receiving notifications
        /// </summary>
        public void UnregisterForNotifications()
        {
            // The platform is told only when currently registered, and the flag ends up false
            // either way.
            if (IsRegistered)
            {
                m_NotificationPlatform.UnregisterForNotifications();
            }

            this.IsRegistered = false;

            Log("[NotificationMgr] Unregistered for Notifications", logToConsole);
        }

        protected void OnApplicationQuit()
        {
            // Skips scheduling when notifications are already pending, as after a pause, so
            // quitting does not schedule them a second time.
            if (!HasCreatedNotitifications())
            {
                CreateLocalNotificationsInternal();
            }
        }

        protected void OnApplicationPause(bool isPaused)
        {
            Debug.Log("Application paused: " + isPaused);

            // Repeated callbacks with an unchanged state are ignored, so the schedule and clear
            // steps run once per actual transition.
            if (p_PausedState == isPaused)
            {
                return;
            }

            p_PausedState = isPaused;

            if (isPaused)
            {
                // Ok, in here we need to call schedule notification on sleep
                CreateLocalNotificationsInternal();
            }
            else
            {
                // We're waking up, so clear notifications
                ClearLocalNotifications();
            }
        }

        private bool HasCreatedNotitifications()
        {
            return pendingNotifications != null && pendingNotifications.notifications.Count > 0;
        }

        protected int CreateUniqueNotificationId()
        {
            return nextNotificationId++;
        }

        /// <summary>
        /// Cancels every pending notification on the platform, empties the list, restarts ids at 0
        /// and saves the empty list.
        /// </summary>
        private void ClearLocalNotifications()
        {
            Log("[NotificationMgr] Clearing all notifications", logToConsole);
            if (pendingNotifications != null)
            {
                if (m_NotificationPlatform != null)
                {
                    m_NotificationPlatform.ClearLocalNotifications(pendingNotifications.notifications);
                }

                pendingNotifications.notifications.Clear();
            }

            //Reset the counter for created notifications
            nextNotificationId = 0;

            SaveNotifications();
        }

        [ContextMenu("Create notifications")]
        void Test()
        {
            ClearLocalNotifications();
            CreateLocalNotificationsInternal();
        }

        /// <summary>
        /// Internal actual wrapper that gets called by the Unity app
        /// </summary>
        private void CreateLocalNotificationsInternal()
        {
            // Creating notifications requires registration; without it nothing is created or
            // saved.
            if (!IsRegistered)
            {
                NotificationMgr<T>.Log("[NotificationMgr] Skipping creation of Local Notifications as we aren't registered for notifications", true);
                return;
            }

            CreateLocalNotifications();
            // Saving right after creation lets the next launch find and cancel these
            // notifications.
            SaveNotifications();
        }

        /// <summary>
        /// Use this in your subclasses to create notifications in the future
        /// It won't create any notifications whose time has already passed
        /// </summary>
        /// <param name="message">The message shown in the list</param>
        /// <param name="dayOffset">The day, where 0 is today</param>
        /// <param name="timeHours">Time: Hours</param>
        /// <param name="timeMinutes">Time: Minutes</param>
        protected int CreateNotification(string message, int dayOffset, int timeHours, int timeMinutes, int notificationId = -1)
        {
            // Only today's time of day is taken, so the target is measured from today's midnight
            // as dayOffset days plus the given hours and minutes.
            TimeSpan now = new TimeSpan(0, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
            TimeSpan time = new TimeSpan(dayOffset, timeHours, timeMinutes, 0);

            TimeSpan difference = time.Subtract(now);

            // At 14:30 with dayOffset 0 and 9:00 the difference is negative, so the request is
            // dropped and -1 returned; with dayOffset 1 it is 18h30m, or 1110 minutes.
            if (difference.TotalMilliseconds < 0)
            {
                Log("[NotificationMgr] Ignored message as it is in the past:" + dayOffset + "d " + timeHours + "h " + timeMinutes + "m Message:" + message, logToConsole);
                return -1;
            }

            if (notificationId == -1)
            {
                notificationId = CreateUniqueNotificationId();
            }

            DateTime dateTime = DateTime.Now + difference;
            Log(String.Format("[NotificationMgr] Creating local notification ID:{0} for day:{1} hour:{2} minute:{3} will be shown at: {4:H:mm:ss zzz dd/MM/yy } with message: {5} ", notificationId, dayOffset, timeHours, timeMinutes, dateTime, message), logToConsole);

            var defaultSound = m_NotificationPlatform != null ? m_NotificationPlatform.DefaultSoundResource : null;
            // The delay is whole minutes rounded down but at least 1, so a target 30 seconds away
            // still gets one minute. The title is always the product name.
            NotificationData data = new NotificationData(notificationId, Mathf.Max(1, (int)difference.TotalMinutes), message, Application.productName, defaultSound);

            if (m_NotificationPlatform != null)
            {
                m_NotificationPlatform.CreateLocalNotification(data);
            }

            // Recorded even without a platform, so the saved list reflects every accepted request;
            // the list exists once Awake has loaded it.
            pendingNotifications.notifications.Add(data);

            return notificationId;
        }

        private bool logToConsole { get { return true; } }

        #region Saving Scheduled Notifications

        [ContextMenu("Load Notifications from PlayerPrefs")]
        private void LoadNotifications()
        {
            // A missing key yields null, which FromJSON turns into an empty list; the list object
            // is replaced rather than appended to.
            string pendingNotificationsJson = PlayerPrefs.GetString(this.kPlayerPrefsKey_Notifications, null);
            this.pendingNotifications = new Notifications();
            pendingNotifications.FromJSON(pendingNotificationsJson);

            Log("[NotificationMgr] Loaded " + pendingNotifications.notifications.Count + " notifications", logToConsole);
        }

        private void SaveNotifications()
        {
            if (pendingNotifications != null)
            {
                // Writes the whole current list over the previous saved value under the same key.
                string pendingNotificationsJson = pendingNotifications.ToJSON();
                PlayerPrefs.SetString(this.kPlayerPrefsKey_Notifications, pendingNotificationsJson);
                Log("[NotificationMgr] Saved " + pendingNotifications.notifications.Count + " notifications", logToConsole);
            }
        }

        #endregion
    }
}
