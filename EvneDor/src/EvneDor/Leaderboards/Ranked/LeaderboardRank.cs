/*
 * Describes one rank tier of a ranked leaderboard: the entries placed in it, its index and a
 * boundary value, written to and read from a dictionary under the same key names.
 */
namespace EvneDor.Leaderboards.Ranked
{
	[System.Serializable]public class LeaderboardRank : SelnoRelObject
	{
		public EvneDor.Leaderboards.Standard.LeaderboardEntry[] Entries;
		public int RankIndex;
		public int RankBoundary;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Leaderboards.Ranked.LeaderboardRank";

			json["Entries"] = Entries;
			json["RankIndex"] = RankIndex;
			json["RankBoundary"] = RankBoundary;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Entries are built as Standard LeaderboardEntry objects, so a tier uses the same
			// entry shape as a plain leaderboard response.
			Entries = EvneDorTools.ConvertArray<EvneDor.Leaderboards.Standard.LeaderboardEntry>(SafeDeserialisation.SafelyToArray<object>(SafeDeserialisation.GetValueOrDefault<System.Collections.Generic.List<object>>(json, "Entries")));
			RankIndex = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "RankIndex");
			RankBoundary = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "RankBoundary");

			base.Deserialise (json);
		}
	}
}
