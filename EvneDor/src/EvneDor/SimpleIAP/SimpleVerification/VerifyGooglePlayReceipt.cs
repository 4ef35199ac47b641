/*
 * Describes a receipt verification request for a Google Play purchase, carrying receipt data and
 * the inherited Nonce, converted to and from a dictionary.
 */
namespace EvneDor.SimpleIAP.SimpleVerification
{
	[System.Serializable]public class VerifyGooglePlayReceipt : VerifyGenericReceipt
	{
		public string ReceiptData;

		/// <summary>
		/// The only constructor takes the receipt data, so every instance starts with it set; Nonce
		/// is not set here.
		/// </summary>
		public VerifyGooglePlayReceipt(string ReceiptData)
		{
			this.ReceiptData = ReceiptData;
		}

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.SimpleIAP.SimpleVerification.VerifyGooglePlayReceipt";
			
			json["ReceiptData"] = ReceiptData;
			json["Nonce"] = Nonce;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			ReceiptData = SafeDeserialisation.GetValueOrDefault<string>(json, "ReceiptData");
			Nonce = SafeDeserialisation.GetValueOrDefault<string>(json, "Nonce");


			base.Deserialise (json);
		}


	}

}
