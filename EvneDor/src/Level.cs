using UnityEngine;
using System;

[Serializable]
public class Level
{
	public enum Difficulty
	{
		EASY,
		MEDIUM,
		HARD
	}

	public Difficulty levelDifficulty;
	public Segment[] LevelSegments;

	/// <summary>
	/// One slice of a level: a background tile plus three lanes, each filled with one LaneType.
	/// </summary>
	public struct Segment
	{
		//The values are aligned to the Atlas prefix.
		//ex: SegmentType.CAVE = 0, Cave1Background = 0, Cave1Foreground = 0, Cave1Midground = 0
		public enum SegmentType //one entry per segment tile
		{
			CAVE,
			CAVE2,
			CAVE3,
			CAVE4,
			CAVE5,
			CAVE6
		}

		//When modifying this enum be sure to change the prefix names as well
		public enum LaneType //one entry per lane per segment
		{
			EMPTY,			//empty space-- nothing goes here
			GOLD_FLOOR,		//bottom floor
			GOLD2_FLOOR,	//bottom floor
			DYNAMITE,		//hazard
			WAGON_LEFT,		//hazard
			WAGON_RIGHT,	//hazard
			DIAMOND,		//pickup
			SPIDER,			//hazard
			GOLD_CEILING,	//top of chasm
			ROCKS,			//hazard
			DON_KROKO_GROUND, //don kroko on ground
			STALGAMITE,		//hazard
			HOLE,			//hazard
			PICKUP_TIME,	//pickup
			PICKUP_SPEED,	//pickup
			CHASM,			//chasm+broken floor
			AFSKYLIA_EASY,
			PICKUP_INVINCIBLE, //pickup
			DON_KROKO,		//Left facing don kroko on ceiling
			PICKUP_LIFE,	//pickup
			DON_KROKO2_R,	//Right facing don kroko on ceiling
			DON_KROKO1,		//Don kroko on ground: type 1
			DON_KROKO3		//Left facing don kroko on ceiling, matching 'don kroko'
		}

		public SegmentType type;
		public LaneType LaneOneType;
		public LaneType LaneTwoType;
		public LaneType LaneThreeType;
		public bool inUse;
		public bool darkness;
	}
}
