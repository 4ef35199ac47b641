/*
 * onNotify turns game events into a run score and per-item counts in static fields that every
 * instance shares, and IncreaseScoreWithRemainingTime adds a time bonus on top.
 */
using UnityEngine;

/// <summary>
/// Static per-run totals that stay until ResetScore is called.
/// </summary>
public class ScoreObserver : Observer
{
	/// <summary>
	/// Each count rises by one per collision with its item type and returns to 0 only in
	/// ResetScore.
	/// </summary>
	public static int CountGold = 0;
	public static int CountHighGold = 0;
	public static int CountRuby = 0;
	public static int CountDiamond = 0;
	public static int CountFairyDiamond = 0;
	public static int Distance = 0;

	public static int ScoreThisRun = 0;

	public static void IncreaseScoreWithRemainingTime(float remaining)
	{
		// Every second remaining is worth 100 points, so 2.345 s gives 234.
		ScoreThisRun += Mathf.FloorToInt(remaining*Constants.TIME_BONUS);
	}

	public static void ResetScore()
	{
		ScoreThisRun = 0;
		CountGold = 0;
		CountHighGold = 0;
		CountRuby = 0;
		CountDiamond = 0;
		CountFairyDiamond = 0;
		Distance = 0;
	}

	public override void onNotify (GameEvent e)
	{
		// Event kinds with no case here, such as Jump or GetScore, leave every field unchanged.
		switch(e.action)
		{
		case(GameEvent.GameAction.CollideItem):
			// A collision with any obstacle type not listed below adds nothing to the score or the
			// counts.
			switch(e.relevantObstacle)
			{
			case(Obstacle.ObstacleType.Gold):
				ScoreThisRun += Constants.GOLD_SCORE;
				CountGold++;
				break;
			case(Obstacle.ObstacleType.HangGold):
				ScoreThisRun += Constants.HANGGOLD_SCORE;
				CountHighGold++;
				break;
			case(Obstacle.ObstacleType.Ruby):
				ScoreThisRun += Constants.RUBY_SCORE;
				CountRuby++;
				break;
			case(Obstacle.ObstacleType.Diamond):
				ScoreThisRun += Constants.DIAMOND_SCORE;
				CountDiamond++;
				break;
			case(Obstacle.ObstacleType.FairyDiamond):
				ScoreThisRun += Constants.F_DIAMOND_SCORE;
				CountFairyDiamond++;
				break;
			default:
				break;
			}
			break;
		case(GameEvent.GameAction.PassSegment):
			ScoreThisRun += Constants.SEGMENT_SCORE;
			// PassSegment adds one to Distance, but a MoveDistance event overwrites it with the
			// absolute count.
			Distance++;
				break;
		case(GameEvent.GameAction.SaveFamily):
			ScoreThisRun += Constants.HERO_BONUS;
			break;
		case(GameEvent.GameAction.MoveDistance):
			Distance = e.count;
			break;
		}
	}
}
