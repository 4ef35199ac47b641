/// <summary>
/// Holds the game's tuning values in one place: lane x positions, run speed and its increments,
/// lane-switch speeds, power-up durations with shorter hard-mode versions, scoring, distance bands
/// and daily odds. The class is abstract and has no members to create, so values are read as
/// Constants.NAME. Every member is a compile-time const except RUN_SPEED_INCREMENTS, which is a
/// static array.
/// </summary>
abstract public class Constants
{
	/// <summary>
	/// Lanes sit one unit apart at x -1, 0 and 1. DecorationsManager places wagon signs at these
	/// same x values, and GameCam.LaneShift takes the lane as the integers -1, 0 and 1.
	/// </summary>
	public const float LEFT_LANE = -1.0f;
    public const float MIDDLE_LANE = 0f;
    public const float RIGHT_LANE = 1f;
    public const float SEGMENT_Y = 0.9f; 

    public const float RUN_SPEED_INITIAL = 2.5f;
    public const float RUN_SPEED_MAX = 5.8325f;
    public const float RUN_SPEED_MAZE_INITIAL = 2.33325f;
    /// <summary>
    /// This is a static field that is not readonly, so both the array and its elements can be
    /// changed at run time, and every reader sees the change.
    /// </summary>
    public static float[] RUN_SPEED_INCREMENTS = {0f, 0f, 0.133325f, 6f, 0.133325f, 2f, 0.033325f, 2f, 0.033325f, 1f, -1f};
    public const float SWITCH_SPEED = 20f;
    public const float SWITCH_MAGIC = 4f;
    public const float SWITCH_ICE_SPEED = 7f;
    public const float SWITCH_ICE_MAGIC = 3f;
    public const float WALK_OFFSCREEN_SPEED = 2f;
    public const float TIME_RECORD_DIST = 0.5f;
    public const float SPEEDUP_DURATION = 4f;
    public const float INVINCIBLE_DURATION = 4.6f;
    /// <summary>
    /// Each hard-mode duration here is shorter than its normal counterpart above, for example a 2
    /// second speed-up instead of 4.
    /// </summary>
    public const float SPEEDUP_DURATION_HARD = 2f;
    public const float INVINCIBLE_DURATION_HARD = 2.6f;
    public const float SUPER_INVINCIBLE_DURATION = 5f;
    public const float POWERUP_FLASHOUT_DURATION = 1.5f;
    public const int MAX_SIMULTANEOUS_SOUNDS = 8;
    public const float CAVE_SHAKE_INTERVAL = 15f;
    public const float DARKNESS_CHANCE = 0.75f;
    public const float MIDEREL_Y = 0.2f;
    public const float SHADOW_Y = 0f;
    public const float FLOOR_Y = 0.3f;
    public const float OLD_FLOOR_Y = 0.35f;
    public const float MIDEREL_SCALE = 0.3f;

	public const int EXTRA_TIME = 10;
	public const int EXTRA_TIME_HARD = 5;
    public const int GOLD_VAL = 1;
    public const int RUBY_VAL = 5;
    public const int HANG_VAL = 2;
    public const int DIAMOND_VAL = 10;
    public const int F_DIAMOND_VAL = 15;
    public const int HERO_VAL = 50;
    public const int TIME_VAL = 1; 

    public const int MAX_GAME_TIME = 120;
    public const int SEGMENT_SCORE = 50;
    public const int GOLD_SCORE = 500;
    public const int RUBY_SCORE = 1250;
    public const int HANGGOLD_SCORE = 1000;
    public const int DIAMOND_SCORE = 2500;
    public const int F_DIAMOND_SCORE = 3500;
    public const int HERO_BONUS = 5000;
    public const int TIME_BONUS = 100;
    
    public const float MAX_EXTRA_TIME = 60f;
    public const int DIST_WORST = 50;
    public const int DIST_BAD = 100;
    public const int DIST_GOOD = 200;
    public const int DIST_GREAT = 300;

    public const int METRES_FOR_DAILY = 20;
    public const float DAILY_ODDS = 0.2f;

    public const float BOOSTPAD_SPEED = 2.5f;
    public const float BOOSTPAD_TIME = 1f;
}
