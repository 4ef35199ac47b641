using System.Collections.Generic;

namespace EvneDor.UserAccount.Common {
    public class BasicSocialUserInformation : SelnoRelObject {
        public BasicSocialUserInformation() {
        }
        /// <summary>
        /// The base writes first, so this $classname overwrites any it set; it must equal this
        /// class's full name.
        /// </summary>
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.UserAccount.Common.BasicSocialUserInformation";
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			base.Deserialise( json );
		}
    }
}
