/*
 * Title, Message and MediaURL for the dialog that FlashSale keeps in DialogInfo; the three strings
 * are written after the base fields and read back before the base deserialises, each under its own
 * name.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class NotificationInformation : SelnoRelObject
	{
		public String Title;
		public String Message;
		public String MediaURL;
		public NotificationInformation ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.NotificationInformation";
			json["Title"] = Title;
			json["Message"] = Message;
			json["MediaURL"] = MediaURL;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			Title = json.GetValueOrDefault<String>("Title");
			Message = json.GetValueOrDefault<String>("Message");
			MediaURL = json.GetValueOrDefault<String>("MediaURL");			
			base.Deserialise (json);
		}
	}
}
