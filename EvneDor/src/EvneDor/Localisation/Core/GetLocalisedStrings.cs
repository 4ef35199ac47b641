/*
 * Describes a request for localised strings by name in one language code, converted to and from a
 * dictionary.
 */
namespace EvneDor.Localisation.Core
{
	[System.Serializable]public class GetLocalisedStrings : SelnoRelRequest
	{
		public string[] StringNames;
		public string LanguageCode;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Localisation.Core.GetLocalisedStrings";

			json["StringNames"] = StringNames;
			json["LanguageCode"] = LanguageCode;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// The names arrive as a list of objects, are copied to an array and converted element
			// by element to string.
			StringNames = EvneDorTools.ConvertArray<string>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "StringNames")));
			LanguageCode = SafeDeserialisation.GetValueOrDefault<string>(json, "LanguageCode");

			base.Deserialise (json);
		}
	}
}
