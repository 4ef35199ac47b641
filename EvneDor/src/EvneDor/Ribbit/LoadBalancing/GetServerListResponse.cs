/*
 * Holds the reply to a server list request: an array of server strings and a long dateTime value,
 * moved to and from a dictionary.
 */
namespace EvneDor.Ribbit.LoadBalancing
{
	[System.Serializable]public class GetServerListResponse : SelnoRelResponse
	{
		public string[] serverList;
		public long dateTime;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Ribbit.LoadBalancing.GetServerListResponse";

			json["serverList"] = serverList;
			json["dateTime"] = dateTime;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Keys here are lowercase to match the field names serverList and dateTime.
			serverList = EvneDorTools.ConvertArray<string>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "serverList")));
			dateTime = SafeDeserialisation.GetValueOrDefault<long>(json, "dateTime");

			base.Deserialise (json);
		}
	}
}
