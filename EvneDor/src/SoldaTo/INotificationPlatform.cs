using System.Collections.Generic;

namespace SoldaTo
{
    /// <summary>
    /// A device's way of scheduling and cancelling local notifications.
    /// </summary>
    public interface INotificationPlatform
    {
        string Name { get; }
        string DefaultSoundResource { get; }

        void RegisterForNotifications();
        void UnregisterForNotifications();
        void ClearLocalNotifications(IList<NotificationData> pNotifications);
        void CreateLocalNotification(NotificationData pNotification);
    }
}
