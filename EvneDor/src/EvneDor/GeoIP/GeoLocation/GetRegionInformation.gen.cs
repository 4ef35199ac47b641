/*
 * Asks for region information for a language code and receives country and continent ISO codes and
 * localised names, each sent as a plain string.
 */
using System.Collections.Generic;

namespace EvneDor.GeoIP.GeoLocation {
    public class GetRegionInformation : SelnoRelRequest {
        /// <summary>
        /// The code is sent exactly as assigned, with no format check in this class.
        /// </summary>
        public string LanguageCode;
        public GetRegionInformation() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.GeoIP.GeoLocation.GetRegionInformation";
			json[ "LanguageCode" ] = LanguageCode;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			LanguageCode = json.GetValueOrDefault<string>( "LanguageCode" );
			base.Deserialise( json );
		}
    }
    /// <summary>
    /// Each of the four strings is written and read under a key matching its field name; an absent
    /// key leaves that field null with a warning.
    /// </summary>
    public class GetRegionInformationResponse : SelnoRelResponse {
		public string CountryIsoCode;
		public string CountryLocalisedName;
		public string ContinentIsoCode;
		public string ContinentLocalisedName;
        public GetRegionInformationResponse() {
        }
        protected override void SerialiseMembers( Dictionary<string, object> json ) {
			base.SerialiseMembers( json );
			json[ "$classname" ] = "EvneDor.GeoIP.GeoLocation.GetRegionInformationResponse";
			json[ "CountryIsoCode" ] = CountryIsoCode;
			json[ "CountryLocalisedName" ] = CountryLocalisedName;
			json[ "ContinentIsoCode" ] = ContinentIsoCode;
			json[ "ContinentLocalisedName" ] = ContinentLocalisedName;
		}
		public override void Deserialise( Dictionary<string, object> json ) {
			// Fields are read before base.Deserialise runs, the same order used by every
			// Deserialise method in these messages.
			CountryIsoCode = json.GetValueOrDefault<string>( "CountryIsoCode" );
			CountryLocalisedName = json.GetValueOrDefault<string>( "CountryLocalisedName" );
			ContinentIsoCode = json.GetValueOrDefault<string>( "ContinentIsoCode" );
			ContinentLocalisedName = json.GetValueOrDefault<string>( "ContinentLocalisedName" );
			base.Deserialise( json );
		}
    }
}
