/*
 * Banner Message and MediaURL pair that FlashSale stores in BannerInfo; both strings are written
 * to and read from the JSON dictionary under their own names.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class BannerInformation : SelnoRelObject
	{
		public String Message;
		public String MediaURL;
		public BannerInformation ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.BannerInformation";
			json["Message"] = Message;
			json["MediaURL"] = MediaURL;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			Message = json.GetValueOrDefault<String>("Message");
			MediaURL = json.GetValueOrDefault<String>("MediaURL");
			base.Deserialise (json);
		}
	}
}
