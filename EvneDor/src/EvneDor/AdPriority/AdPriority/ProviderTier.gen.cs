/*
 * Pairs a provider name with a tier number, stored under the keys provider and tier and read by
 * GetAdPriorityResponse.GetProviderTier.
 */
using System.Collections.Generic;

namespace EvneDor.AdPriority.AdPriority {
    public class ProviderTier : SelnoRelObject {
        public string provider;
		public int tier;
        public ProviderTier() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.AdPriority.AdPriority.ProviderTier";
			json[ "provider" ] = provider;
			json[ "tier" ] = tier;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			provider = json.GetValueOrDefault<string>( "provider" );
			// Sent as a number and read back as a long narrowed to int.
			tier = (int)json.GetValueOrDefault<long>( "tier" );
			base.Deserialise( json );
		}
    }
}
