/*
 * Request to buy one item, named by StoreFrontName and ItemName; both strings round-trip through
 * the JSON dictionary under keys equal to the field names.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class PurchaseStoreItem : SelnoRelRequest
	{
		public String StoreFrontName;
		public String ItemName;
		public PurchaseStoreItem ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.PurchaseStoreItem";
			json["StoreFrontName"] = StoreFrontName;
			json["ItemName"] = ItemName;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			StoreFrontName = json.GetValueOrDefault<String>("StoreFrontName");
			ItemName = json.GetValueOrDefault<String>("ItemName");
			base.Deserialise (json);
		}
	}
}
