/*
 * Error type for a reward code that is not found; it carries only the inherited message, which it
 * writes after the base fields and reads before calling the base.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Store.RewardCode
{
    public class NoSuchRewardCode : SelnoRelError
    {
        public NoSuchRewardCode()
        {
        }

        protected override void SerialiseMembers(Dictionary<string, object> json)
        {
            base.SerialiseMembers(json);
            json["$classname"] = "EvneDor.Store.RewardCode.NoSuchRewardCode";
            json["message"] = message;
        }

        public override void Deserialise(Dictionary<string, object> json)
        {
            message = json.GetValueOrDefault<String>("message");
            base.Deserialise(json);
        }
    }
}
