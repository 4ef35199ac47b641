/*
 * Settings for an ad sector, written to and read from a JSON-style dictionary under keys matching
 * the field names; the numbers travel as longs and are narrowed to int on read.
 */
using System.Collections.Generic;

namespace EvneDor.AdPriority.AdPriority {
    public class AdSectorMetaData : SelnoRelObject {
        public string sectorType;
        public int impressionsCap;
        public int impressionsCooldown;
        public int gracePeriod;
        public string deviceBlacklist;
        public string minVersion;
        public string versionBlacklist;
        public string additionalMisc;
        public AdSectorMetaData() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.AdPriority.AdPriority.AdSectorMetaData";
			json[ "sectorType" ] = sectorType;
			json[ "impressionsCap" ] = impressionsCap;
			json[ "impressionsCooldown" ] = impressionsCooldown;
			json[ "gracePeriod" ] = gracePeriod;
			json[ "deviceBlacklist" ] = deviceBlacklist;
			json[ "minVersion" ] = minVersion;
			json[ "versionBlacklist" ] = versionBlacklist;
			json[ "additionalMisc" ] = additionalMisc;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			sectorType = json.GetValueOrDefault<string>( "sectorType" );
			// The stored value must be a boxed long, because unboxing to any other numeric type
			// throws. A missing key gives 0 after the logged warning. The cast to int keeps only
			// the low 32 bits in an unchecked context, so 4294967297 becomes 1.
			impressionsCap = (int)json.GetValueOrDefault<long>( "impressionsCap" );
			impressionsCooldown = (int)json.GetValueOrDefault<long>( "impressionsCooldown" );
			gracePeriod = (int)json.GetValueOrDefault<long>( "gracePeriod" );
			deviceBlacklist = json.GetValueOrDefault<string>( "deviceBlacklist" );
			minVersion = json.GetValueOrDefault<string>( "minVersion" );
			versionBlacklist = json.GetValueOrDefault<string>( "versionBlacklist" );
			additionalMisc = json.GetValueOrDefault<string>( "additionalMisc" );
			base.Deserialise( json );
		}
    }
}
