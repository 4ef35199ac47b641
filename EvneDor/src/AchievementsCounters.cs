/// <summary>
/// This saves keystrokes when assigning local counter strings
/// that will be used later on for achievements.
/// </summary>
public static class AchievementsCounters
{
	/// <summary>
	/// Each value is a key string, so no two fields should share one, or their counters would
	/// merge. These are static fields, not constants, so any code can reassign them at run time.
	/// </summary>
	public static string Jump = "jumpCount";
	public static string JumpDynamite = "jumpDynamiteCount";
	public static string AvoidDynamite = "avoidDynamiteCount";
	public static string JumpChasm = "jumpChasmCount";
	public static string AvoidStalagmite = "avoidStalagmiteCount";
	public static string AvoidDonKroko = "avoidDonKrokoCount";
	public static string AvoidRock = "avoidRockCount";
	public static string AvoidWagon = "avoidWagonCount";
	public static string AvoidSpider = "avoidSpiderCount";
	public static string AvoidAfskylia = "avoidAfskyliaCount";
	public static string Score1 = "score1Trophy";
	public static string Score2 = "score2Trophy";
	public static string Score3 = "score3Trophy";
	public static string BeatFriend = "beatenFriend";
	public static string BeatAllFriends = "beatenAllFriends";
}
