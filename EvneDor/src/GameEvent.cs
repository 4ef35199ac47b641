/// <summary>
/// Carries one gameplay occurrence to observers: what happened, which obstacle it concerns, a
/// count, and an overwrite flag that ChallengeObserver passes on.
/// </summary>
public class GameEvent
{
	public enum GameAction {Jump, MoveDistance, PassItem, CollideItem, JumpItem, PassSegment, SaveFamily, GetScore, GetDistance, 
	/* for metrics */ 	DarkDeath, DarknessEnd, IceStart, IceDeath, IceEnd};
	public int count;

	public GameAction action;
	public Obstacle.ObstacleType relevantObstacle;
	public bool overwrite;

	public GameEvent () {}

	/// <summary>
	/// count defaults to 1 and overwrite to false, so a plain call reports a single occurrence.
	/// </summary>
	public GameEvent (GameAction eventAction, Obstacle.ObstacleType eventObstacle, int eventCount = 1, bool overwriteCount = false)
	{
		action = eventAction;
		relevantObstacle = eventObstacle;
		count = eventCount;
		overwrite = overwriteCount;
	}
}
