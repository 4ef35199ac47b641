/*
 * Holds one challenge goal: its counter is compared with objectiveCount, and failOnPass turns
 * exceeding that count into failure.
 */
using UnityEngine;

public class ChallengeObjective
{	
	public Challenge.ChallengeObjectiveType objectiveType;
	public Obstacle.ObstacleType relevantObstacle;
	public bool failOnPass;
	public bool objectiveComplete;
	public int objectiveCounter;
	public int objectiveCount = -1;
	public string description = "needs localization";
}
