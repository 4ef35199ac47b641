/*
 * Carries a friend-scoped leaderboard request through dictionary serialisation; it adds no fields
 * to GetLeaderboard, only its own class name.
 */
namespace EvneDor.Leaderboards.Friend
{
	[System.Serializable]public class GetFriendLeaderboard : EvneDor.Leaderboards.Standard.GetLeaderboard
	{
		protected override void SerialiseMembers(System.Collections.Generic.Dictionary<string, object> json)
		{
			base.SerialiseMembers (json);
			// Set after the base call, so this name replaces the one GetLeaderboard wrote and the
			// receiver sees the most-derived type.
			json["$classname"] = "EvneDor.Leaderboards.Friend.GetFriendLeaderboard";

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
