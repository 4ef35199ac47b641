/*
 * Request listing bulletins to mark as read, by both the obsolete numeric identifiers and the
 * string identifiers.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class MarkBulletinsAsRead : SelnoRelRequest {
		[Obsolete]
		public long[] UniqueIdentifiers;
		public string[] Identifiers;
        public MarkBulletinsAsRead() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.MarkBulletinsAsRead";
			json[ "UniqueIdentifiers" ] = UniqueIdentifiers;
			json[ "Identifiers" ] = Identifiers;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// Each list is read as objects and handed to ConvertArray for its element type; a
			// missing key passes null on.
			UniqueIdentifiers = EvneDorTools.ConvertArray<long>(json.GetValueOrDefault<List<Object>>( "UniqueIdentifiers" ).SafelyToArray());
			Identifiers = EvneDorTools.ConvertArray<string>(json.GetValueOrDefault<List<Object>>( "Identifiers" ).SafelyToArray());
			base.Deserialise( json );
		}
    }
}
