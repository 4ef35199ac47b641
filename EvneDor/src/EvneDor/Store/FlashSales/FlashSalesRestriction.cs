/*
 * Base restriction on a flash sale; it serialises only its class name.
 */
using System.Collections.Generic;

namespace EvneDor.Store.FlashSales
{
    public class FlashSalesRestriction : SelnoRelObject
    {
        public FlashSalesRestriction () { }
        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.FlashSales.FlashSalesRestriction";
        }
        public override void Deserialise(Dictionary<string, object> json)
        {
            base.Deserialise(json);
        }

        /// <summary>
        /// Returns true for the base type; subclasses override it to express an actual requirement.
        /// </summary>
        public virtual bool IsRestrictionRequirementMet
        {
            get
            {
                return true;
            }
        }
    }
}
