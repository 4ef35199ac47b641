/*
 * Request for one platform's ad priority data, sent as a JSON-style dictionary with the platform,
 * a data version and a flag.
 */
using System.Collections.Generic;

namespace EvneDor.AdPriority.AdPriority {
    public class GetAdPriority : SelnoRelRequest {
		public string Platform;
		/// <summary>
		/// These start at -1 and 1 unless set; both are sent as numbers and read back as longs
		/// narrowed to int.
		/// </summary>
		public int DataVersion = -1;
		public int UseVoidResponses = 1;
        public GetAdPriority(string platform) {
			Platform = platform;
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.AdPriority.AdPriority.GetAdPriority";
			json[ "Platform" ] = Platform;
			json[ "DataVersion" ] = DataVersion;
			json[ "UseVoidResponses" ] = UseVoidResponses;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			Platform = json.GetValueOrDefault<string>( "Platform" );
			DataVersion = (int)json.GetValueOrDefault<long>( "DataVersion" );
			UseVoidResponses = (int)json.GetValueOrDefault<long>( "UseVoidResponses" );
			base.Deserialise( json );
		}
    }
}
