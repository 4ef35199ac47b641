/*
 * Describes a request that sends a batch of scheduled notifications, each a ScheduledNotification,
 * converted to and from a dictionary.
 */
namespace EvneDor.PushNotifications.Scheduled
{
	[System.Serializable]public class ScheduleNotifications : SelnoRelRequest
	{
		public ScheduledNotification[] ScheduledNotifications;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.PushNotifications.Scheduled.ScheduleNotifications";

			json["ScheduledNotifications"] = ScheduledNotifications;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Reads the list under ScheduledNotifications, copies it to an object array and
			// converts each element to ScheduledNotification.
			ScheduledNotifications = EvneDorTools.ConvertArray<ScheduledNotification>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "ScheduledNotifications")));

			base.Deserialise (json);
		}
	}
}
