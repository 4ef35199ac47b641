/*
 * Request naming a debug document for bulletins; its one string field is sent and read under the
 * key DebugDocumentName, and it is null when the key is absent.
 */
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class GetDebugBulletins : SelnoRelRequest {
		public string DebugDocumentName;
        public GetDebugBulletins() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.GetDebugBulletins";
			json[ "DebugDocumentName" ] = DebugDocumentName;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			DebugDocumentName = json.GetValueOrDefault<string>( "DebugDocumentName" );
			base.Deserialise( json );
		}
    }
}
