/*
 * A bulletin with start and end timestamps, serialised on top of the base bulletin keys.
 */
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class GlobalBulletin : Bulletin {
		public long StartTimestamp;
		public long EndTimestamp;
        public GlobalBulletin() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.GlobalBulletin";
			json[ "StartTimestamp" ] = StartTimestamp;
			json[ "EndTimestamp" ] = EndTimestamp;
			// Bulletin.SerialiseMembers has already written these three keys, and they are set
			// again with the same values; this method's $classname overwrites the base one because
			// base runs first.
			json[ "UniqueIdentifier" ] = UniqueIdentifier;
			json[ "Identifier" ] = Identifier;
			json[ "Priority" ] = Priority;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			StartTimestamp = json.GetValueOrDefault<long>( "StartTimestamp" );
			EndTimestamp = json.GetValueOrDefault<long>( "EndTimestamp" );
			UniqueIdentifier = json.GetValueOrDefault<long>( "UniqueIdentifier" );
			Identifier = json.GetValueOrDefault<string>( "Identifier" );
			Priority = (int)json.GetValueOrDefault<long>( "Priority" );
			base.Deserialise( json );
		}
    }
}
