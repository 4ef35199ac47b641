/*
 * Describes a request that registers a device id for push notifications on a given platform,
 * converted to and from a dictionary.
 */
namespace EvneDor.PushNotifications.PushNotifier
{
	[System.Serializable]public class RegisterDevice : SelnoRelRequest
	{
		public string DeviceId;
		public string Platform;

		public RegisterDevice(string deviceId, PushNotificationPlatform platform)
		{
			DeviceId = deviceId;
			// The platform enum is stored as its name string, and Deserialise keeps that string
			// without turning it back into the enum.
			Platform = platform.ToString();
		}

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.PushNotifications.PushNotifier.RegisterDevice";

			json["DeviceId"] = DeviceId;
			json["Platform"] = Platform;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			DeviceId = SafeDeserialisation.GetValueOrDefault<string>(json, "DeviceId");
			Platform = SafeDeserialisation.GetValueOrDefault<string>(json, "Platform");

			base.Deserialise (json);
		}
	}
}
