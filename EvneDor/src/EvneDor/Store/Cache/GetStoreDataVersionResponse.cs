/*
 * Response holding the store data's RevisionNumber and CriticalVersion, both written to and read
 * from the JSON dictionary.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Cache
{
	public class GetStoreDataVersionResponse : SelnoRelResponse
	{
		public Int32 RevisionNumber;
		public Int32 CriticalVersion;
		public GetStoreDataVersionResponse ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Cache.GetStoreDataVersionResponse";
			json["RevisionNumber"] = RevisionNumber;
			json["CriticalVersion"] = CriticalVersion;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			// Integers are requested from the dictionary as Int64 and cast down to Int32.
			RevisionNumber = (Int32)json.GetValueOrDefault<Int64>("RevisionNumber");
			CriticalVersion = (Int32)json.GetValueOrDefault<Int64>("CriticalVersion");
			base.Deserialise (json);
		}
	}
}
