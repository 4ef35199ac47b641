/*
 * Describes a leaderboard request by key, with a user buffer number and a sort direction, and
 * converts it to and from a string-keyed dictionary; the friend and ranked requests derive from
 * it.
 */
namespace EvneDor.Leaderboards.Standard
{
	[System.Serializable]public class GetLeaderboard : SelnoRelRequest
	{
		public string LeaderboardKey;
		public int UserBuffer;
		public bool Ascending;

		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			// Subclasses call this method first and then overwrite $classname with their own name.
			json["$classname"] = "EvneDor.Leaderboards.Standard.GetLeaderboard";

			json["LeaderboardKey"] = LeaderboardKey;
			json["UserBuffer"] = UserBuffer;
			json["Ascending"] = Ascending;
		}

		public override void Deserialise(System.Collections.Generic.Dictionary<string, object> json)
		{
			LeaderboardKey = SafeDeserialisation.GetValueOrDefault<string>(json, "LeaderboardKey");
			UserBuffer = (int)SafeDeserialisation.GetValueOrDefault<long>(json, "UserBuffer");
			Ascending = SafeDeserialisation.GetValueOrDefault<bool>(json, "Ascending");

			base.Deserialise (json);
		}
	}
}
