/*
 * Defines a level built from a fixed list of challenge modules, and tracks progress on its
 * objectives. The level first hands out empty padding segments, then the modules' segments.
 * Gameplay code feeds counts into UpdateChallenge, which re-evaluates every objective and returns
 * Continue, Complete or Fail.
 */
using UnityEngine;
using System.Collections.Generic;

public class Challenge : CompositeLevel
{
	public enum ChallengeResult {Continue, Complete, Fail};
	public enum ChallengeObjectiveType { RUN_DISTANCE, JUMP_LIMIT, PICKUP_ITEM, JUMP_OBSTACLE, AVOID_OBSTACLE };
	
	public string name;
	public string description;
	public float timeToComplete;
	
	public int numObjectives; // MAX 3
	public int challengeNum;
	
	public List<LevelModule> challengeModules;
	
	private int _segmentsPassed;
	
	public List<ChallengeObjective> objectives;
	
	/// <summary>
	/// Number of empty segments served before any challenge segment.
	/// </summary>
	public int padding = 4;
	
	public override LevelModule GetNextModule(int index, GameSession.Difficulty difficulty)
	{
		return challengeModules[index];
	}
	
	/// <summary>
	/// The first padding calls return the first empty-module segment reset to three EMPTY tracks.
	/// After that, segments are taken from the end of the module: with five segments, segmentIndex
	/// 0 returns segments[4].
	/// </summary>
	public override Segment GetNextSegment(int chunkIndex, int segmentIndex, GameSession.Difficulty difficulty)
	{
		if (_padded < padding)
		{
			_padded++;
			Segment _seg = emptyModules[0].segments[0];
			_seg.Darkness = false;
			_seg.tracks = new Track[3]{ new Track(), new Track(), new Track() };
			_seg.tracks[0].Type = "EMPTY";
			_seg.tracks[1].Type = "EMPTY";
			_seg.tracks[2].Type = "EMPTY";
			_seg.inUse = false;
			_seg.index = 0;
			_seg.padding = true;
			
			return _seg;
		}
		
		_segmentsPassed++;
		return challengeModules[chunkIndex].segments[challengeModules[chunkIndex].segments.Length - (segmentIndex + 1)];
	}
	
	public override int GetModuleLength(GameSession.Difficulty difficulty)
	{
		return challengeModules.Count;
	}
	
	public override int GetSegmentLength(GameSession.Difficulty difficulty, int chunkIndex)
	{
		return challengeModules[chunkIndex].segments.Length;
	}
	
	public void ResetChallenge()
	{
		for(int i = 0; i < objectives.Count; ++i)
		{
			objectives[i].objectiveCounter = 0;
			objectives[i].objectiveComplete = false;
		}
	}
	
	/// <summary>
	/// Only objectives matching both type and obstacle change, and overwrite sets the counter
	/// instead of adding to it. Completion is checked after every call.
	/// </summary>
	public ChallengeResult UpdateChallenge(ChallengeObjectiveType objective, Obstacle.ObstacleType obstacle, int count, bool overwrite = false)
	{
		for(int i = 0; i < objectives.Count; ++i)
		{
			if(objectives[i].objectiveType == objective && objectives[i].relevantObstacle == obstacle)
			{
				if (overwrite)
				{
					objectives[i].objectiveCounter = count;
				}
				else
				{
					objectives[i].objectiveCounter+= count;
				}
			}
		}
		
		return _CheckCompletion();
	}

	private ChallengeResult _CheckCompletion()
	{
		bool _incomplete = false;
		
		for(int i = 0; i < objectives.Count; ++i)
		{
			if (objectives[i].objectiveCounter >= objectives[i].objectiveCount)
			{
				// failOnPass objectives act as limits: with objectiveCount 3, a counter of 4 fails
				// at once, and they are never marked complete. Other objectives queue their
				// description as a notification only the first time they are met.
				if (objectives[i].objectiveCounter > objectives[i].objectiveCount && objectives[i].failOnPass)
				{
					return ChallengeResult.Fail;
				}
				
				if (!objectives[i].failOnPass)
				{
					if (!objectives[i].objectiveComplete)
					{
						SingletonMonoBehaviour<BelroVel.MenuController>.Instance.QueueNotification(objectives[i].description);						
					}
					
					objectives[i].objectiveComplete = true;
				}
			}
			else
			{
				_incomplete = true;
			}
		}
		
		return _incomplete ? ChallengeResult.Continue : ChallengeResult.Complete;
	}

}
