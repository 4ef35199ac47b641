/*
 * Response holding the verification result text and its signature, both written to and read from
 * the JSON dictionary under their field names; VerifyGenericReceipt tests ResponseData for a
 * prefix and hashes it against Signature.
 */
using UnityEngine;
using System.Collections.Generic;
using EvneDor;

namespace EvneDor.SimpleIAP.SimpleVerification
{
    public class VerifyReceiptResponse : SelnoRelResponse
    {
        public string ResponseData;
        public string Signature;

        public VerifyReceiptResponse()
        {

        }
        
        protected override void SerialiseMembers(Dictionary<string,object> json)
        {
            base.SerialiseMembers (json);
            // Written after the base call, so this class name replaces whatever the base stored
            // under the same key.
            json["$classname"] = "EvneDor.SimpleIAP.SimpleVerification.VerifyReceiptResponse";
            json["ResponseData"] = ResponseData;
            json["Signature"] = Signature;
        }

        public override void Deserialise(Dictionary<string,object> json)
        {
            ResponseData = json.GetValueOrDefault<string>("ResponseData");
            Signature = json.GetValueOrDefault<string>("Signature");
            base.Deserialise(json);
        }
    }
}
