/*
 * Describes a sign-in request by identifier with a first-use flag, converted to and from a
 * dictionary.
 */
namespace EvneDor.Session.Simple
{
	[System.Serializable]public class SimpleSignIn : SelnoRelRequest
	{
		public string Identifier;
		public bool IsFirstUseOfIdentifier;

		/// <summary>
		/// Sets the first-use flag to false, so a true value must be assigned after construction;
		/// this constructor also removes the implicit parameterless one.
		/// </summary>
		public SimpleSignIn(string Identifier)
		{
			this.Identifier = Identifier;
			this.IsFirstUseOfIdentifier = false;
		}

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Session.Simple.SimpleSignIn";

			json["Identifier"] = Identifier;
			json["IsFirstUseOfIdentifier"] = IsFirstUseOfIdentifier;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			Identifier = SafeDeserialisation.GetValueOrDefault<string>(json, "Identifier");
			IsFirstUseOfIdentifier = SafeDeserialisation.GetValueOrDefault<bool>(json, "IsFirstUseOfIdentifier");

			base.Deserialise (json);
		}
	}
}
