/*
 * Represents one leaderboard row: a user's social information, a score and an IsMe flag,
 * serialised to and from a dictionary.
 */
namespace EvneDor.Leaderboards.Standard
{
	[System.Serializable]public class LeaderboardEntry : SelnoRelObject
	{
		public EvneDor.UserAccount.Common.BasicSocialUserInformation User;
		public int Score;
		public bool IsMe;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Leaderboards.Standard.LeaderboardEntry";

			json["User"] = User;
			json["Score"] = Score;
			json["IsMe"] = IsMe;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// The nested User dictionary is converted to an object and cast; the explicit cast
			// throws if the result is some other type, while null passes through.
			User = (EvneDor.UserAccount.Common.BasicSocialUserInformation)EvneDorTools.ConvertObject(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.Dictionary<string, object>>(json, "User"));
			Score = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "Score");
			IsMe = SafeDeserialisation.GetValueOrDefault<bool>(json, "IsMe");

			base.Deserialise (json);
		}
	}
}
