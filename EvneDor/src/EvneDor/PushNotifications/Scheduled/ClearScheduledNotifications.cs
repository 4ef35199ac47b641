/*
 * Describes a request that carries no fields of its own; beyond base data, its dictionary holds
 * just its class name.
 */
namespace EvneDor.PushNotifications.Scheduled
{
	[System.Serializable]public class ClearScheduledNotifications : SelnoRelRequest
	{
		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.PushNotifications.Scheduled.ClearScheduledNotifications";

		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{

			base.Deserialise (json);
		}
	}
}
