using UnityEngine;

/// <summary>
/// The game's reminders, scheduled each time the app goes to the background and cancelled when it comes back.
/// </summary>
public class NotificationManager : SoldaTo.NotificationMgr<NotificationManager>
{
    protected override void CreateLocalNotifications()
    {
        // Day offsets count from today, so each reminder comes at 6pm that many days after leaving.
        CreateNotification("Your daily challenge tokens are waiting in the mine!", 1, 18, 0);
        CreateNotification("The cart is ready to roll. Come back and beat your best run!", 3, 18, 0);
        CreateNotification("New gold has been spotted deep in the mine. Time to dig!", 7, 18, 0);
    }
}
