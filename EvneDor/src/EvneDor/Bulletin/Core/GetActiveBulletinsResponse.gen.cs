/*
 * Response holding the active bulletins as an array converted from the received list.
 */
using System;
using System.Collections.Generic;

namespace EvneDor.Bulletin.Core {
    public class GetActiveBulletinsResponse : SelnoRelResponse {
		public Bulletin[] Bulletins;
        public GetActiveBulletinsResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.Bulletin.Core.GetActiveBulletinsResponse";
			json[ "Bulletins" ] = Bulletins;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// A missing Bulletins key yields null from GetValueOrDefault and from SafelyToArray,
			// and that null is what ConvertArray receives.
			Bulletins = EvneDorTools.ConvertArray<Bulletin>(json.GetValueOrDefault<List<Object>>( "Bulletins" ).SafelyToArray());
			base.Deserialise( json );
		}
    }
}
