/*
 * Request for a user's Facebook friends, carrying the user id given to the constructor and sent
 * under the key UserId.
 */
using System.Collections.Generic;

namespace EvneDor.Facebook.Friends {
    public class GetFacebookFriends : SelnoRelRequest {
		public string UserId;
        public GetFacebookFriends(string userId) {
			UserId = userId;
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.Friends.GetFacebookFriends";
			json[ "UserId" ] = UserId;
		}
		/// <summary>
		/// Deserialise overwrites the constructor value, leaving null if the key is absent.
		/// </summary>
		public override void Deserialise( Dictionary<string, object> json ) {
			UserId = json.GetValueOrDefault<string>( "UserId" );
			base.Deserialise( json );
		}
    }
}
