/*
 * Response carrying the rewards granted by a redeemed code as an array of StoreRewardPackage
 * objects, stored directly under the Rewards key.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.RewardCode
{
    public class RedeemRewardCodeResponse : SelnoRelResponse
    {
        public EvneDor.Store.Core.StoreRewardPackage[] Rewards;
        public RedeemRewardCodeResponse()
        {
        }

        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.RewardCode.RedeemRewardCodeResponse";
            json["Rewards"] = Rewards;
        }

        public override void Deserialise(Dictionary<string, object> json)
        {
            // Rewards are rebuilt from the list through SafelyToArray and ConvertArray; the array
            // is typed as the base, so elements may be subclasses that override Give.
            Rewards = EvneDorTools.ConvertArray<EvneDor.Store.Core.StoreRewardPackage>(json.GetValueOrDefault<List<Object>>("Rewards").SafelyToArray<Object>());
            base.Deserialise(json);
        }
    }
}
