/*
 * Holds the reply to a leaderboard request: the entries returned and a personal position estimate,
 * moved to and from a dictionary.
 */
namespace EvneDor.Leaderboards.Standard
{
	[System.Serializable]public class GetLeaderboardResponse : SelnoRelResponse
	{
		public LeaderboardEntry[] Entries;
		public int PersonalPositionEstimate;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Leaderboards.Standard.GetLeaderboardResponse";

			json["Entries"] = Entries;
			json["PersonalPositionEstimate"] = PersonalPositionEstimate;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Reads the Entries list, copies it to an object array and converts each item to
			// LeaderboardEntry, which in turn converts its nested User.
			Entries = EvneDorTools.ConvertArray<LeaderboardEntry>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "Entries")));
			PersonalPositionEstimate = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "PersonalPositionEstimate");

			base.Deserialise (json);
		}
	}
}
