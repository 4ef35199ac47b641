/*
 * Describes one scheduled notification as a message text and a time in milliseconds, written to
 * and read from a dictionary.
 */
namespace EvneDor.PushNotifications.Scheduled
{
	[System.Serializable]public class ScheduledNotification : SelnoRelObject
	{
		public string MessageToSend;
		public long TimeInMilliseconds;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.PushNotifications.Scheduled.ScheduledNotification";

			json["MessageToSend"] = MessageToSend;
			json["TimeInMilliseconds"] = TimeInMilliseconds;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			MessageToSend = SafeDeserialisation.GetValueOrDefault<string>(json, "MessageToSend");
			// Kept as a long end to end, so millisecond values beyond int range survive the round
			// trip.
			TimeInMilliseconds = SafeDeserialisation.GetValueOrDefault<long>(json, "TimeInMilliseconds");

			base.Deserialise (json);
		}
	}
}
