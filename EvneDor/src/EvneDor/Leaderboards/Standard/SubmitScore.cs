/*
 * Describes a request that submits a score to the leaderboard named by LeaderboardKey, together
 * with a sort direction, and converts it to and from a dictionary.
 */
namespace EvneDor.Leaderboards.Standard
{
	[System.Serializable]public class SubmitScore : SelnoRelRequest
	{
		public int Score;
		public string LeaderboardKey;
		public bool Ascending;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			json["$classname"] = "EvneDor.Leaderboards.Standard.SubmitScore";

			json["Score"] = Score;
			json["LeaderboardKey"] = LeaderboardKey;
			json["Ascending"] = Ascending;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			// Score travels as a long and is narrowed to int here, matching the int field written
			// by SerialiseMembers.
			Score = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "Score");
			LeaderboardKey = SafeDeserialisation.GetValueOrDefault<string>(json, "LeaderboardKey");
			Ascending = SafeDeserialisation.GetValueOrDefault<bool>(json, "Ascending");

			base.Deserialise (json);
		}
	}
}
