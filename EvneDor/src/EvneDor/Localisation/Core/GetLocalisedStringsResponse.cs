/*
 * Holds the reply to a localised string request as two string arrays, names and values, serialised
 * to and from a dictionary.
 */
namespace EvneDor.Localisation.Core
{
	[System.Serializable]public class GetLocalisedStringsResponse : SelnoRelResponse
	{
		/// <summary>
		/// Deserialise reads each array on its own from its own key, so the two lengths come from
		/// the dictionary alone.
		/// </summary>
		public string[] StringNames;
		public string[] Values;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Localisation.Core.GetLocalisedStringsResponse";

			json["StringNames"] = StringNames;
			json["Values"] = Values;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			StringNames = EvneDorTools.ConvertArray<string>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "StringNames")));
			Values = EvneDorTools.ConvertArray<string>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "Values")));

			base.Deserialise (json);
		}
	}
}
