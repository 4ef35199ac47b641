/*
 * Response listing friends as BasicSocialUserInformation entries, converted from the received list
 * by ConvertArray.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Facebook.Friends {
    public class GetFacebookFriendsResponse : SelnoRelResponse {
		public EvneDor.UserAccount.Common.BasicSocialUserInformation[] Friends;
        public GetFacebookFriendsResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Facebook.Friends.GetFacebookFriendsResponse";
			json[ "Friends" ] = this.Friends;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// A missing Friends key gives null from GetValueOrDefault, which SafelyToArray passes
			// on to ConvertArray unchanged.
			this.Friends = EvneDorTools.ConvertArray<EvneDor.UserAccount.Common.BasicSocialUserInformation>(json.GetValueOrDefault<List<Object>>( "Friends" ).SafelyToArray());
			base.Deserialise( json );
		}
    }
}
