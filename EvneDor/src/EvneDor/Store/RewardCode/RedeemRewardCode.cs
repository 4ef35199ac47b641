/*
 * Request that sends one RewardCode string, serialised after the base fields and restored before
 * the base deserialises.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.RewardCode
{
    public class RedeemRewardCode : SelnoRelRequest
    {
        public String RewardCode;
        public RedeemRewardCode()
        {
        }

        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.RewardCode.RedeemRewardCode";
            json["RewardCode"] = this.RewardCode;
        }

        public override void Deserialise(Dictionary<string, object> json)
        {
            this.RewardCode = json.GetValueOrDefault<String>("RewardCode");
            base.Deserialise(json);
        }
    }
}
