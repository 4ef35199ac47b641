/*
 * Request to buy one flash sale, identified by the pair FlashSaleGroupId and FlashSaleId.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class PurchaseFlashSale : SelnoRelRequest
	{
		public Int32 FlashSaleGroupId;
		public Int32 FlashSaleId;
		/// <summary>
		/// There is no parameterless constructor, so both ids must be supplied at creation;
		/// Deserialise can overwrite them, reading each as Int64 and casting it to Int32.
		/// </summary>
		public PurchaseFlashSale(Int32 FlashSaleGroupId, Int32 FlashSaleId)
		{
			this.FlashSaleGroupId = FlashSaleGroupId;
			this.FlashSaleId = FlashSaleId;
		}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.PurchaseFlashSale";
			json["FlashSaleGroupId"] = FlashSaleGroupId;
			json["FlashSaleId"] = FlashSaleId;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			FlashSaleGroupId = (Int32)json.GetValueOrDefault<Int64>("FlashSaleGroupId");
			FlashSaleId = (Int32)json.GetValueOrDefault<Int64>("FlashSaleId");
			base.Deserialise (json);
		}
	}
}
