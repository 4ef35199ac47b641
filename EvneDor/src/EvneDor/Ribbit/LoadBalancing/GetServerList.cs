/*
 * Describes a server list request with no fields of its own; serialising it writes only base data
 * and its class name.
 */
namespace EvneDor.Ribbit.LoadBalancing
{
	[System.Serializable]public class GetServerList : SelnoRelRequest
	{
		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Ribbit.LoadBalancing.GetServerList";

		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{

			base.Deserialise (json);
		}
	}

}
