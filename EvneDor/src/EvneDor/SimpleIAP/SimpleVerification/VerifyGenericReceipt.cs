/*
 * Builds a receipt-verification request that carries a fresh 64-character random nonce. Once a
 * VerifyReceiptResponse is attached in selnorelResponse, it judges that response. IsConfirmed
 * checks the response text for a prefix. HasSigningError hashes the response text, the nonce and a
 * fixed secret, then compares the result with the signature. IsConfirmedAndProperlySigned combines
 * the two checks, and all three return null until a response is present.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using EvneDor;
using System.Security.Cryptography;
using System.Text;

namespace EvneDor.SimpleIAP.SimpleVerification
{
    public class VerifyGenericReceipt : SelnoRelRequest
    {
        private const string PUBLIC_SECRET = "YOUR_PUBLIC_SECRET";

        /// <summary>
        /// Shared by all instances, so SecureRange locks on it before drawing bytes.
        /// </summary>
        private static readonly RNGCryptoServiceProvider NonceRandom = new RNGCryptoServiceProvider();

        public string Nonce;

        public VerifyGenericReceipt()
        {
            Nonce = GenerateNonce();
        }

        protected override void SerialiseMembers(Dictionary<string,object> json)
        {
            base.SerialiseMembers (json);
            json["$classname"] = "EvneDor.SimpleIAP.SimpleVerification.VerifyGenericReceipt";
            json["Nonce"] = Nonce;
        }

        public override void Deserialise(Dictionary<string,object> json)
        {
            Nonce = json.GetValueOrDefault<string>("Nonce");
            base.Deserialise(json);
        }

        /// <summary>
        /// Returns a value in [min, max) by taking four random bytes modulo the span; max must
        /// exceed min, because equal bounds divide by zero.
        /// </summary>
        private static int SecureRange(int min, int max)
        {
            byte[] lBytes = new byte[4];
            lock (NonceRandom)
            {
                NonceRandom.GetBytes(lBytes);
            }
            uint lValue = BitConverter.ToUInt32(lBytes, 0);
            return min + (int)(lValue % (uint)(max - min));
        }

        /// <summary>
        /// Each of the 64 characters first picks a class with SecureRange(0, 3), then a code inside
        /// it: 48–57 digits, 65–90 upper case or 97–122 lower case. For example, a raw 123 in the
        /// digit branch gives 123 % 10 = 3, plus 48, which is '3'.
        /// </summary>
        private string GenerateNonce()
        {
            string lNonce = string.Empty;

            for (int i = 0; i < 64; ++i)
            {
                int kind = SecureRange(0, 3);
                if (kind == 0)
                {
                    lNonce += (char)(SecureRange(48, 58));
                }
                else if (kind == 1)
                {
                    lNonce += (char)(SecureRange(65, 91));
                }
                else
                {
                    lNonce += (char)(SecureRange(97, 123));
                }
            }

            return lNonce;
        }

        public bool? HasSigningError
        {
            get
            {
                if (selnorelResponse == null)
                {
                    return null;
                }

                VerifyReceiptResponse lVerifyResponse = (VerifyReceiptResponse)selnorelResponse;

                SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();
                // The hash input is ResponseData, then Nonce, then PUBLIC_SECRET, in that order,
                // encoded as UTF-8; the digest bytes are turned back into text so they can be
                // compared as a string.
                string lHashedString = System.Text.Encoding.UTF8.GetString(sha1.ComputeHash(System.Text.Encoding.UTF8.GetBytes(lVerifyResponse.ResponseData + Nonce + PUBLIC_SECRET)));
                // Signature arrives Base64-encoded, and its decoded bytes are read as UTF-8 so
                // both sides are strings; a response of any type other than VerifyReceiptResponse
                // makes the cast above throw.
                string lReconstitutedHash = System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(lVerifyResponse.Signature));

                return lReconstitutedHash != lHashedString;
            }
        }

        public bool? IsConfirmed
        {
            get
            {
                if (selnorelResponse == null)
                {
                    return null;
                }

                VerifyReceiptResponse lResponse = (VerifyReceiptResponse)selnorelResponse;
                return lResponse.ResponseData.Trim().StartsWith("IAPVALID");
            }
        }

        public bool? IsConfirmedAndProperlySigned
        {
            get
            {
                if (selnorelResponse == null)
                {
                    return null;
                }

                // && evaluates IsConfirmed first, so the hash is computed only for confirmed
                // responses.
                return (IsConfirmed == true && HasSigningError == false);
            }
        }
    }
}
