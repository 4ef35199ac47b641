/*
 * Describes one flash sale. Its fields cover identity and priority, the original item it refers
 * to, restrictions, its own costs and rewards, a StartTime–EndTime window with grace and
 * recurrence settings, purchase and notification counts, and nested dialog and banner objects.
 * SerialiseMembers stores every field, including arrays and nested objects, directly under its own
 * key. Deserialise reads integers as Int64 and narrows them, converts list-valued keys element by
 * element, and rebuilds nested dictionaries with EvneDorTools.ConvertObject.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
	public class FlashSale : SelnoRelObject
	{
		public Int32 FlashSaleId;
		public Boolean SaleEnabled;
		public String Name;
		public Int32 OriginalItemId;
		public String OriginalItemDisplayName;
		public Int32 Priority;
		/// <summary>
		/// Declared with the base restriction type, so subclasses can be held here; each one
		/// answers through IsRestrictionRequirementMet.
		/// </summary>
		public FlashSalesRestriction[] Restrictions;
		public EvneDor.Store.Core.StoreCostPackage[] Costs;
		public EvneDor.Store.Core.StoreRewardPackage[] Rewards;
		/// <summary>
		/// StartTime and EndTime stay Int64 with no narrowing, unlike every other integer field in
		/// this class.
		/// </summary>
		public Int64 StartTime;
		public Int64 EndTime;
		public Int32 GraceTime;
		public Int32 RecurrenceTime;
		public Int32 RecurrenceTotal;
		public Int32 PurchaseTotal;
		public Boolean MissedNotification;
		public Int32 DisplayNotificationDialogMaxTimes;
		public Int32 ClientDelay;
		public NotificationInformation DialogInfo;
		public BannerInformation BannerInfo;
		public FlashSale ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.FlashSales.FlashSale";
			json["FlashSaleId"] = FlashSaleId;
			json["SaleEnabled"] = SaleEnabled;
			json["Name"] = Name;
			json["OriginalItemId"] = OriginalItemId;
			json["OriginalItemDisplayName"] = OriginalItemDisplayName;
			json["Priority"] = Priority;
			json["Restrictions"] = Restrictions;
			json["Costs"] = Costs;
			json["Rewards"] = Rewards;
			json["StartTime"] = StartTime;
			json["EndTime"] = EndTime;
			json["GraceTime"] = GraceTime;
			json["RecurrenceTime"] = RecurrenceTime;
			json["RecurrenceTotal"] = RecurrenceTotal;
			json["PurchaseTotal"] = PurchaseTotal;
			json["MissedNotification"] = MissedNotification;
			json["DisplayNotificationDialogMaxTimes"] = DisplayNotificationDialogMaxTimes;
			json["ClientDelay"] = ClientDelay;
			json["DialogInfo"] = DialogInfo;
			json["BannerInfo"] = BannerInfo;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			// Each Int32 field is requested as Int64 and then cast down to its declared type.
			FlashSaleId = (Int32)json.GetValueOrDefault<Int64>("FlashSaleId");
			SaleEnabled = json.GetValueOrDefault<Boolean>("SaleEnabled");
			Name = json.GetValueOrDefault<String>("Name");
			OriginalItemId = (Int32)json.GetValueOrDefault<Int64>("OriginalItemId");
			OriginalItemDisplayName = json.GetValueOrDefault<String>("OriginalItemDisplayName");
			Priority = (Int32)json.GetValueOrDefault<Int64>("Priority");
			// Each list-valued key passes through SafelyToArray, then ConvertArray to the declared
			// element type.
			Restrictions = EvneDorTools.ConvertArray<FlashSalesRestriction>(json.GetValueOrDefault<List<Object>>("Restrictions").SafelyToArray<Object>());
			Costs = EvneDorTools.ConvertArray<EvneDor.Store.Core.StoreCostPackage>(json.GetValueOrDefault<List<Object>>("Costs").SafelyToArray<Object>());
			Rewards = EvneDorTools.ConvertArray<EvneDor.Store.Core.StoreRewardPackage>(json.GetValueOrDefault<List<Object>>("Rewards").SafelyToArray<Object>());
			StartTime = json.GetValueOrDefault<Int64>("StartTime");
			EndTime = json.GetValueOrDefault<Int64>("EndTime");
			GraceTime = (Int32)json.GetValueOrDefault<Int64>("GraceTime");
			RecurrenceTime = (Int32)json.GetValueOrDefault<Int64>("RecurrenceTime");
			RecurrenceTotal = (Int32)json.GetValueOrDefault<Int64>("RecurrenceTotal");
			PurchaseTotal = (Int32)json.GetValueOrDefault<Int64>("PurchaseTotal");
			MissedNotification = json.GetValueOrDefault<Boolean>("MissedNotification");
			DisplayNotificationDialogMaxTimes = (Int32)json.GetValueOrDefault<Int64>("DisplayNotificationDialogMaxTimes");
			ClientDelay = (Int32)json.GetValueOrDefault<Int64>("ClientDelay");
			// The nested dictionary is rebuilt by ConvertObject and cast to the field's type; a
			// different runtime type there makes the cast throw.
			DialogInfo = (NotificationInformation)EvneDorTools.ConvertObject(json.GetValueOrDefault<Dictionary<String,Object>>("DialogInfo"));
			BannerInfo = (BannerInformation)EvneDorTools.ConvertObject(json.GetValueOrDefault<Dictionary<String,Object>>("BannerInfo"));
			base.Deserialise (json);
		}
	}
}
