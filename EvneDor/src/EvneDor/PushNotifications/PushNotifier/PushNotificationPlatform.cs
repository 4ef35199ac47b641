namespace EvneDor.PushNotifications.PushNotifier
{
	/// <summary>
	/// GoogleCloud is value 0, so an unset field of this type reads as GoogleCloud.
	/// </summary>
	public enum PushNotificationPlatform
	{
		GoogleCloud
	}
}
