/*
 * Describes a sign-out request with no fields of its own; it serialises to base data plus its
 * class name.
 */
namespace EvneDor.Session.Simple
{
	[System.Serializable]public class SimpleSignOut : SelnoRelRequest
	{
		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Session.Simple.SimpleSignOut";

		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{

			base.Deserialise (json);
		}
	}
}
