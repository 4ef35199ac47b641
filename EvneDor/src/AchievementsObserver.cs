/*
 * Turns gameplay events into achievement progress and score records. onNotify switches on the
 * event action: jumps, and obstacles jumped or passed, each advance one named challenge by 1.
 * Score and distance events update a stored best for the current mode and post to that mode's
 * leaderboard, and score events also check the global score tiers. The current level type is read
 * from GameCore, best values live in User settings, and all progress goes to the
 * FAchievementManager singleton.
 */
using UnityEngine;

public class AchievementsObserver : Observer
{
	public AchievementsObserver()
	{
		
	}
	
	public override void onNotify(GameEvent e)
	{
		// Actions not listed here, and obstacle types not listed in the inner switches, fall
		// through with no effect.
		switch(e.action)
		{
			case GameEvent.GameAction.Jump:
				SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Mega Jumper", 1);
				break;
			case GameEvent.GameAction.JumpItem:
				switch(e.relevantObstacle)
				{
					case Obstacle.ObstacleType.Dynamite:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Dynamite Jumper", 1);
						break;
					case Obstacle.ObstacleType.Chasm:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Heavy Hang Time", 1);
						break;
				}
				break;
			case GameEvent.GameAction.PassItem:
				switch(e.relevantObstacle)
				{
					case Obstacle.ObstacleType.Dynamite:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Dynamite Dodger", 1);
						break;
					case Obstacle.ObstacleType.Stalagmite:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Rock 'n' Roll", 1);
						break;
					case Obstacle.ObstacleType.Kroko:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Croc Dodger", 1);
						break;
					case Obstacle.ObstacleType.Rocks:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Rock Dodger", 1);
						break;
					case Obstacle.ObstacleType.Cart:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Wagon Master", 1);
						break;
					case Obstacle.ObstacleType.Spider:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Arachnophobia", 1);
						break;
					case Obstacle.ObstacleType.Scylla:
						SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Bewitched", 1);
						break;
				}
				break;
			case GameEvent.GameAction.GetScore:
				//Local Leaderboards Score
				if(SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY)
				{
					// Starts at 0, so a missing setting acts as no best yet. The stored best is
					// only raised, never lowered, while the leaderboard gets every reported value.
					// Example: with a stored 800 and an event count of 650, the setting stays at
					// 800 but 650 is still posted.
					int _easyScore = 0;
					if (SingletonMonoBehaviour<User>.Instance.HasSetting("Stat_EasyScore")) {
						SingletonMonoBehaviour<User>.Instance.GetSetting("Stat_EasyScore",out _easyScore);
					}
					if (e.count > _easyScore) {
						SingletonMonoBehaviour<User>.Instance.SetSetting("Stat_EasyScore", e.count);
					}
					SingletonMonoBehaviour<FAchievementManager>.Instance.UpdateLeaderboard("EasyScore", e.count);
				}
				// This is a separate if rather than an else, so level types other than the two
				// infinite ones skip both blocks and only reach the tier checks below.
				if(SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_HARD)
				{
					int _hardScore = 0;
					if (SingletonMonoBehaviour<User>.Instance.HasSetting("Stat_HardScore")) {
						SingletonMonoBehaviour<User>.Instance.GetSetting("Stat_HardScore",out _hardScore);
					}
					if (e.count > _hardScore) {
						SingletonMonoBehaviour<User>.Instance.SetSetting("Stat_HardScore", e.count);
					}
					SingletonMonoBehaviour<FAchievementManager>.Instance.UpdateLeaderboard("HardScore", e.count);
				}
				
				// Achievment system support
				int _globalScoreCheck = System.Math.Max( SingletonMonoBehaviour<User>.Instance.easyScore, SingletonMonoBehaviour<User>.Instance.hardScore); 
				// Tiers use the higher of the User's easy and hard scores, not this event's count,
				// and they are cumulative. A value of 120000 triggers both the Bronze and Silver
				// calls, and these calls repeat on every score event.
				if ((_globalScoreCheck) >= 50000){
					SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Bronze Troll");
				}
				if ((_globalScoreCheck) >= 100000){
					SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Silver Troll");
				}
				if ((_globalScoreCheck) >= 250000){
					SingletonMonoBehaviour<FAchievementManager>.Instance.CompleteChallenge("Golden Troll");
				}
				break;
			case GameEvent.GameAction.GetDistance:
				//Local Leaderboards Distance
				if(SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_EASY)
				{
					// Same best-and-post pattern as for score, under separate distance settings
					// and leaderboards, so a mode's best score and best distance are tracked
					// independently.
					int _easyDist = 0;
					if (SingletonMonoBehaviour<User>.Instance.HasSetting("Stat_EasyDist")) {
						SingletonMonoBehaviour<User>.Instance.GetSetting("Stat_EasyDist", out _easyDist);
					}
					if (e.count > _easyDist) {
						SingletonMonoBehaviour<User>.Instance.SetSetting("Stat_EasyDist", e.count);
					}
					SingletonMonoBehaviour<FAchievementManager>.Instance.UpdateLeaderboard("EasyDistance", e.count);
				}
				if(SingletonMonoBehaviour<GameCore>.Instance._currentLevelType == GameCore.LevelType.INFINITE_HARD)
				{
					int _hardDist = 0;
					if (SingletonMonoBehaviour<User>.Instance.HasSetting("Stat_HardDist")) {
						SingletonMonoBehaviour<User>.Instance.GetSetting("Stat_HardDist", out _hardDist);
					}
					if (e.count > _hardDist) {
						SingletonMonoBehaviour<User>.Instance.SetSetting("Stat_HardDist", e.count);
					}
					SingletonMonoBehaviour<FAchievementManager>.Instance.UpdateLeaderboard("HardDistance", e.count);
				}
				break;
		}
	}
}
