/*
 * One store item: an id, a name, enabled and consumable flags, a meta tag, and arrays of costs and
 * rewards. The arrays are declared with the base types StoreCostPackage and StoreRewardPackage, so
 * they can hold subclasses such as InAppPurchaseCost. Both lists are rebuilt from the dictionary
 * with SafelyToArray followed by EvneDorTools.ConvertArray.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class StoreItem : SelnoRelObject
	{
		public Int32 ItemId;
		public String Name;
		public Boolean ItemEnabled;
		public Boolean Consumable;
		public StoreCostPackage[] Costs;
		public StoreRewardPackage[] Rewards;
		public String MetaTag;
		public StoreItem ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.StoreItem";
			json["ItemId"] = ItemId;
			json["Name"] = Name;
			json["ItemEnabled"] = ItemEnabled;
			json["Consumable"] = Consumable;
			json["Costs"] = Costs;
			json["Rewards"] = Rewards;
			json["MetaTag"] = MetaTag;
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			ItemId = (Int32)json.GetValueOrDefault<Int64>("ItemId");
			Name = json.GetValueOrDefault<String>("Name");
			ItemEnabled = json.GetValueOrDefault<Boolean>("ItemEnabled");
			Consumable = json.GetValueOrDefault<Boolean>("Consumable");
			Costs = EvneDorTools.ConvertArray<StoreCostPackage>(json.GetValueOrDefault<List<Object>>("Costs").SafelyToArray<Object>());
			Rewards = EvneDorTools.ConvertArray<StoreRewardPackage>(json.GetValueOrDefault<List<Object>>("Rewards").SafelyToArray<Object>());
			MetaTag = json.GetValueOrDefault<String>("MetaTag");
			base.Deserialise (json);
		}
		/// <summary>
		/// Empty by default, unlike StoreRewardPackage.Give, so calling it on a plain item does
		/// nothing instead of throwing.
		/// </summary>
		public virtual void Give()
		{ }
	}
}
