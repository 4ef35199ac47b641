/*
 * Base bulletin with an identifier, a priority and an obsolete numeric identifier; the subclasses
 * here call these methods through base, so their payloads carry all three keys.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class Bulletin : SelnoRelObject {
		[Obsolete( "Use Identifier instead." )]
		public long UniqueIdentifier;
		public string Identifier;
		public int Priority;
        public Bulletin() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.Bulletin";
			json[ "UniqueIdentifier" ] = UniqueIdentifier;
			json[ "Identifier" ] = Identifier;
			json[ "Priority" ] = Priority;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// The obsolete field is still read and written, so both identifier keys stay in the
			// payload.
			UniqueIdentifier = json.GetValueOrDefault<long>( "UniqueIdentifier" );
			Identifier = json.GetValueOrDefault<string>( "Identifier" );
			Priority = (int)json.GetValueOrDefault<long>( "Priority" );
			base.Deserialise( json );
		}
    }
}
