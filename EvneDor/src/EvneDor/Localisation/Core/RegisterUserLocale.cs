/*
 * Describes a request that records a user's time zone offset and language code, converted to and
 * from a dictionary.
 */
namespace EvneDor.Localisation.Core
{
	[System.Serializable]public class RegisterUserLocale : SelnoRelRequest
	{
		public long TimeZoneOffset;
		public string LanguageCode;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Localisation.Core.RegisterUserLocale";

			json["TimeZoneOffset"] = TimeZoneOffset;
			json["LanguageCode"] = LanguageCode;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Read as a long with no narrowing, unlike the whole-number fields in these messages
			// that are cast to int.
			TimeZoneOffset = SafeDeserialisation.GetValueOrDefault<long>(json, "TimeZoneOffset");
			LanguageCode = SafeDeserialisation.GetValueOrDefault<string>(json, "LanguageCode");

			base.Deserialise (json);
		}
	}
}
