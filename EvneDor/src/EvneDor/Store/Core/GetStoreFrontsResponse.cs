/*
 * Response carrying the StoreFront array, stored directly under the StoreFronts key when
 * serialised.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.Core
{
    public class GetStoreFrontsResponse : SelnoRelResponse
    {
        public StoreFront[] StoreFronts;

        public GetStoreFrontsResponse()
        { }

        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.Core.GetStoreFrontsResponse";
            json["StoreFronts"] = StoreFronts;
        }

        public override void Deserialise(Dictionary<string, object> json)
        {
            // The list under StoreFronts becomes an object array through SafelyToArray, and
            // EvneDorTools.ConvertArray converts each element to StoreFront.
            StoreFronts = EvneDorTools.ConvertArray<StoreFront>(json.GetValueOrDefault<List<Object>>("StoreFronts").SafelyToArray<Object>());
            base.Deserialise(json);
        }
    }
}
