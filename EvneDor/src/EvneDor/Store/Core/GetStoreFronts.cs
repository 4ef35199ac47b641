/*
 * Request for the store fronts that carries one flag, ExcludeDoNotMigrate, serialised after the
 * base fields and restored before the base deserialises.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class GetStoreFronts : SelnoRelRequest
	{
		public Boolean ExcludeDoNotMigrate;
		public GetStoreFronts ()
		{}

		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.GetStoreFronts";
			json["ExcludeDoNotMigrate"] = ExcludeDoNotMigrate;
		}

		public override void Deserialise(Dictionary<string,object> json)
		{
			ExcludeDoNotMigrate = json.GetValueOrDefault<Boolean>("ExcludeDoNotMigrate");
			base.Deserialise (json);
		}
	}
}
