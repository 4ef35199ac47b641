/*
 * A user bulletin that also records a received time and embeds another bulletin as
 * OriginalBulletin. Serialising runs up the chain ReceiptBulletin, UserBulletin, Bulletin, each
 * writing overlapping keys; the most derived $classname wins because each level writes it after
 * calling base.
 */
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class ReceiptBulletin : UserBulletin {
		public long ReceivedTimestamp;
        public Bulletin OriginalBulletin;
        public ReceiptBulletin() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.ReceiptBulletin";
			json[ "ReceivedTimestamp" ] = ReceivedTimestamp;
			json[ "OriginalBulletin" ] = OriginalBulletin;
			json[ "TargetUserIdentifier" ] = TargetUserIdentifier;
			json[ "SourceUserIdentifier" ] = SourceUserIdentifier;
			json[ "RequestedReceipt" ] = RequestedReceipt;
			json[ "SentTimestamp" ] = SentTimestamp;
			json[ "UniqueIdentifier" ] = UniqueIdentifier;
			json[ "Identifier" ] = Identifier;
			json[ "Priority" ] = Priority;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			ReceivedTimestamp = json.GetValueOrDefault<long>( "ReceivedTimestamp" );
			// The nested bulletin arrives as a dictionary and goes through ConvertObject; the cast
			// throws if the result is not a Bulletin and yields null for a null result.
			OriginalBulletin = (Bulletin)EvneDorTools.ConvertObject(json.GetValueOrDefault<Dictionary<string, object>>( "OriginalBulletin" ));
			TargetUserIdentifier = json.GetValueOrDefault<string>( "TargetUserIdentifier" );
			SourceUserIdentifier = json.GetValueOrDefault<string>( "SourceUserIdentifier" );
			RequestedReceipt = json.GetValueOrDefault<bool>( "RequestedReceipt" );
			SentTimestamp = json.GetValueOrDefault<long>( "SentTimestamp" );
			UniqueIdentifier = json.GetValueOrDefault<long>( "UniqueIdentifier" );
			Identifier = json.GetValueOrDefault<string>( "Identifier" );
			Priority = (int)json.GetValueOrDefault<long>( "Priority" );
			base.Deserialise( json );
		}
    }
}
