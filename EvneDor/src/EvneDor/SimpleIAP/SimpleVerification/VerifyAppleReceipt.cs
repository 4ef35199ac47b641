/*
 * Describes a receipt verification request for an Apple purchase, carrying the receipt and the
 * inherited Nonce.
 */
namespace EvneDor.SimpleIAP.SimpleVerification
{
	[System.Serializable]public class VerifyAppleReceipt : VerifyGenericReceipt
	{
		public string Receipt;

		public VerifyAppleReceipt(string Receipt)
		{
			this.Receipt = Receipt;
		}

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.SimpleIAP.SimpleVerification.VerifyAppleReceipt";
			
			// Unlike the Amazon and Google Play requests, the receipt goes under the key Receipt,
			// not ReceiptData.
			json["Receipt"] = Receipt;
			json["Nonce"] = Nonce;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			Receipt = SafeDeserialisation.GetValueOrDefault<string>(json, "Receipt");
			Nonce = SafeDeserialisation.GetValueOrDefault<string>(json, "Nonce");

			base.Deserialise (json);
		}


	}

}
