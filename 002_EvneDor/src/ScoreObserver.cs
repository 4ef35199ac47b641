using UnityEngine;

/// <summary>
/// Static per-run totals that stay until ResetScore is called.
/// </summary>
public class ScoreObserver : Observer
{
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
		ScoreThisRun += Mathf.FloorToInt(remaining*100);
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
		switch(e.action)
		{
		case(GameEvent.GameAction.CollideItem):
			switch(e.relevantObstacle)
			{
			case(Obstacle.ObstacleType.Gold):
				ScoreThisRun += 500;
				CountGold++;
				break;
			case(Obstacle.ObstacleType.HangGold):
				ScoreThisRun += 1000;
				CountHighGold++;
				break;
			case(Obstacle.ObstacleType.Ruby):
				ScoreThisRun += 1250;
				CountRuby++;
				break;
			case(Obstacle.ObstacleType.Diamond):
				ScoreThisRun += 2500;
				CountDiamond++;
				break;
			case(Obstacle.ObstacleType.FairyDiamond):
				ScoreThisRun += 3500;
				CountFairyDiamond++;
				break;
			default:
				break;
			}
			break;
		case(GameEvent.GameAction.PassSegment):
			ScoreThisRun += 50;
			// PassSegment adds one to Distance, but a MoveDistance event overwrites it with the
			// absolute count.
			Distance++;
				break;
		case(GameEvent.GameAction.SaveFamily):
			ScoreThisRun += 5000;
			break;
		case(GameEvent.GameAction.MoveDistance):
			Distance = e.count;
			break;
		}
	}
}
