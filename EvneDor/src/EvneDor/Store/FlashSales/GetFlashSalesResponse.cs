/*
 * Response returning the flash sales grouped as FlashSaleGroup objects, stored directly under the
 * FlashSaleGroups key.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class GetFlashSalesResponse : SelnoRelResponse
	{
		public FlashSaleGroup[] FlashSaleGroups;
		public GetFlashSalesResponse ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.GetFlashSalesResponse";
			json["FlashSaleGroups"] = FlashSaleGroups;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			// The FlashSaleGroups list is turned into an object array by SafelyToArray, and
			// ConvertArray converts each element to FlashSaleGroup.
			FlashSaleGroups = EvneDorTools.ConvertArray<FlashSaleGroup>(json.GetValueOrDefault<List<Object>>("FlashSaleGroups").SafelyToArray<Object>());
			base.Deserialise (json);
		}
	}
}
