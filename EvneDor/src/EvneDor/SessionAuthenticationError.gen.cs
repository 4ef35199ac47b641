/*
 * Two small messages: an error type that carries only its inherited message, and an empty response
 * type whose payload holds just the base keys and its class name.
 */
using System.Collections.Generic;

namespace EvneDor {
    public class SessionAuthenticationError : SelnoRelError {
        public SessionAuthenticationError() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.SessionAuthenticationError";
			json[ "message" ] = message;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			message = json.GetValueOrDefault<string>( "message" );
			base.Deserialise( json );
		}
    }
    public class VoidResponse : SelnoRelResponse {
        public VoidResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.VoidResponse";
		}
		/// <summary>
		/// It has no fields of its own, so reading only defers to the base class.
		/// </summary>
		public override void Deserialise( Dictionary<string, object> json ) {
			base.Deserialise( json );
		}
    }
}
