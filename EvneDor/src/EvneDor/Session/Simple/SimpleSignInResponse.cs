/*
 * Holds a sign-in reply that extends SelnoRelSession with a new identifier, and also writes and
 * reads the inherited SessionId and SessionHandler.
 */
namespace EvneDor.Session.Simple
{
	[System.Serializable]public class SimpleSignInResponse : SelnoRelSession
	{
		public string NewIdentifier;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Session.Simple.SimpleSignInResponse";

			json["NewIdentifier"] = NewIdentifier;
			json["SessionId"] = SessionId;
			json["SessionHandler"] = SessionHandler;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			NewIdentifier = SafeDeserialisation.GetValueOrDefault<string>(json, "NewIdentifier");
			// The inherited session fields are read here, before base.Deserialise runs, alongside
			// the class's own field.
			SessionId = SafeDeserialisation.GetValueOrDefault<string>(json, "SessionId");
			SessionHandler = SafeDeserialisation.GetValueOrDefault<string>(json, "SessionHandler");

			base.Deserialise (json);
		}
	}
}
