/*
 * Turns game events into challenge progress by forwarding them to GameCore.UpdateChallenges,
 * passing the event's count and overwrite flag through unchanged.
 */
using UnityEngine;

public class ChallengeObserver : Observer
{
	public override void onNotify (GameEvent e)
	{
		switch(e.action)
		{
		case(GameEvent.GameAction.Jump):
			// Jump and distance objectives are not tied to an obstacle, so None is passed; the
			// three item actions below forward the event's obstacle instead.
			GameCore.Instance.UpdateChallenges(Challenge.ChallengeObjectiveType.JUMP_LIMIT, Obstacle.ObstacleType.None, e.count, e.overwrite);
			break;
		case(GameEvent.GameAction.MoveDistance):
			GameCore.Instance.UpdateChallenges(Challenge.ChallengeObjectiveType.RUN_DISTANCE, Obstacle.ObstacleType.None, e.count, e.overwrite);
			break;
		case(GameEvent.GameAction.CollideItem):
			GameCore.Instance.UpdateChallenges(Challenge.ChallengeObjectiveType.PICKUP_ITEM, e.relevantObstacle, e.count, e.overwrite);
			break;
		case(GameEvent.GameAction.JumpItem):
			GameCore.Instance.UpdateChallenges(Challenge.ChallengeObjectiveType.JUMP_OBSTACLE, e.relevantObstacle, e.count, e.overwrite);
			break;
		case(GameEvent.GameAction.PassItem):
			GameCore.Instance.UpdateChallenges(Challenge.ChallengeObjectiveType.AVOID_OBSTACLE, e.relevantObstacle, e.count, e.overwrite);
			break;
		// Every other action, such as PassSegment or the metrics-only ones, leaves challenges
		// untouched.
		default:
			break;
	   }
	}
}
