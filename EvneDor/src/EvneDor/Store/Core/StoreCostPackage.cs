/*
 * Defines the two polymorphic base types of the store: StoreCostPackage for what an item costs and
 * StoreRewardPackage for what it grants. Both serialise nothing beyond their class name. Their
 * behaviour methods throw until a subclass overrides them, so a concrete cost must override Pay,
 * CanAfford and CostAsString, as InAppPurchaseCost does, and a concrete reward must override Give.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
	public class StoreCostPackage : SelnoRelObject
	{
		public StoreCostPackage ()
		{}
		protected override void SerialiseMembers(Dictionary<string,object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Store.Core.StoreCostPackage";
		}
		public override void Deserialise(Dictionary<string,object> json)
		{
			base.Deserialise (json);
		}

        /// <summary>
        /// An overriding subclass reports the result through the Recipt argument, as
        /// InAppPurchaseCost does with true or false.
        /// </summary>
        public virtual void Pay(Recipt lRecipt)
        {
            throw new Exception("[SelnoRel Error] Store cost package pay not implemented");
        }

        public virtual bool CanAfford()
        {
            throw new Exception("[SelnoRel Error] Store cost package can afford not implemented");
        }

        public virtual string CostAsString()
        {
            throw new Exception("[SelnoRel Error] Store cost package cost as string not implemented");
        }


    }

    public class StoreRewardPackage : SelnoRelObject
    {
        public StoreRewardPackage()
        { }
        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.Core.StoreRewardPackage";
        }

        public override void Deserialise(Dictionary<string, object> json)
        {
            base.Deserialise(json);
        }

        public virtual void Give()
        {
            throw new Exception("Give() Called on StoreRewardPackage but not overriden!");
        }
    }


}
