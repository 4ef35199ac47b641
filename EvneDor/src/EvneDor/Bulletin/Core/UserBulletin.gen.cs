/*
 * A bulletin addressed from one user to another, with a receipt flag and a sent time, layered on
 * the base bulletin keys.
 */
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class UserBulletin : Bulletin {
		public string TargetUserIdentifier;
		public string SourceUserIdentifier;
		public bool RequestedReceipt;
		public long SentTimestamp;
        public UserBulletin() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.UserBulletin";
			json[ "TargetUserIdentifier" ] = TargetUserIdentifier;
			json[ "SourceUserIdentifier" ] = SourceUserIdentifier;
			json[ "RequestedReceipt" ] = RequestedReceipt;
			json[ "SentTimestamp" ] = SentTimestamp;
			json[ "UniqueIdentifier" ] = UniqueIdentifier;
			json[ "Identifier" ] = Identifier;
			json[ "Priority" ] = Priority;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			TargetUserIdentifier = json.GetValueOrDefault<string>( "TargetUserIdentifier" );
			SourceUserIdentifier = json.GetValueOrDefault<string>( "SourceUserIdentifier" );
			// This is unboxed straight to bool, so the stored value must be a boxed bool; a
			// missing key gives false with a warning.
			RequestedReceipt = json.GetValueOrDefault<bool>( "RequestedReceipt" );
			SentTimestamp = json.GetValueOrDefault<long>( "SentTimestamp" );
			// These keys repeat what Bulletin.Deserialise reads after this method calls base; both
			// read the same dictionary, so the values agree.
			UniqueIdentifier = json.GetValueOrDefault<long>( "UniqueIdentifier" );
			Identifier = json.GetValueOrDefault<string>( "Identifier" );
			Priority = (int)json.GetValueOrDefault<long>( "Priority" );
			base.Deserialise( json );
		}
    }
}
