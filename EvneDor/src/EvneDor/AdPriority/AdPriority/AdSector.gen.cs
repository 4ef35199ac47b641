/*
 * An ad sector: a name, an ordered provider list where each index is that provider's priority, and
 * nested metadata, all converted to and from a JSON-style dictionary.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.AdPriority.AdPriority {
    public class AdSector : SelnoRelObject {
        public string Name;
		public string[] _providers;
		public AdSectorMetaData metaData;
        public AdSector() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.AdPriority.AdPriority.AdSector";
			json[ "Name" ] = Name;
			json[ "_providers" ] = _providers;
			json[ "metaData" ] = metaData;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			Name = json.GetValueOrDefault<string>( "Name" );
			_providers = EvneDorTools.ConvertArray<string>(json.GetValueOrDefault<List<Object>>( "_providers" ).SafelyToArray());
			metaData = (AdSectorMetaData)EvneDorTools.ConvertObject(json.GetValueOrDefault<Dictionary<string, object>>( "metaData" ));
			base.Deserialise( json );
		}
        /// <summary>
        /// Returns the provider at a priority index, or null when the index is negative or past the
        /// end; with providers {"a","b"}, 1 gives "b" and 2 gives null.
        /// </summary>
        public string GetProvider(int priorityIndex) {
           	if(priorityIndex < 0 || priorityIndex >= _providers.Length) {
           		return null;
           	}
           	return _providers[priorityIndex];
        }
        /// <summary>
        /// A case-insensitive linear search that returns the first matching index, so a duplicate
        /// resolves to its lowest index; {"Alpha","beta"} with "BETA" gives 1, and no match gives
        /// -1.
        /// </summary>
        public int GetPriority(string providerName) {
        	for(int I=0; I<_providers.Length; I++) {
        		if(_providers[I].ToLowerInvariant() == providerName.ToLowerInvariant()) {
        			return I;
        		}
        	}
        	return -1;
        }
    }
}
