/*
 * Response carrying ad configuration: a reward value, flags, provider tiers, a data version, the
 * full provider list and the sectors. Callers pick a sector by name and ask for a provider's tier;
 * the nested arrays are passed through EvneDorTools.ConvertArray when read.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.AdPriority.AdPriority {
    public class GetAdPriorityResponse : SelnoRelResponse {
		public int VideoReward;
		public string AdFlags;
		public ProviderTier[] ProviderTiers;
		public int DataVersion = -1;
		/// <summary>
		/// These are empty arrays until Deserialise replaces them with whatever ConvertArray
		/// returns for the received lists.
		/// </summary>
		public string[] AllProviders = new string[] { };
		public AdSector[] Sectors = new AdSector[] { };
        public GetAdPriorityResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.AdPriority.AdPriority.GetAdPriorityResponse";
			json[ "DataVersion" ] = DataVersion;
			json[ "AllProviders" ] = AllProviders;
			json[ "Sectors" ] = Sectors;
			json[ "VideoReward" ] = VideoReward;
			json[ "AdFlags" ] = AdFlags;
			json[ "ProviderTiers" ] = ProviderTiers;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			DataVersion = (int)json.GetValueOrDefault<long>( "DataVersion" );
			AllProviders = EvneDorTools.ConvertArray<string>(json.GetValueOrDefault<List<Object>>( "AllProviders" ).SafelyToArray());
			Sectors = EvneDorTools.ConvertArray<AdSector>(json.GetValueOrDefault<List<Object>>( "Sectors" ).SafelyToArray());
			VideoReward = (int)json.GetValueOrDefault<long>( "VideoReward" );
			AdFlags = json.GetValueOrDefault<string>( "AdFlags" );
			ProviderTiers = EvneDorTools.ConvertArray<ProviderTier>(json.GetValueOrDefault<List<Object>>( "ProviderTiers" ).SafelyToArray());
			base.Deserialise( json );
		}
        /// <summary>
        /// A case-insensitive match on Name; the first match wins, and null means no sector has
        /// that name.
        /// </summary>
        public AdSector GetSector(string sectorName) {
        	for(int I=0; I<Sectors.Length; I++) {
        		if(Sectors[I].Name.ToLowerInvariant() == sectorName.ToLowerInvariant()) {
        			return Sectors[I];
        		}
        	}
        	return null;
        }
        /// <summary>
        /// An ordinal case-insensitive match on provider. A null tier list or no match falls
        /// through to tier 1, so with [{provider "x", tier 3}], "X" gives 3 and "y" gives 1.
        /// </summary>
        public int GetProviderTier(string lProvider) {
        	if(ProviderTiers != null) {
        		for(int I=0; I<ProviderTiers.Length; I++) {
        			if(ProviderTiers[I].provider.Equals(lProvider, StringComparison.OrdinalIgnoreCase)) {
        				return ProviderTiers[I].tier;
        			}
        		}
        	} return 1; // the default is 1;
        }
    }
}
