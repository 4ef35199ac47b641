/*
 * A named store front with an id, a meta tag and the array of StoreItem objects it offers, mapped
 * to and from the JSON dictionary field by field.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class StoreFront : SelnoRelObject
	{
		public Int32 StoreFrontId;
		public String Name;
		public StoreItem[] Items;
		public String MetaTag;
		public StoreFront ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.StoreFront";
			json["StoreFrontId"] = StoreFrontId;
			json["Name"] = Name;
			json["Items"] = Items;
			json["MetaTag"] = MetaTag;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			StoreFrontId = (Int32)json.GetValueOrDefault<Int64>("StoreFrontId");
			Name = json.GetValueOrDefault<String>("Name");
            // The Items list becomes an object array through SafelyToArray, and ConvertArray
            // converts each element to StoreItem.
            Items = EvneDorTools.ConvertArray<StoreItem>(json.GetValueOrDefault<List<Object>>("Items").SafelyToArray<Object>());
			MetaTag = json.GetValueOrDefault<String>("MetaTag");
			base.Deserialise (json);
		}
	}
}
