/*
 * Groups FlashSale entries under an id, a priority and a name. The Sales list is rebuilt through
 * SafelyToArray and EvneDorTools.ConvertArray, and the integers are read as Int64 and cast to
 * Int32.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class FlashSaleGroup : SelnoRelObject
	{
		public Int32 FlashSaleGroupId;
		public Int32 Priority;
		public String Name;
		public FlashSale[] Sales;
		public FlashSaleGroup ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.FlashSaleGroup";
			json["FlashSaleGroupId"] = FlashSaleGroupId;
			json["Priority"] = Priority;
			json["Name"] = Name;
			json["Sales"] = Sales;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			FlashSaleGroupId = (Int32)json.GetValueOrDefault<Int64>("FlashSaleGroupId");
			Priority = (Int32)json.GetValueOrDefault<Int64>("Priority");
			Name = json.GetValueOrDefault<String>("Name");
			Sales = EvneDorTools.ConvertArray<FlashSale>(json.GetValueOrDefault<List<Object>>("Sales").SafelyToArray<Object>());
			base.Deserialise (json);
		}
	}
}
