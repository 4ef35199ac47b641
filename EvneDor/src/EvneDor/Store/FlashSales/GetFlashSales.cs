/*
 * Request for flash sales that sends a free-form ClientUserInfo dictionary along with the base
 * request fields.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class GetFlashSales : SelnoRelRequest
	{
		public Dictionary<String,Object> ClientUserInfo;
		public GetFlashSales ()
		{
			// Starts as an empty dictionary so callers can add entries without creating one;
			// Deserialise replaces it with whatever the JSON holds under ClientUserInfo.
			ClientUserInfo = new Dictionary<string, object>();
		}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.GetFlashSales";
			json["ClientUserInfo"] = ClientUserInfo;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			ClientUserInfo = json.GetValueOrDefault<Dictionary<String,Object>>("ClientUserInfo");
			base.Deserialise (json);
		}
	}
}
