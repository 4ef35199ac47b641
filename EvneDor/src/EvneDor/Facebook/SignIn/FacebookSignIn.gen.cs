/*
 * Request, response and error messages for connecting and disconnecting a Facebook account, each
 * written to and read from a JSON-style dictionary. A connect request carries a user id and an
 * optional access token; its response returns a token, a display name and an existing identifier.
 */
using System.Collections.Generic;

namespace EvneDor.Facebook.SignIn {
    public class ConnectFacebook : SelnoRelRequest {
		public string UserId;
		public string AccessToken;
		/// <summary>
		/// Leaves AccessToken null, which is still sent under its key.
		/// </summary>
		public ConnectFacebook(string userId) {
			UserId = userId;
			AccessToken = null;
		}
        public ConnectFacebook(string userId, string accessToken) {
			UserId = userId;
			AccessToken = accessToken;
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.SignIn.ConnectFacebook";
			json[ "UserId" ] = UserId;
			json[ "AccessToken" ] = AccessToken;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			UserId = json.GetValueOrDefault<string>( "UserId" );
			AccessToken = json.GetValueOrDefault<string>( "AccessToken" );
			base.Deserialise( json );
		}
		
    }
    /// <summary>
    /// Each field is null when its key is missing from the received dictionary, with a warning
    /// logged for each.
    /// </summary>
    public class ConnectFacebookResponse : SelnoRelResponse {
		public string NewAccessToken;
		public string DisplayName;
		public string ExistingIdentifier;
        public ConnectFacebookResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.SignIn.ConnectFacebookResponse";
			json[ "NewAccessToken" ] = NewAccessToken;
			json[ "DisplayName" ] = DisplayName;
			json[ "ExistingIdentifier" ] = ExistingIdentifier;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			NewAccessToken = json.GetValueOrDefault<string>( "NewAccessToken" );
			DisplayName = json.GetValueOrDefault<string>( "DisplayName" );
			ExistingIdentifier = json.GetValueOrDefault<string>( "ExistingIdentifier" );
			base.Deserialise( json );
		}
    }
    /// <summary>
    /// Has no fields of its own; it writes and reads the inherited message under the key message.
    /// </summary>
    public class FacebookRequiresLogin : SelnoRelError {
        public FacebookRequiresLogin() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.SignIn.FacebookRequiresLogin";
			json[ "message" ] = message;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			message = json.GetValueOrDefault<string>( "message" );
			base.Deserialise( json );
		}
    }
    /// <summary>
    /// Only the parameterless constructor exists, so UserId stays null until it is assigned.
    /// </summary>
    public class DisconnectFacebook : SelnoRelRequest {
        public string UserId;
        public DisconnectFacebook() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.SignIn.DisconnectFacebook";
			json[ "UserId" ] = UserId;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			UserId = json.GetValueOrDefault<string>( "UserId" );
			base.Deserialise( json );
		}
    }
}
