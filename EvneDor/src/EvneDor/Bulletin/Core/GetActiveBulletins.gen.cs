/*
 * Request for the currently active bulletins, carrying two time offsets that default to 0 and
 * travel as longs.
 */
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class GetActiveBulletins : SelnoRelRequest {
		public long DebugTimeOffset;
		public long LocalTimeOffset;
        public GetActiveBulletins() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.GetActiveBulletins";
			json[ "DebugTimeOffset" ] = DebugTimeOffset;
			json[ "LocalTimeOffset" ] = LocalTimeOffset;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// Both offsets must arrive as boxed longs; a missing key leaves 0 and logs a warning.
			DebugTimeOffset = json.GetValueOrDefault<long>( "DebugTimeOffset" );
			LocalTimeOffset = json.GetValueOrDefault<long>( "LocalTimeOffset" );
			base.Deserialise( json );
		}
    }
}
