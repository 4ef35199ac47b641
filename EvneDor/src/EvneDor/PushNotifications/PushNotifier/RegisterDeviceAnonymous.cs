/*
 * Describes a push notification registration that sends a device id, a language code and a
 * platform name, converted to and from a dictionary.
 */
namespace EvneDor.PushNotifications.PushNotifier
{
	[System.Serializable]public class RegisterDeviceAnonymous : SelnoRelRequest
	{
		public string DeviceId;
		public string LanguageCode;
		public string Platform;

		/// <summary>
		/// Declaring this constructor removes the implicit parameterless one, so callers must
		/// supply all three values; the platform enum is stored as its name string.
		/// </summary>
		public RegisterDeviceAnonymous(string deviceId, string languageCode, PushNotificationPlatform platform)
		{
			DeviceId = deviceId;
			Platform = platform.ToString();
			LanguageCode = languageCode;
		}

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.PushNotifications.PushNotifier.RegisterDeviceAnonymous";

			json["DeviceId"] = DeviceId;
			json["LanguageCode"] = LanguageCode;
			json["Platform"] = Platform;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			DeviceId = SafeDeserialisation.GetValueOrDefault<string>(json, "DeviceId");
			LanguageCode = SafeDeserialisation.GetValueOrDefault<string>(json, "LanguageCode");
			Platform = SafeDeserialisation.GetValueOrDefault<string>(json, "Platform");

			base.Deserialise (json);
		}
	}
}
