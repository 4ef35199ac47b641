/*
 * Holds the reply to a ranked leaderboard request: an array of ranks, each carrying its own
 * entries, converted to and from a dictionary.
 */
namespace EvneDor.Leaderboards.Ranked
{
	[System.Serializable]public class GetRankedLeaderboardResponse : SelnoRelResponse
	{
		public LeaderboardRank[] Ranks;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Leaderboards.Ranked.GetRankedLeaderboardResponse";

			json["Ranks"] = Ranks;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Fetches the list of objects under Ranks, copies it to an object array, then converts
			// each element to LeaderboardRank.
			Ranks = EvneDorTools.ConvertArray<LeaderboardRank>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "Ranks")));

			base.Deserialise (json);
		}
	}
}
