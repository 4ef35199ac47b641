/*
 * Runs one play session of a three-lane runner: it builds terrain segments and lane obstacles
 * ahead of the player, scrolls them toward the camera in ShiftLevel, and replaces those that pass
 * behind it. StartSession, StartMap and StartChallenge pick the mode (Infinite, Maze or
 * Challenge), reset the object lists and place the first VISIBLE_SEGMENTS segments. Infinite and
 * Challenge draw segments from a CompositeLevel through _PlaceNewSegments, while Maze follows a
 * CompositeMap through _PlaceMapSegments. Update runs the session clock and reports distance, and
 * the run ends on timeout, a challenge result or the maze door.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameSession : MonoBehaviour {

    /// <summary>
    /// Terrain used for generated segments; _InstantiateSegment maps Cave, Lava, Stone and Ice to
    /// the Cave1, Cave2, Cave3 and Cave4 prefab prefixes, and MiderelCurrentTerrain maps segment
    /// tags back, reading the Castle tag as Stone.
    /// </summary>
    public enum Terrain
    {
        Cave = 0,
        Ice = 1,
        Lava = 2,
        Stone = 3
    }

	/// <summary>
	/// Each start or reset places this many segments; afterwards ShiftLevel places exactly as many
	/// as it destroys, so in Infinite and Challenge modes the number in view stays the same.
	/// </summary>
	public const int VISIBLE_SEGMENTS = 10;               // number of segments visible at any one time
	/// <summary>
	/// Two world units per segment, matching DistanceInMeters, which halves _distanceMoved; one
	/// segment scrolled past therefore counts as one meter.
	/// </summary>
	public const float SEGMENT_Z_SPACING = 2f;             // z distance between 2 segments
	/// <summary>
	/// Compared with a fresh Random.value in _InstantiateSegment: a roll of 0.45 or less picks the
	/// Segment0 prefab, unless a streak forces the choice either way.
	/// </summary>
	public const float TIMBER_LIKELYHOOD = 0.45f;           // Likelihood that a terrain segment has timber in it if others are normal
	/// <summary>
	/// Threshold for the side decoration roll in both placement paths; ShiftLevel also adds it to
	/// the camera near plane as the margin for removing segments, and WorldShake passes it to
	/// ShakeCam.
	/// </summary>
	public const float DECORATION_CHANCE = 0.3f;            // The chance that a decoration object is placed
	/// <summary>
	/// When either streak counter in _InstantiateSegment equals this value, the next non-final
	/// segment is forced to the other prefab; for example four Segment1 segments in a row force the
	/// fifth to be Segment0.
	/// </summary>
	public const int FORCE_CHANGE_OVERHANG_COUNT = 4;      // Force a change in overhang terrain here
	public const int MAX_SPRITE_DEPTH = 2000;              // high depth number
	/// <summary>
	/// Difficulty rises once _passedChunks exceeds this, that is on the 21st chunk boundary since
	/// the last rise, unless the level runs out of modules for the current difficulty sooner.
	/// </summary>
	public const int CHUNKS_PER_DIFFICULTY = 20;           // No of segment chunks before difficulty increases
	/// <summary>
	/// Terrain is rerolled when _terrainChunksPassed exceeds this, so on every ninth chunk
	/// boundary; the roll can land on the terrain already in use.
	/// </summary>
	public const int CHUNKS_PER_TERRAIN = 8;               // Chunks before terrain changes

    /// <summary>
    /// Side decorations go to x = +2.4 or -2.4, chosen by whether a second roll is below 0.5.
    /// </summary>
    public const float DECORATION_SIDE_POS = 2.4f;
    /// <summary>
    /// Set by each Start method; _InstantiateObstacle uses it to decide whether Skylla obstacles
    /// keep and position their two dummies or disable them.
    /// </summary>
    public bool isHardSession;
    public enum Difficulty : int
    {   Empty = 0,
		Easy = 1,
		Medium = 2,
		Hard = 3
	}
    public enum SessionType : int
	{   Infinite = 0,
		Maze,
        Challenge
	}
	/// <summary>
	/// These counters and the terrain are static, so they carry over between sessions and
	/// instances; only ResetData clears all three, while IncreaseDifficultyLevel clears
	/// _passedChunks and a terrain reroll clears _terrainChunksPassed.
	/// </summary>
	private static int _passedChunks = 0;
	private static int _terrainChunksPassed;
	private static Terrain _currentTerrain = Terrain.Cave;
	public bool isInfiniteSession { get { return _currentSessionType == SessionType.Infinite; } }

	/// <summary>
	/// Segment source for Infinite and Challenge sessions; StartChallenge points it at the
	/// challenge itself.
	/// </summary>
	private CompositeLevel _currentLevel;
	private CompositeMap _currentMap;
	private Challenge _currentChallenge;
	private bool _levelSession;
	private GameCam _gameCam;
	private bool _started;

	/// <summary>
	/// The player's z line: obstacles scrolled behind it are moved to the passed sort layer, can be
	/// pulled by magnets or flagged as jumped, and dynamite explodes 0.2 units beyond it.
	/// </summary>
	private float _miderelStartZ;
	/// <summary>
	/// Position of the next non-padding segment within the current chunk; padding segments placed
	/// by _PlaceNewSegments do not advance it.
	/// </summary>
	private int _currentSegment;
	private int _currentChunk;
	/// <summary>
	/// Consecutive placements of Segment0 (timber) and Segment1; choosing one prefab resets the
	/// other's counter to 0.
	/// </summary>
	private int _decTimberStreak = 0;
	private int _decNonTimberStreak = 0;
	/// <summary>
	/// Segments are appended at growing z and all scroll together, so index 0 is always the segment
	/// nearest the camera, which the code reads as the one the player is on.
	/// </summary>
	private List<GameObject> _segmentObjects;			// Segments are the terrain chunks/tiles
	private List<GameObject> _obstacleObjects;		    // Obstacles are the items/props/obstacles on the track
	/// <summary>
	/// Map index of the maze segment where the player last stopped; it is -1 until a maze stop sets
	/// it, and SelectMazeMovementDirection resumes the map from it.
	/// </summary>
	private int _currentSegIndex = -1;
	private RMPlayer _miderel;

	private float _distanceMoved;
	private float _timePassed;
	private float _timeForSession;						// Time allowed in current level
	private float _initialTimeForSession;				// Time from start of session
	private float _maxTimeForSession;					// Max time for run
	/// <summary>
	/// Fraction of the maximum run time that the wick starts at, timeForSession /
	/// maxTimeForSession; for example 60 of 120 seconds gives 0.5, and IncreaseTime caps it at 1.
	/// </summary>
	private float _maxWickSize = 1.0f;
	/// <summary>
	/// Seconds since the last world shake; Update shakes and resets it every 15 seconds.
	/// </summary>
	private float _gameShakeTime;

	public static Terrain currentTerrain { get { return _currentTerrain; } set { _currentTerrain = value; } }

	/// <summary>
	/// Backing counters for GetNextSpriteLayer, which counts down from 0, and GetNextFloorLayer,
	/// which counts up; ClearLevel zeroes all three.
	/// </summary>
	private int _currentSpriteOrder;
	private int _currentFloorOrder;
	private int _currentTrenchOrder;

	/// <summary>
	/// _darkChunk marks the current chunk's segments dark, _darkEntered stays set from the start of
	/// a dark chunk until _InstantiateSegment sees _darkSignPlaced, and _darkSignPlaced keeps a
	/// second dark-zone sign from going up for the same entry.
	/// </summary>
	private bool _darkChunk = false;
	private bool _darkEntered = false;
	private bool _darkSignPlaced = false;

	/// <summary>
	/// While set, ShiftLevel moves nothing and adds no distance; maze stops set it and ContinueMaze
	/// clears it.
	/// </summary>
	private bool _pauseShift = false;

	/// <summary>
	/// Turns off the timeout check in Update; StartSession always sets it, and StartMap and
	/// StartChallenge set it only when their time budget is zero.
	/// </summary>
	private bool _unlimitedTimeSession = false;
    /// <summary>
    /// Set once a maze final or door segment has been placed, after which _PlaceMapSegments returns
    /// at once until ResetSession, StartMap or SelectMazeMovementDirection clears it.
    /// </summary>
    private bool _placeNoMore = false;

	/// <summary>
	/// Static result flag: every Start method clears it, and only CompleteMaze and a completed
	/// challenge in UpdateChallenge set it.
	/// </summary>
	public static bool LastSessionWon = false;

	/// <summary>
	/// Accumulates frame time so distance is pushed to the HUD and observers every half second
	/// rather than every frame.
	/// </summary>
	private float _updateDistTime = 0.0f;

	/// <summary>
	/// One-based maze number; CompleteMaze and CurrentSessionNum both pass on _mapNum - 1.
	/// </summary>
	private int _mapNum = 0;
	/// <summary>
	/// Meter gate for the daily challenge token in _InstantiateObstacle; Update sets it to the
	/// current distance every half second and a spawned token sets it back to 0.
	/// </summary>
	private float _dailySpawnCount = 0.0f;

	private Difficulty _currentDifficulty = Difficulty.Easy;
	private SessionType _currentSessionType = SessionType.Infinite;
	public SessionType sessionType { get { return _currentSessionType; } set { _currentSessionType = value; } }

	/// <summary>
	/// Resets the run counters and caches the GameCam on the object tagged MainCamera, which
	/// ShiftLevel uses to change the clear colour by floor type.
	/// </summary>
	private void Awake()
	{
		_distanceMoved = 0;
		_currentSegment = 0;
		_currentChunk = 0;
		_timePassed = 0;
		_currentSpriteOrder = 0;
		_currentFloorOrder = 0;
		_updateDistTime = 0.0f;
		_segmentObjects = new List<GameObject>();
		_started = false;
		_currentDifficulty = Difficulty.Easy;
		_gameCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCam>();
	}

	private void Update()
	{
		// All timing, HUD refresh and world shaking stop while _started is false, for example
		// after StopSession or after a challenge has ended.
		if (_started)
		{
			_timePassed += Time.deltaTime;

			// Timeout only applies to timed sessions: the player's infinite cheat or an unlimited
			// session skips it. Nothing here latches the result, so the check runs again on every
			// frame that _started stays true.
			if (_timePassed >= _timeForSession && !_miderel.GetIsInfiniteCheat() && !_unlimitedTimeSession)
			{
                SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
                if (sessionType == SessionType.Challenge)
                {
                    // Objective progress is captured now, before the death animation runs and
                    // before ResetChallenge in its callback, so the failure panel shows the state
                    // at the moment time ran out.
                    BelroVel.MenuPanelChallengeSucceeded.Challenge[] lChallengeData = CurrentChallengeData(false);
                    SingletonMonoBehaviour<DeathController>.Instance.Play(MiderelCurrentTerrain(), Obstacle.ObstacleType.Dynamite, 0, false, () => 
                    {
                        SingletonMonoBehaviour<HUD>.Instance.Hide();
                        SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushChallengeFailed(lChallengeData);
                        ResetChallenge();
                    });
                }
                else
                {
				    SingletonMonoBehaviour<DeathController>.Instance.Play(MiderelCurrentTerrain(), Obstacle.ObstacleType.Dynamite, 0, false, () => {

					    // The results callback reads this run's score and the stored best distance
					    // and score for hard or easy mode, as chosen by GameCore; the comment text
					    // is picked from the distance in meters, not the score.
					    int score = ScoreObserver.ScoreThisRun;
					    SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.GetDistance, Obstacle.ObstacleType.None, DistanceInMeters(), false));
					    int bestDistance = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardDistance : SingletonMonoBehaviour<User>.Instance.easyDistance;
					    int bestScore = SingletonMonoBehaviour<GameCore>.Instance.CurrentSessionHardMode() ? SingletonMonoBehaviour<User>.Instance.hardScore : SingletonMonoBehaviour<User>.Instance.easyScore;

					    SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushResults(DistanceInMeters(), bestDistance, score, bestScore, GetAppropriateScoreComment(DistanceInMeters()));
				    });
                }
				// The session is ended right away, while the death animation callbacks above run
				// later when the animation finishes.
				SingletonMonoBehaviour<GameCore>.Instance.EndGameSession(DistanceInMeters(), 0, 0, 0, _currentDifficulty, 0, -1, DPoint.Direction.NONE, Terrain.Cave);
			}

			// The wick shrinks linearly from _maxWickSize to 0; for example a wick of 0.5 with 15
			// of 60 seconds gone shows 0.5 * (1 - 0.25) = 0.375.
			SingletonMonoBehaviour<HUD>.Instance.time = _maxWickSize * (1.0f - (_timePassed / _timeForSession));
			_miderel.UpdateTime(_timeForSession, _timePassed);
	
			_updateDistTime += Time.deltaTime;
			if (_updateDistTime >= 0.5f)
			{
				_updateDistTime = 0.0f;
				// Adding the difference to the count leaves _dailySpawnCount equal to
				// DistanceInMeters(); for example a count of 12 and a distance of 40 gives 12 + 28
				// = 40.
				_dailySpawnCount += DistanceInMeters() - _dailySpawnCount;
				SingletonMonoBehaviour<HUD>.Instance.distance = DistanceInMeters();
				SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.MoveDistance, Obstacle.ObstacleType.None, DistanceInMeters(), true));
			}

			_gameShakeTime += Time.deltaTime;
			// Every 15 seconds of running session time the cave shakes once, and the timer starts
			// again from 0.
			if (_gameShakeTime >= 15.0f)
			{
				WorldShake();
				_gameShakeTime = 0.0f;
			}
		}
	}

	/// <summary>
	/// Only acts in Maze mode: it pushes the map panel at the player's current segment and heading,
	/// pauses play without stopping the timer and hides the HUD map, header and controls.
	/// pauseTimer also stops the timer; outside a maze only a warning is logged.
	/// </summary>
	public void ShowMap(bool pauseTimer)
	{
		if (_currentSessionType == SessionType.Maze)
		{
			// MiderelCurrentSegmentIndex reads _segmentObjects[0], so at least one segment must be
			// placed before the map can be shown.
			SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushMap(MiderelCurrentSegmentIndex(), CurrentDir());

			SingletonMonoBehaviour<GameCore>.Instance.SetPausedSansTimer(true);
			SingletonMonoBehaviour<HUD>.Instance.map = false;
			SingletonMonoBehaviour<HUD>.Instance.header = false;
			SingletonMonoBehaviour<HUD>.Instance.controlls = false;

			if (pauseTimer)
				SingletonMonoBehaviour<GameCore>.Instance.PauseTimer(true);
		}
		else
		{
			MoonBug.LogWarning("[Map] recived request to display map when not in maze mode.", false);
		}
	}

	/// <summary>
	/// Starts an Infinite run. The clock is switched off: _timeForSession is zeroed and
	/// _unlimitedTimeSession set, so Update never times out, while _maxWickSize still comes from
	/// the timeForSession argument. The session type, HUD timer and map are set for endless play.
	/// </summary>
	public void StartSession(CompositeLevel level, bool hardMode, bool restart, int initialDist, float miderelZ, float timeAlreadyPassed, float timeForSession, float maxTimeForSession, RMPlayer Miderel, Difficulty difficulty, int chunk, Terrain terrain)
	{
		_dailySpawnCount = 0.0f;
		LastSessionWon = false;

		_currentLevel = level;
		_currentSegment = 0;
		_currentChunk = chunk;
		_currentTerrain = terrain;
		_currentDifficulty = difficulty;
		isHardSession = hardMode;
		_timePassed = timeAlreadyPassed;
		_timeForSession = 0;
		_maxTimeForSession = maxTimeForSession;
		_maxWickSize = (timeForSession / maxTimeForSession);
		_miderelStartZ = miderelZ;
		_segmentObjects = new List<GameObject>();
		_obstacleObjects = new List<GameObject>();

		// Segments are placed from z = -8 + 2 = -6 upward at spacing 2, so the ten segments end at
		// z = 12.
		_PlaceNewSegments(VISIBLE_SEGMENTS, -8.0f, false);
		// Stored distance is in world units, twice the meters; for example a restart at 30 m
		// resumes at 60 units.
		_distanceMoved = RealDistance(initialDist);
		_miderel = Miderel;
		Miderel.DisableDarkness();

		_started = true;
		_levelSession = true;
		_pauseShift = false;
		_unlimitedTimeSession = true;

		_currentSessionType = SessionType.Infinite;

		HUD hud = SingletonMonoBehaviour<HUD>.Instance;
		hud.header = true;
		hud.navigation = false;
		hud.controlls = true;
		hud.map = false;
		hud.gold = SingletonMonoBehaviour<User>.Instance.numGold;
		hud.lives = Miderel.lives;
		hud.distance = initialDist;
		
		hud.timer = false;
		hud.time = _maxWickSize - (_timePassed / _timeForSession);

		hud.Show();
	}

	/// <summary>
	/// Starts a Maze run on the given map. A direction other than NONE and a startIndex other than
	/// -1 set the map's heading and current segment before placement, so a run can resume where it
	/// stopped.
	/// </summary>
	public void StartMap(CompositeMap map, bool hardMode, int mapNum, int initialDist, float miderelZ, float timeAlreadyPassed, float timeForSession, float maxTimeForSession, RMPlayer Miderel, Difficulty difficulty, int chunk, bool restart = false, DPoint.Direction dir = DPoint.Direction.NONE, int startIndex = -1)
	{
		LastSessionWon = false;

		_currentMap = map;
		_mapNum = mapNum;
		isHardSession = hardMode;

		if (dir != DPoint.Direction.NONE)
			_currentMap.currentDirection = dir;
		if (startIndex != -1)
			_currentMap.SetCurrentSegment(startIndex);

		_currentSegment = 0;
		_currentChunk = chunk;
		_timePassed = timeAlreadyPassed;
		_timeForSession = timeForSession;
		_maxTimeForSession = maxTimeForSession;
		_maxWickSize = (timeForSession / maxTimeForSession);
		_miderelStartZ = miderelZ;
		_segmentObjects = new List<GameObject>();
		_obstacleObjects = new List<GameObject>();

		_pauseShift = false;


		// _miderel must be set before the segments are placed, because placing the first maze segment
		// may prepare a stop on the player.
		_miderel = Miderel;
		_PlaceMapSegments(VISIBLE_SEGMENTS, -8.0f, false, true);
		Miderel.DisableDarkness();

		_started = true;
		_currentDifficulty = difficulty;
		_levelSession = false;

		// A zero time budget makes the maze untimed, which also hides the HUD timer below.
		_unlimitedTimeSession = _timeForSession == 0 ? true : false;
        
		_currentSessionType = SessionType.Maze;

		// On restart the map is drawn and the HUD hidden, and the map opens one frame later after
		// a fade to black. Distance is restored only on this path; a fresh map start leaves
		// _distanceMoved as it was.
		if (restart)
		{
			SingletonMonoBehaviour<HUD>.Instance.map = true;
			SingletonMonoBehaviour<BelroVel.MenuController>.Instance.DrawMap(_currentMap, _mapNum, MiderelCurrentSegmentIndex(), CurrentDir());
			SingletonMonoBehaviour<HUD>.Instance.Hide();

			
			SingletonMonoBehaviour<HUD>.Instance.time = _maxWickSize - (_timePassed / _timeForSession);
			StartCoroutine(ShowMapNextFrame());

			_distanceMoved = RealDistance(initialDist);
		}

		HUD hud = SingletonMonoBehaviour<HUD>.Instance;
		hud.header = true;
		hud.navigation = false;
		hud.controlls = true;
		hud.gold = SingletonMonoBehaviour<User>.Instance.numGold;
		hud.lives = Miderel.lives;
		hud.distance = initialDist;
		hud.timer = _unlimitedTimeSession ? false : true;		

		hud.Show();

		_placeNoMore = false;
	}

	/// <summary>
	/// Waits until the end of the current frame, then fades to black and, as the fade's callback,
	/// opens the map with the timer paused.
	/// </summary>
	private IEnumerator ShowMapNextFrame()
	{
		yield return new WaitForEndOfFrame();
		SingletonMonoBehaviour<BelroVel.MenuController>.Instance.FadeInBlack(new EventDelegate(() => { ShowMap(true); }));
	}

	/// <summary>
	/// Starts a Challenge run. The challenge also becomes _currentLevel, so _PlaceNewSegments draws
	/// its segments from it, and a zero time budget makes the run untimed. Difficulty is not set
	/// here and keeps its previous value.
	/// </summary>
	public void StartChallenge(Challenge currentChallenge, bool hardMode, bool restart, int initialDist, float miderelZ, float timeAlreadyPassed, float timeForSession, float maxTimeForSession, RMPlayer Miderel, int chunk)
	{
		LastSessionWon = false;

		_currentLevel = _currentChallenge = currentChallenge;
		_timeForSession = timeForSession;
		_timePassed = timeAlreadyPassed;
		_maxTimeForSession = maxTimeForSession;
		_maxWickSize = (timeForSession / maxTimeForSession);
		_miderelStartZ = miderelZ;
		isHardSession = hardMode;

		_miderel = Miderel;
		Miderel.DisableDarkness();

		_started = true;
		_levelSession = false;
		_pauseShift = false;
		
		_currentSegment = 0;
		_currentChunk = chunk;
		_segmentObjects = new List<GameObject>();
		_obstacleObjects = new List<GameObject>();

		_PlaceNewSegments(VISIBLE_SEGMENTS, -8.0f, false);
		_distanceMoved = RealDistance(initialDist);

		if (timeForSession == 0)
			_unlimitedTimeSession = true;
		else
			_unlimitedTimeSession = false;

		_currentSessionType = SessionType.Challenge;

		HUD hud = SingletonMonoBehaviour<HUD>.Instance;
		hud.header = true;
		hud.navigation = false;
		hud.controlls = true;
		hud.map = false;
		hud.gold = SingletonMonoBehaviour<User>.Instance.numGold;
		hud.lives = Miderel.lives;
		hud.distance = initialDist;
        hud.timer = _unlimitedTimeSession ? false : true;
        hud.time = _maxWickSize - (_timePassed / _timeForSession);

		hud.Show();
	}

	/// <summary>
	/// Only clears _started: Update stops the clock, and ShiftLevel still scrolls but places no
	/// replacement segments until the session resumes.
	/// </summary>
	public void StopSession()
	{
		_started = false;
	}

	/// <summary>
	/// Sets _started again, so the clock and segment replacement carry on from where they stopped.
	/// </summary>
	public void ResumeSession()
	{
		_started = true;
	}

	/// <summary>
	/// Rebuilds the track in place for the current mode and restarts it. Each mode clears all
	/// objects and decorations, calls ForcePadding on its segment source, places a fresh
	/// VISIBLE_SEGMENTS set from z = -8, and _placeNoMore is cleared first so a maze can place
	/// again.
	/// </summary>
	public void ResetSession()
	{
		_placeNoMore = false;

		if (sessionType == SessionType.Challenge)
		{
			ClearLevel();
			SingletonMonoBehaviour<DecorationsManager>.Instance.DeactivateAll();
			_currentChallenge.ForcePadding();
			_PlaceNewSegments(VISIBLE_SEGMENTS, -8.0f, false);
		}
		
		if (sessionType == SessionType.Infinite)
		{
			ClearLevel();
			SingletonMonoBehaviour<DecorationsManager>.Instance.DeactivateAll();
			_currentLevel.ForcePadding();
			_PlaceNewSegments(VISIBLE_SEGMENTS, -8.0f, false);
		}
		
		if (sessionType == SessionType.Maze)
		{
			// The front segment's map index has to be read before ClearLevel destroys the
			// segments, so the map continues from where the player was; the map is then shown with
			// the timer paused.
			SegmentObject seg = _segmentObjects[0].GetComponent<SegmentObject>();
			_currentMap.SetCurrentSegment(seg.index);
			ClearLevel();
			SingletonMonoBehaviour<DecorationsManager>.Instance.DeactivateAll();
			_currentMap.ForcePadding();
			_PlaceMapSegments(VISIBLE_SEGMENTS, -8.0f, false);
			ShowMap(true);
		}
		
		_started = true;
	}

	/// <summary>
	/// Destroys every segment and obstacle, including the track each mine cart creates as a
	/// separate object, then starts new lists and zeroes all three sort-order counters so new
	/// objects are numbered from 0 again.
	/// </summary>
	public void ClearLevel()
	{
		for (int i = 0; i < _segmentObjects.Count; i++)
		{
			Destroy(_segmentObjects[i]);
		}

		for (int i = 0; i < _obstacleObjects.Count; i++)
		{
			MineCart mineCart = _obstacleObjects[i].GetComponent<MineCart>();
			if (mineCart != null)
			{
				mineCart.DestroyTrack();
			}

			Destroy(_obstacleObjects[i]);
		}

		_segmentObjects = new List<GameObject>();
		_obstacleObjects = new List<GameObject>();

		_currentSpriteOrder = 0;
		_currentFloorOrder = 0;
		_currentTrenchOrder = 0;
	}

	/// <summary>
	/// Scrolls the world toward the camera by speed units along z and adds speed to _distanceMoved.
	/// Segments that reach the camera are destroyed and replaced at the far end, while obstacles
	/// are marked passed or jumped, pulled by magnets, exploded or destroyed as they cross the
	/// player line and the camera.
	/// </summary>
	public void ShiftLevel(float speed, Camera gameCam)
	{
        if (_pauseShift)
        {
            return;
        }

		int numDestroyed = 0;
		_distanceMoved += speed;
		SingletonMonoBehaviour<DecorationsManager>.Instance.ShiftDecorations(speed, gameCam);
		for (int i = 0; i < _segmentObjects.Count; i++)
		{
			Vector3 pos = _segmentObjects[i].transform.position;
			pos.z -= speed;
			_segmentObjects[i].transform.position = pos;
			// A segment is removed when its z drops below camera z + near clip + 0.3; for example
			// with the camera at -10 and a near plane of 0.3, segments below -9.4 go.
			if (pos.z < gameCam.transform.position.z + gameCam.nearClipPlane + DECORATION_CHANCE)
			{
				numDestroyed++;

				// After RemoveAt the next segment shifts into slot i, so i steps back to move it too.
				Destroy(_segmentObjects[i]);
				_segmentObjects.RemoveAt(i);
				i--;
				
				// After the removal, index 0 is the segment the player is now on: if it is dark,
				// the player's darkness is set to the user's light item level, otherwise to 0 with
				// a DarknessEnd event.
				SegmentObject currentSeg = _segmentObjects[0].GetComponent<SegmentObject>();

				if (currentSeg.isDark)
				{
					_miderel.SetDarkness((int)SingletonMonoBehaviour<User>.Instance.itemLight);
				}
				else
				{
					_miderel.SetDarkness(0);
					SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.DarknessEnd, Obstacle.ObstacleType.None, 1, false));
				}

				// In a maze, reaching a segment with any available direction stops the player and
				// pauses scrolling; a final segment with no directions offers only the backwards
				// direction.
				if (_currentSessionType == SessionType.Maze)
				{
					_currentSegIndex = currentSeg.index;

					DPoint av = _currentMap.GetAvailableDirections(currentSeg.index);
					if (av.count != 0)
					{
						_miderel.StopMovement(av, _currentMap.currentDirection);
						_pauseShift = true;
					}
					else if (currentSeg.final)
					{
						av[_currentMap.backwards] = true;
						_miderel.StopMovement(av, _currentMap.currentDirection);
						_pauseShift = true;
					}
				}
				// Reaching a door segment ends the maze; CompleteMaze itself does nothing outside
				// Maze mode.
				if (currentSeg.door)
				{
					CompleteMaze();
				}

                // The front floor prefab name picks the clear colour index and whether the player
                // is on ice; other floor names leave both as they were.
                if (currentSeg.floor.name == "Cave1Floor")
                {
                    _gameCam.ChangeClearColour(0);
					_miderel.SetOnIce(false);
                }
                else if (currentSeg.floor.name == "Cave2Floor")
                {
                    _gameCam.ChangeClearColour(1);
					_miderel.SetOnIce(false);
				}
                else if (currentSeg.floor.name == "Cave4Floor")
                {
                    _gameCam.ChangeClearColour(2);
					_miderel.SetOnIce(true);
				}
			}
		}

		// Every obstacle, and each mine cart's separate track, moves by the same speed as the
		// segments.
		for (int i = 0; i < _obstacleObjects.Count; i++)
		{
			Vector3 pos = _obstacleObjects[i].transform.position;
			pos.z -= speed;
			_obstacleObjects[i].transform.position = pos;

			// move track along
			MineCart mineCart = _obstacleObjects[i].GetComponent<MineCart>();
			if (mineCart != null)
			{
				Vector3 trackPos = mineCart.track.transform.position;
				trackPos.z -= speed;
				mineCart.track.transform.position = trackPos;
			}
			
			// Once behind the player line an obstacle is drawn on the PassedLayer.
			if (pos.z < _miderelStartZ)
			{
				_obstacleObjects[i].GetComponent<Obstacle>().SetSpriteRenderLayer("PassedLayer");
			}

			//magnet item touched
			if (pos.z < _miderelStartZ && ((SingletonMonoBehaviour<User>.Instance.goldMagnet || SingletonMonoBehaviour<User>.Instance.timeMagnet)))
			{
				Item item = _obstacleObjects[i].GetComponent<Item>();
				if (item != null)
				{
					// The gold magnet only pulls gold items and the time magnet only time items;
					// both are handed to the player's FakeCollide.
					if ((SingletonMonoBehaviour<User>.Instance.goldMagnet && item.isGold) || (SingletonMonoBehaviour<User>.Instance.timeMagnet && item.isTime))
					{
						_miderel.FakeCollide(_obstacleObjects[i].GetComponent<Obstacle>());
					}
				}
			}
			
			// An obstacle crossing the player line in the player's lane, compared by its rounded
			// x, is flagged jumped; the flag later chooses a JumpItem over a PassItem event.
			if (pos.z < _miderelStartZ && _miderel.CurrentLane() == Mathf.RoundToInt(pos.x))
			{
				Obstacle obstacle = _obstacleObjects[i].GetComponent<Obstacle>();
				obstacle.jumped = true;
			}
			
			Dynamite dyn = _obstacleObjects[i].GetComponent<Dynamite>();
			// Dynamite explodes once it is 0.2 units past the player line and reports a jump or
			// pass, with exploded stopping repeats. In a maze its track is marked so the same
			// segment does not spawn it again.
			if (pos.z < _miderelStartZ - 0.2f && dyn != null && !dyn.exploded)
			{
				dyn.Explode();
				
				if (dyn.jumped)
				{
					SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.JumpItem, dyn.obstacleType, 1, false));
				}
				else
				{
					SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.PassItem, dyn.obstacleType, 1, false));
				}

				SetDontSpawn(dyn.SegIndex(), dyn.TrackIndex());
			}
			else if (pos.z < gameCam.transform.position.z - gameCam.nearClipPlane)
			{
				if (dyn != null && dyn.exploded)
					continue;

				Obstacle obstacle = _obstacleObjects[i].GetComponent<Obstacle>();
				if (obstacle.jumped)
				{
					SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.JumpItem, obstacle.obstacleType, 1, false));
				}
				else
				{
					SingletonMonoBehaviour<ObserverManager>.Instance.Notify(new GameEvent(GameEvent.GameAction.PassItem, obstacle.obstacleType, 1, false));
				}
				
				// DestroyObstacle removes from _obstacleObjects while this loop still indexes it,
				// so the element after it moves into slot i and i steps back to move it too.
				DestroyObstacle(_obstacleObjects[i]);
				i--;
			}
		}
		
		// Replacements are placed only while _started, starting from the last segment's z so the
		// spacing stays 2; for example a last segment at z = 12 gets new ones at 14, 16 and so on.
		if (numDestroyed != 0 && _started)
		{
			if (_currentSessionType == SessionType.Infinite || _currentSessionType == SessionType.Challenge)
			{
				_PlaceNewSegments(numDestroyed, _segmentObjects[_segmentObjects.Count - 1].transform.position.z, true);
			}
			else
			{
				_PlaceMapSegments(numDestroyed, _segmentObjects[_segmentObjects.Count - 1].transform.position.z, true);
			}
		}
	}

	/// <summary>
	/// Ends a maze won at the door: records completion of map _mapNum - 1 in the current maze
	/// package, sets LastSessionWon, hides the HUD parts, gives the remaining time to the minigame,
	/// switches GameCore to the minigame state, ends the session and starts the minigame. Does
	/// nothing outside Maze mode.
	/// </summary>
	public void CompleteMaze()
	{
		if (sessionType == SessionType.Maze)
		{
			SingletonMonoBehaviour<User>.Instance.SetMazeComplete(SingletonMonoBehaviour<GameCore>.Instance.mazePackage, _mapNum - 1);

			LastSessionWon = true;

			SingletonMonoBehaviour<BelroVel.MenuController>.Instance.TransitionInHead();

			SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("OpenDoor", false);

			// Remaining time is budget minus elapsed; for example 90 - 55 = 35 seconds go to the
			// minigame.
			MinigameManager.remainingTime = (_timeForSession - _timePassed);

			HUD hud = SingletonMonoBehaviour<HUD>.Instance;
			hud.header = false;
			hud.controlls = false;
			hud.navigation = false;
			hud.map = false;
            hud.timer = false;

			SingletonMonoBehaviour<GameCore>.Instance.currentState = GameCore.GameState.STATE_MINIGAME;
			SingletonMonoBehaviour<GameCore>.Instance.EnableGameCam(false);

			SingletonMonoBehaviour<GameCore>.Instance.EndGameSession(DistanceInMeters(), 0, 0, 0, _currentDifficulty, 0, -1, DPoint.Direction.NONE, Terrain.Cave);
			SingletonMonoBehaviour<MinigameManager>.Instance.BeginMinigame(DistanceInMeters(), 999999999, ScoreObserver.ScoreThisRun, 999999999, GetInappropriateScoreComment());
		}
	}

	/// <summary>
	/// Places up to numberToPlace segments from the map's nextSegment sequence, each 2 units past
	/// the previous zStart, with turn and wagon signs, side decorations, the segment and its three
	/// lane obstacles. A null or unused map segment places nothing and does not advance zStart.
	/// Placement stops, and stays stopped, right after a final or door segment.
	/// </summary>
	private void _PlaceMapSegments(int numberToPlace, float zStart, bool fade, bool firstPlace = false)
	{
        if (_placeNoMore)
        {
            return;
        }

		for (int i = 0; i < numberToPlace; i++)
		{
			Segment seg = _currentMap.nextSegment;
			if (seg != null)
			{	
				if (seg.inUse)
				{
					// Only for the first placement of a map start: if the player begins on a
					// segment with turns, or on a final segment with none, a stop is prepared and
					// scrolling paused before anything moves.
					if (i == 0 && firstPlace)
					{
						_currentSegIndex = seg.index;
						DPoint av = _currentMap.GetAvailableDirections(seg.index);

						if (seg.finalSegment && av.count == 0)
						{
							av[_currentMap.backwards] = true;
							_miderel.PrepareStopMovement(av, _currentMap.currentDirection);
							_pauseShift = true;
						}
						else if (av.count != 0)
						{
							_miderel.PrepareStopMovement(av, _currentMap.currentDirection);
							_pauseShift = true;
						}
					}

					zStart += SEGMENT_Z_SPACING;
					bool turningSegment = false;

					// Turn signs sit 0.6 units before the segment's z, and a segment with a turn
					// gets no side decoration.
					if (_currentMap.LeftTurnAvailable(seg.index))
					{
						SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.TurnLeftSign, GetNextSpriteLayer(), zStart - 0.6f);
						turningSegment = true;
					}
					
					if (_currentMap.RightTurnAvailable(seg.index))
					{
						SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.TurnRightSign, GetNextSpriteLayer(), zStart - 0.6f);
						turningSegment = true;
					}

					float sideChance = UnityEngine.Random.value;
					if (sideChance <= DECORATION_CHANCE && !turningSegment)
					{
						sideChance = UnityEngine.Random.value;

						Terrain newTerrain = Terrain.Cave;

						// Decoration terrain comes from the map segment type in pairs; a type
						// outside these pairs keeps Cave.
						if (seg.Type == "CAVE" || seg.Type == "CAVE2")
							newTerrain = Terrain.Cave;

						if (seg.Type == "CAVE3" || seg.Type == "CAVE4")
							newTerrain = Terrain.Lava;

						if (seg.Type == "CAVE5" || seg.Type == "CAVE6")
							newTerrain = Terrain.Stone;

						if (seg.Type == "CAVE7" || seg.Type == "CAVE8")
							newTerrain = Terrain.Ice;
						
						SingletonMonoBehaviour<DecorationsManager>.Instance.AddSideDecoration(newTerrain, sideChance < 0.5f ? true : false, new Vector3(sideChance < 0.5f ? DECORATION_SIDE_POS : -DECORATION_SIDE_POS, 0, zStart - 0.4f), GetNextSpriteLayer());
					}

					// Wagon signs are skipped in the INFINITE_HARD level type; one sign per side
					// is placed if any lane holds a wagon from that side.
					if (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType != GameCore.LevelType.INFINITE_HARD)
					{
						if (seg.tracks[0].Type == "WAGON_LEFT" || seg.tracks[1].Type == "WAGON_LEFT" || seg.tracks[2].Type == "WAGON_LEFT")
							SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.WagonSignLeft, GetNextSpriteLayer(), zStart);
						if (seg.tracks[0].Type == "WAGON_RIGHT" || seg.tracks[1].Type == "WAGON_RIGHT" || seg.tracks[2].Type == "WAGON_RIGHT")
							SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.WagonSignRight, GetNextSpriteLayer(), zStart);
					}

					// Map segments carry their own darkness; a dark one arms the dark flags, but
					// this path places no dark-zone sign itself.
					if (seg.Darkness)
					{
						_darkChunk = true;
						_darkEntered = true;
						_darkSignPlaced = false;
					}
					else
					{
						_darkChunk = false;
					}

					// Map segments pick their prefab from the map type (useXMLTerrain) and carry
					// final, door and index, which ShiftLevel and ResetSession read back.
					GameObject segmentObject = _InstantiateSegment(seg.Type, seg.Darkness, fade, 
                        zStart, seg.tracks[1].Type, seg.finalSegment, true, seg.door, seg.index
                    );

					if (segmentObject != null)
					{
						segmentObject.transform.position = new Vector3(0, 0.9f, zStart);
						segmentObject.name = "CaveSegment" + _segmentObjects.Count.ToString();
						_segmentObjects.Add(segmentObject);
					}

					// The row's obstacles are kept by lane so they can be linked to one another
					// after all three are placed.
					Obstacle[] lastObjects = new Obstacle[3];

					// place in 3 lanes
					for (int l = 0; l < 3; l++)
					{
						GameObject newObstacle = _InstantiateObstacle(seg.tracks[l].Type, 
                            segmentObject.GetComponent<SegmentObject>().isIce, fade, l, seg.index
                        );

						if (newObstacle != null)
						{
							lastObjects[l] = newObstacle.GetComponent<Obstacle>();

							float customY = lastObjects[l].customY;
							newObstacle.transform.position = new Vector3(LanePos(l), customY, zStart);
							
							MineCart mineCart = newObstacle.GetComponent<MineCart>();
							if (mineCart != null)
							{
								// Cart logic
								if (mineCart.staticCart)
								{
									// Static carts sit in their lane; moving carts start at x =
									// -3.5 or +3.5 by their left flag. Every cart and its track
									// sit 1 unit further along z than the rest of the row.
									newObstacle.transform.position = new Vector3(LanePos(l), customY, zStart + 1);
								}
								else if (mineCart.left)
								{
									newObstacle.transform.position = new Vector3(-3.5f, customY, zStart + 1);
								}
								else
								{
									newObstacle.transform.position = new Vector3(+3.5f, customY, zStart + 1);
								}
								
								// Track logic
								mineCart.track.transform.position = new Vector3(0.0f, mineCart.trackY, zStart + 1.0f);
							}
							_obstacleObjects.Add(newObstacle);
						}
					}

					// Each obstacle in a row keeps references to the other two lanes' obstacles;
					// an empty lane leaves its reference null.
					if (lastObjects[0] != null)
					{
						lastObjects[0].otherRowObstacle1 = lastObjects[1];
						lastObjects[0].otherRowObstacle2 = lastObjects[2];
					}

					if (lastObjects[1] != null)
					{
						lastObjects[1].otherRowObstacle1 = lastObjects[2];
						lastObjects[1].otherRowObstacle2 = lastObjects[0];
					}

					if (lastObjects[2] != null)
					{
						lastObjects[2].otherRowObstacle1 = lastObjects[1];
						lastObjects[2].otherRowObstacle2 = lastObjects[0];
					}

					// The newest segment gets a fresh sprite layer, lower than everything already
					// created for its row.
					_segmentObjects[_segmentObjects.Count - 1].GetComponent<SegmentObject>().itemsSegIndex = GetNextSpriteLayer();
				}

				// Runs even for an unused map segment; once a final or door segment comes up, no
				// more map segments are placed.
				if (seg != null) { if (seg.finalSegment || seg.door) { _placeNoMore = true; return; } }
			}
		}
	}

	/// <summary>
	/// Places numberToPlace segments from _currentLevel. At each chunk boundary it advances the
	/// chunk and may raise difficulty, reroll the terrain and set darkness, then builds signs,
	/// decorations, the segment and the three lane obstacles for each segment.
	/// </summary>
	private void _PlaceNewSegments(int numberToPlace, float zStart, bool fade)
	{
        for (int i = 0; i < numberToPlace; i++)
        {
            zStart += SEGMENT_Z_SPACING;
            GameObject segmentObject = null;

            // Increase difficulty for next chunk
            if (_currentSegment >= _currentLevel.GetSegmentLength(_currentDifficulty, _currentChunk))
            {
                _currentChunk += 1;

                _passedChunks += 1;
                _terrainChunksPassed += 1;

                _currentSegment = 0;
                // Difficulty rises when the chunk index passes the module count for the current
                // difficulty, or when more than 20 chunks have passed since the last rise.
                if (_currentChunk >= _currentLevel.GetModuleLength(_currentDifficulty) || _passedChunks > CHUNKS_PER_DIFFICULTY)
                {
                    IncreaseDifficultyLevel();
                }
                if (_terrainChunksPassed > CHUNKS_PER_TERRAIN)
                {
                    _terrainChunksPassed = 0;
                    float terrainChance = UnityEngine.Random.value;

                    // Each terrain takes a quarter of the roll: above 0.75 Stone, above 0.5 Lava,
                    // above 0.25 Ice, otherwise Cave.
                    if (terrainChance > 0.75f)
                        _currentTerrain = Terrain.Stone;
                    else if (terrainChance > 0.50f)
                        _currentTerrain = Terrain.Lava;
                    else if (terrainChance > 0.25f)
                        _currentTerrain = Terrain.Ice;
                    else
                        _currentTerrain = Terrain.Cave;
                }
                // Each new chunk is dark with a chance of 0.25; a dark chunk arms the dark-zone
                // sign for its first eligible segment.
                if (UnityEngine.Random.value > 0.75f)
                {
                    _darkChunk = true;
                    _darkEntered = true;
                    _darkSignPlaced = false;
                }
                else
                {
                    _darkChunk = false;
                }
            }

            // Create a new segment based on the composite level definitions
            Segment seg = _currentLevel.GetNextSegment(_currentChunk, _currentSegment, _currentDifficulty);

            // Place decoration sign?
            float sideChance = UnityEngine.Random.value;
            if (sideChance <= DECORATION_CHANCE)
            {
                sideChance = UnityEngine.Random.value;

                // On Easy, side decorations always use Cave, matching _InstantiateSegment, which
                // uses the Cave1 set on Easy.
                Terrain newTerrain = _currentTerrain;
                if (_currentDifficulty == Difficulty.Easy)
                {
                    newTerrain = Terrain.Cave;
                }

                SingletonMonoBehaviour<DecorationsManager>.Instance.AddSideDecoration(newTerrain, sideChance < 0.5f ? true : false, 
                    new Vector3(sideChance < 0.5f ? DECORATION_SIDE_POS : -DECORATION_SIDE_POS, 0, zStart - 0.4f), GetNextSpriteLayer()
                );
            }

            // Wagon signs
            if (SingletonMonoBehaviour<GameCore>.Instance._currentLevelType != GameCore.LevelType.INFINITE_HARD)
            {
                if (seg.tracks[0].Type == "WAGON_LEFT" || seg.tracks[1].Type == "WAGON_LEFT" || seg.tracks[2].Type == "WAGON_LEFT")
                    SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.WagonSignLeft, GetNextSpriteLayer(), zStart);
                if (seg.tracks[0].Type == "WAGON_RIGHT" || seg.tracks[1].Type == "WAGON_RIGHT" || seg.tracks[2].Type == "WAGON_RIGHT")
                    SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.WagonSignRight, GetNextSpriteLayer(), zStart);
            }

            // Dark zone signs
            if (_darkEntered && !_darkSignPlaced && seg.tracks[1].Type != "SPIDER" && seg.tracks[1].Type != "GOLD_CEILING" && seg.tracks[1].Type != "ROCKS" && seg.tracks[1].Type != "AFSKYLIA" && seg.tracks[1].Type != "AFSKYLIA_EASY")
            {
                // The dark-zone sign waits for a segment whose middle lane is none of the listed
                // types, so it can land a few segments into the chunk.
                SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.DarkZone, GetNextSpriteLayer(), zStart);
                _darkSignPlaced = true;
            }

            // Set upcoming chunk to dark if applicable, otherwise check previous chunk
            if (_darkChunk)
            {
                // A dark chunk forces every segment dark; otherwise the segment keeps the darkness
                // it came with.
                seg.Darkness = true;
            }

            // Create the segments floor/wall
            segmentObject = _InstantiateSegment(seg.Type, seg.Darkness, fade, 
                zStart, seg.tracks[1].Type
            );

            if (segmentObject != null)
            {
                segmentObject.transform.position = new Vector3(0, 0.9f, zStart);
                segmentObject.name = "CaveSegment" + _segmentObjects.Count.ToString();
                _segmentObjects.Add(segmentObject);
            }

            Obstacle[] lastObjects = new Obstacle[3];

            // place 3 obstacles in 3 lanes
            for (int l = 0; l < 3; l++)
            {
                GameObject newObstacle = _InstantiateObstacle(seg.tracks[l].Type, 
                    segmentObject.GetComponent<SegmentObject>().isIce, fade, l, seg.index
                );

                if (newObstacle != null)
                {
                    lastObjects[l] = newObstacle.GetComponent<Obstacle>();

                    float customY = lastObjects[l].customY;
                    newObstacle.transform.position = new Vector3(LanePos(l), customY, zStart);

                    MineCart mineCart = newObstacle.GetComponent<MineCart>();
                    if (mineCart != null)
                    {
                        // Cart logic
                        if (mineCart.staticCart)
                        {
                            newObstacle.transform.position = new Vector3(LanePos(l), customY, zStart + 1);
                        }
                        else if (mineCart.left)
                        {
                            newObstacle.transform.position = new Vector3(-3.5f, customY, zStart + 1);
                        }
                        else
                        {
                            newObstacle.transform.position = new Vector3(+3.5f, customY, zStart + 1);
                        }

                        // Track logic
                        mineCart.track.transform.position = new Vector3(0.0f, mineCart.trackY, zStart + 1.0f);
                    }
                    _obstacleObjects.Add(newObstacle);
                }
            }

            if (lastObjects[0] != null)
            {
                lastObjects[0].otherRowObstacle1 = lastObjects[1];
                lastObjects[0].otherRowObstacle2 = lastObjects[2];
            }

            if (lastObjects[1] != null)
            {
                lastObjects[1].otherRowObstacle1 = lastObjects[2];
                lastObjects[1].otherRowObstacle2 = lastObjects[0];
            }

            if (lastObjects[2] != null)
            {
                lastObjects[2].otherRowObstacle1 = lastObjects[1];
                lastObjects[2].otherRowObstacle2 = lastObjects[0];
            }

            // The newest segment gets a fresh sprite layer, lower than everything already created
            // for its row.
            _segmentObjects[_segmentObjects.Count - 1].GetComponent<SegmentObject>().itemsSegIndex = GetNextSpriteLayer();

            // Padding segments do not count toward the chunk length, so a chunk always holds its
            // full number of real segments.
            if (!seg.padding)
            {
                _currentSegment += 1;
            }
        }
	}

	// create a segment based on the given type
	private GameObject _InstantiateSegment(string type, bool darkness, bool fadeIn, float zStart, string middleObstType, bool final = false, bool useXMLTerrain = false, bool door = false, int index = 0)
	{
		// Picks a prefab prefix from the map type or from the current terrain and difficulty, then
		// loads prefix + Door or Wall for final segments, or Segment0 or Segment1 by the timber
		// roll and the streak rules. The new segment goes under GameCore's Trench and gets its
		// darkness, fade, sort orders, door, final and index.
		float overhangChance = UnityEngine.Random.value;	// random number between 0f and 1f
		bool forceOverhang = false;		                    // force an overhang?
		bool forceNoOverhang = false;	                    // force no overhang?

		// Only replace when a consecutive number of segments are the same time
		if (_decNonTimberStreak == FORCE_CHANGE_OVERHANG_COUNT)
		{
			// Equality is enough because each prefab choice resets the other counter; for example
			// a non-timber streak of 4 forces Segment0, which sets it to 0 and the timber streak
			// to 1.
			forceOverhang = true;
		}
		else if (_decTimberStreak == FORCE_CHANGE_OVERHANG_COUNT)
		{
			forceNoOverhang = true;
		}
		
		GameObject newSegment = null;
		string currentTerrain = string.Empty;

		// With useXMLTerrain the map type picks the set in pairs: CAVE/CAVE2 Cave1, CAVE3/CAVE4
		// Cave2, CAVE5/CAVE6 Cave3, CAVE7/CAVE8 Cave4.
		if (useXMLTerrain)
		{
			if (type == "CAVE" || type == "CAVE2")
				currentTerrain = "Cave1";
			
			if (type == "CAVE3" || type == "CAVE4")
				currentTerrain = "Cave2";
			
			if (type == "CAVE5" || type == "CAVE6")
				currentTerrain = "Cave3";
			
			if (type == "CAVE7" || type == "CAVE8")
				currentTerrain = "Cave4";
		}
		else if (_currentDifficulty == Difficulty.Easy || _currentTerrain == Terrain.Cave)
		{
			// Easy difficulty always uses the Cave1 set, whatever _currentTerrain is.
			currentTerrain = "Cave1";
		}
		else if (_currentTerrain == Terrain.Ice)
		{
			currentTerrain = "Cave4";
		}
		else if (_currentTerrain == Terrain.Lava)
		{
			currentTerrain = "Cave2";
		}
		else if (_currentTerrain == Terrain.Stone)
		{
			currentTerrain = "Cave3";
		}

		// Final segments load a Door or Wall prefab and leave both streak counters untouched.
		if (final)
        {   
			if (door)
				newSegment = (GameObject)Instantiate(Resources.Load(currentTerrain + "Door", typeof(GameObject)));
			else
				newSegment = (GameObject)Instantiate(Resources.Load(currentTerrain + "Wall", typeof(GameObject)));

        }
		else
		{
			// Create a segment with or without overhang
			if ((!forceNoOverhang) && (forceOverhang || overhangChance <= TIMBER_LIKELYHOOD))
			{
				newSegment = (GameObject)Instantiate(Resources.Load(currentTerrain + "Segment0", typeof(GameObject)));
                _decNonTimberStreak = 0;
                _decTimberStreak++;

                // A lamp goes only on Cave1 timber segments that are not dark, with no dark entry
                // pending, and whose middle lane is none of the listed types.
                if (currentTerrain == "Cave1" && !_darkEntered && middleObstType != "GOLD_CEILING" && middleObstType != "SPIDER" && middleObstType != "ROCKS" && middleObstType != "AFSKYLIA" && middleObstType != "AFSKYLIA_EASY" && !darkness)
                {
                    SingletonMonoBehaviour<DecorationsManager>.Instance.AddTopDecoration(DecorationsManager.TopDecorationTypes.Lamp, GetNextSpriteLayer(), zStart);
                }
			}
			else
			{
				newSegment = (GameObject)Instantiate(Resources.Load(currentTerrain + "Segment1", typeof(GameObject)));
                _decTimberStreak = 0;
                _decNonTimberStreak++;
			}
		}

		newSegment.transform.parent = SingletonMonoBehaviour<GameCore>.Instance.Trench;

		// _darkEntered is cleared once the dark sign has been placed; since this runs after the
		// lamp check, the segment carrying the sign gets no lamp.
		if (_darkSignPlaced)
        {
			_darkEntered = false;
        }

		// The segment takes one new sprite layer and the next floor layer for its floor.
		SegmentObject so = newSegment.GetComponent<SegmentObject>();
		so.isDark = darkness;
		so.SetOrder(GetNextSpriteLayer());
		so.fadeIn = fadeIn;
		so.floor.sortingOrder = GetNextFloorLayer();
        so.door = door;
        so.final = final;
		so.index = index;

		return newSegment;
	}

	// create an obstacle based on given type
	private GameObject _InstantiateObstacle(string type, bool isIce, bool fade, int index, int segIndex)
	{
		// Maps a track type to a Resources prefab, sets its sort order or orders and any setup for
		// that type, then sets fade, records segment and lane indices and parents it under Trench.
		// Returns null for EMPTY, PUDDLE, PICKUP_TIME in Infinite mode and maze tracks flagged as
		// don't-spawn. Type names match case-insensitively, except the DON_KROKO family, which
		// uses case-sensitive Contains and Equals.
		GameObject newObstacle = null;

        if (type.Equals("EMPTY", StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }

		// Maze tracks get this flag from SetDontSpawn when dynamite on them explodes.
		if (_currentMap != null && _currentSessionType == SessionType.Maze && _currentMap.GetTrackDontSpawn(segIndex, index))
		{
			return null;
		}
		
		if (type.Equals("GOLD_FLOOR", StringComparison.OrdinalIgnoreCase))
		{
			// A gold floor becomes the daily token only if the daily is not complete, a 0.2 roll
			// succeeds, no token exists, the session is Infinite and at least 20 meters have been
			// counted.
			if ((!SingletonMonoBehaviour<User>.Instance.isDailyComplete()) && (UnityEngine.Random.value <= 0.2f) &&
                !DailyChallengeToken.existsInWorld && sessionType == SessionType.Infinite && _dailySpawnCount >= 20.0f)
			{
				_dailySpawnCount = 0.0f;
				newObstacle = (GameObject)Instantiate(Resources.Load("item_DailyChallenge", typeof(GameObject)));
			}
			else
            {
				newObstacle = (GameObject)Instantiate(Resources.Load("item_GoldFloor", typeof(GameObject)));
            }
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("DYNAMITE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Dynamite", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("PICKUP_TIME", StringComparison.OrdinalIgnoreCase))
		{
			// Time pickups are left out of Infinite sessions.
			if (sessionType == SessionType.Infinite)
				return null;

			newObstacle = (GameObject)Instantiate(Resources.Load("item_Time", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("PICKUP_INVINCIBLE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Potion", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("PICKUP_SPEED", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Speedup", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("BOOST_PAD", StringComparison.OrdinalIgnoreCase))
		{
            // Boost pads come in left, middle and right versions by lane, each with an ice
            // variant.
            if (isIce)
            {
                if (index == 0)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadLIce", typeof(GameObject)));
                if (index == 1)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadMIce", typeof(GameObject)));
                if (index == 2)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadRIce", typeof(GameObject)));
            }
            else
            {
                if (index == 0)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadL", typeof(GameObject)));
                if (index == 1)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadM", typeof(GameObject)));
                if (index == 2)
                    newObstacle = (GameObject)Instantiate(Resources.Load("item_BoostPadR", typeof(GameObject)));
            }

			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("GOLD2_FLOOR", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Ruby", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("GOLD_CEILING", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_GoldCeiling", typeof(GameObject)));
			newObstacle.GetComponent<CeilingGold>().SetOrder(GetNextSpriteLayer());
		}
		else if (type.Equals("DIAMOND", StringComparison.OrdinalIgnoreCase))
		{
            // With CHEAT_CURSED set, a diamond becomes a dark crystal when the roll is above 0.6,
            // a chance of 0.4.
            if (CHEAT_CURSED && UnityEngine.Random.value > 0.6f)
            {
                newObstacle = (GameObject)Instantiate(Resources.Load("item_DarkCrystal", typeof(GameObject)));
            }
            else
            {
                newObstacle = (GameObject)Instantiate(Resources.Load("item_Diamond", typeof(GameObject)));
            }
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("FAIRY_DIAMOND", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_FairyDiamond", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("DARK_CRYSTAL", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_DarkCrystal", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("PICKUP_LIFE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_ExtraLife", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("HOLE", StringComparison.OrdinalIgnoreCase))
		{
			if (isIce)
				newObstacle = (GameObject)Instantiate(Resources.Load("item_IceHole", typeof(GameObject)));
			else
				newObstacle = (GameObject)Instantiate(Resources.Load("item_Hole", typeof(GameObject)));

			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("PUDDLE", StringComparison.OrdinalIgnoreCase))
		{	
			return null;
		}
		else if (type.Equals("CHASM", StringComparison.OrdinalIgnoreCase))
		{
			if (isIce)
				newObstacle = (GameObject) Instantiate(Resources.Load("item_IceChasm", typeof(GameObject)));
			else
				newObstacle = (GameObject)Instantiate(Resources.Load("item_Chasm", typeof(GameObject)));

			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("STALGAMITE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Stalagmite", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("STALACTITE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Stalactite", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("FISSURE", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Fissure", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("SMALL_WEB", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_SmallWeb", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("SMALL_WEB_HIGH", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_SmallWebHigh", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("SMALL_WEB_LOW", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_SmallWebLow", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("MYSTERY_BOX", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_MysteryBox", typeof(GameObject)));
			// The mystery box takes two consecutive sprite layers.
			newObstacle.GetComponent<MysteryBox>().SetDepth(GetNextSpriteLayer(), GetNextSpriteLayer());
		}
		else if (type.Equals("SPIDER", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_Spider", typeof(GameObject)));

			Spider s = newObstacle.GetComponent<Spider>();
			s.SetMiderelZ(_miderelStartZ);
			s.SetSpiderOrder(GetNextSpriteLayer());
			s.SetOtherOrder(GetNextSpriteLayer());
		}
		else if (type.Equals("AFSKYLIA", StringComparison.OrdinalIgnoreCase) || type.Equals("AFSKYLIA_EASY", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_Afskylia", typeof(GameObject)));
			
			Skylla newSkylla = newObstacle.GetComponent<Skylla>();
			newSkylla.SetMiderelZ(_miderelStartZ);
			newSkylla.SetMagicOrder(GetNextSpriteLayer());
			newSkylla.SetSkyllaOrder(GetNextSpriteLayer());
			newSkylla.SetParticlesOrder(GetNextSpriteLayer());

			// In hard sessions the two Skylla dummies get x positions by lane, keeping the y and z
			// the new object has before the caller places it; otherwise the dummies are disabled.
			if (isHardSession)
			{
				if (index == 0)
				{
					newSkylla.SetDummyPos(1, new Vector3( 1.666f, newSkylla.transform.position.y, newSkylla.transform.position.z));
					newSkylla.SetDummyPos(2, new Vector3( 3.333f, newSkylla.transform.position.y, newSkylla.transform.position.z));
				}
				
				if (index == 1)
				{
					newSkylla.SetDummyPos(1, new Vector3(-1.666f, newSkylla.transform.position.y, newSkylla.transform.position.z));
					newSkylla.SetDummyPos(2, new Vector3( 1.666f, newSkylla.transform.position.y, newSkylla.transform.position.z));
				}
				
				if (index == 2)
				{
					newSkylla.SetDummyPos(1, new Vector3(-1.666f, newSkylla.transform.position.y, newSkylla.transform.position.z));
					newSkylla.SetDummyPos(2, new Vector3(-3.333f, newSkylla.transform.position.y, newSkylla.transform.position.z));
				}
			}
			else
			{
				newSkylla.DisableDummies();
			}
		}
		else if (type.Equals("SKYLLA_SPELL", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_SkyllaSpell", typeof(GameObject)));
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
		}
		else if (type.Equals("ROCKS", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject) Instantiate(Resources.Load("item_Rocks", typeof(GameObject)));

			FallingRocks fr = newObstacle.GetComponent<FallingRocks>();
			fr.SetMiderelZ(_miderelStartZ);

			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
			fr.SetRockOrder(GetNextSpriteLayer());
		}
		else if (type.Equals("WAGON_LEFT", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Mine_Cart_Left", typeof(GameObject)));

			MineCart mineCart = newObstacle.GetComponent<MineCart>();
			mineCart.SetMiderelZ(_miderelStartZ);
			
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
			// The track is a separate object, which ClearLevel and DestroyObstacle remove through
			// DestroyTrack.
			mineCart.track = (GameObject)Instantiate(Resources.Load("item_Track", typeof(GameObject)));
			mineCart.SetTrackOrder(GetNextSpriteLayer());
		}
		else if (type.Equals("WAGON_RIGHT", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_Mine_Cart_Right", typeof(GameObject)));

			MineCart mineCart = newObstacle.GetComponent<MineCart>();
			mineCart.SetMiderelZ(_miderelStartZ);
			
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
			mineCart.track = (GameObject)Instantiate(Resources.Load("item_Track", typeof(GameObject)));
			mineCart.SetTrackOrder(GetNextSpriteLayer());
		}
		else if (type.Equals("WAGON_STATIC", StringComparison.OrdinalIgnoreCase))
		{
			newObstacle = (GameObject)Instantiate(Resources.Load("item_StaticMineCart", typeof(GameObject)));

			MineCart mineCart = newObstacle.GetComponent<MineCart>();
			mineCart.SetMiderelZ(_miderelStartZ);
			
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
			mineCart.track = (GameObject)Instantiate(Resources.Load("item_Track", typeof(GameObject)));
			mineCart.SetTrackOrder(GetNextSpriteLayer());
		}
		else if (type.Contains("DON_KROKO"))
		{
			DonKroko dk = null;
			// Each pool variant loads the same pool prefab (ice or normal) and activates one pool
			// child; DON_KROKO2 behaves as DON_KROKO2_R.
			if (type.Equals("DON_KROKO1") || type.Equals("DON_KROKO"))
			{
				if (isIce)
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoIcePool", typeof(GameObject)));
				}
				else
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoPool", typeof(GameObject)));
				}
				dk = newObstacle.GetComponent<DonKroko>();
				dk.pool1.SetActive(true);
			}
			else if (type.Equals("DON_KROKO2_R") || type.Equals("DON_KROKO2"))
			{
				if (isIce)
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoIcePool", typeof(GameObject)));
				}
				else
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoPool", typeof(GameObject)));
				}
				dk = newObstacle.GetComponent<DonKroko>();
				dk.pool2R.SetActive(true);
			}
			else if (type.Equals("DON_KROKO2_L"))
			{
				if (isIce)
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoIcePool", typeof(GameObject)));
				}
				else
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoPool", typeof(GameObject)));
				}
				dk = newObstacle.GetComponent<DonKroko>();
				dk.pool2L.SetActive(true);
			}
			else if (type.Equals("DON_KROKO3"))
			{
				if (isIce)
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoIcePool", typeof(GameObject)));
				}
				else
				{
					newObstacle = (GameObject)Instantiate(Resources.Load("item_KrokoPool", typeof(GameObject)));
				}
				dk = newObstacle.GetComponent<DonKroko>();
				dk.pool3.SetActive(true);
			}
			else if (type.Equals("DON_KROKO_GROUND"))
			{
				newObstacle = (GameObject)Instantiate(Resources.Load("item_Kroko_Ground", typeof(GameObject)));
				dk = newObstacle.GetComponent<DonKroko>();
			}
			else
			{
				Debug.LogWarning("Kroko not recognized: " + type);

			}


			dk.SetMiderelZ(_miderelStartZ);
			newObstacle.GetComponent<SpriteRenderer>().sortingOrder = GetNextSpriteLayer();
			dk.SetPuddleOrder(GetNextSpriteLayer());
		}
		else
		{
			Debug.LogWarning("Obstacle not recognized: " + type);
		}
		
		// Shared setup for every created obstacle: fade flag, segment and lane indices, and the
		// Trench as parent.
		Obstacle obs = newObstacle.GetComponent<Obstacle>();
		obs.fadeIn = fade;
		obs.SetIndices(segIndex, index);

		newObstacle.transform.parent = SingletonMonoBehaviour<GameCore>.Instance.Trench;
		return newObstacle;
	}

	/// <summary>
	/// Plays the cave shake sound, shakes the camera tagged MainCamera and plays pebble particles
	/// in every placed segment that has them; Update calls it every 15 seconds of session time.
	/// </summary>
	public void WorldShake()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySound("CaveShake", false);
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCam>().ShakeCam(DECORATION_CHANCE);
		for (int i = 0; i < _segmentObjects.Count; i++)
		{
			PebbleParticles pebbleParticles = _segmentObjects[i].GetComponentInChildren<PebbleParticles>();
			if (pebbleParticles != null)
			{
				pebbleParticles.Play();
			}
		}
	}

	/// <summary>
	/// Destroys a cart's track first, then the object itself, and removes it from _obstacleObjects,
	/// which shifts later entries down by one; ShiftLevel steps its index back to make up for this.
	/// </summary>
	public void DestroyObstacle(GameObject obstacle)
	{
		MineCart mineCart = obstacle.GetComponent<MineCart>();
		if (mineCart != null)
		{
			mineCart.DestroyTrack();
		}

		int index = _obstacleObjects.IndexOf(obstacle);
		Destroy(_obstacleObjects[index]);
		_obstacleObjects.RemoveAt(index);
	}

	public int DistanceInMeters()
	{
		// Truncates toward zero; for example 75 units gives 37 meters.
		return (int)(_distanceMoved / 2.0f);
	}

	/// <summary>
	/// Inverse of DistanceInMeters; for example 37 meters gives 74 units.
	/// </summary>
	public float RealDistance(int meters)
	{
		return (float)(meters * 2);
	}

	/// <summary>
	/// Adds time to a timed session, leaving an untimed one (zero budget) unchanged. In Infinite
	/// mode the time left is capped at 120 seconds: a budget of 200 with 50 gone leaves 150, so the
	/// budget becomes 200 - 30 = 170. The wick is then recomputed and capped at 1.
	/// </summary>
	public void IncreaseTime(float val)
	{
		if (_timeForSession != 0)		// no time limit?
			_timeForSession += val;

		if (_timeForSession - _timePassed > 120f && sessionType == SessionType.Infinite)
			_timeForSession = _timeForSession - (_timeForSession - _timePassed - 120f);

		_maxWickSize = (_timeForSession / _maxTimeForSession);
		if (_maxWickSize > 1.0f)
			_maxWickSize = 1.0f;
	}

	/// <summary>
	/// Each call returns one less than the last, so -1, -2 and so on after a reset; objects created
	/// later sort behind earlier, nearer ones, and one row can use many layers.
	/// </summary>
	public int GetNextSpriteLayer()
	{
		return (_currentSpriteOrder -= 1);
	}

	/// <summary>
	/// Each call returns one more than the last, so 1, 2 and so on after ClearLevel.
	/// </summary>
	public int GetNextFloorLayer()
	{
		return ( _currentFloorOrder += 1);
	}

	/// <summary>
	/// Restarts chunk and segment counting at 0 and steps Easy to Medium to Hard; at Hard it
	/// reshuffles the hard modules instead. Empty is left unchanged.
	/// </summary>
	private void IncreaseDifficultyLevel()
	{
		_currentChunk = 0;
		_currentSegment = 0;
		_passedChunks = 0;

		if (_currentDifficulty == Difficulty.Easy)
			_currentDifficulty = Difficulty.Medium;

		else if (_currentDifficulty == Difficulty.Medium)
			_currentDifficulty = Difficulty.Hard;

		else if (_currentDifficulty == Difficulty.Hard)
			_currentLevel.ShuffleModules(_currentLevel.hardModules);
	}

	public Difficulty GetCurrentDifficulty()
	{
		return _currentDifficulty;
	}

	public int GetCurrentChunk()
	{
		return _currentChunk;
	}

	/// <summary>
	/// Clears the static chunk counters and terrain, which no Start method resets on its own.
	/// </summary>
	public static void ResetData()
	{
		_terrainChunksPassed = 0;
		_passedChunks = 0;
		_currentTerrain = Terrain.Cave;
	}

	public bool Started()
	{
		return _started;
	}

	/// <summary>
	/// Clears the placement stop, sets the chosen heading, moves the map back to the segment where
	/// the player stopped, then has GameCore reset the game with the current elapsed time and
	/// budget.
	/// </summary>
	public void SelectMazeMovementDirection(DPoint.Direction newDir)
	{
        _placeNoMore = false;
		_currentMap.ChooseDirection(newDir);

		_currentMap.SetCurrentSegment(_currentSegIndex);

		SingletonMonoBehaviour<GameCore>.Instance.ResetGame(_timePassed, _timeForSession);
	}

	/// <summary>
	/// Lets ShiftLevel scroll again after a maze stop.
	/// </summary>
	public void ContinueMaze()
	{
		_pauseShift = false;
	}

	public int CurrentMapPos()
	{
		return _currentSegIndex;
	}

	/// <summary>
	/// Outside a maze the heading is always UP.
	/// </summary>
	public DPoint.Direction CurrentDir()
	{
		if (_currentSessionType == SessionType.Maze)
			return _currentMap.currentDirection;

		return DPoint.Direction.UP;
	}

	/// <summary>
	/// With no segments placed it asks the map or level for the terrain; otherwise the front
	/// segment's tag decides, ignoring case, with Castle read as Stone and any other tag as Cave.
	/// </summary>
	public Terrain MiderelCurrentTerrain()
	{
		if (_segmentObjects.Count == 0)
		{
			if (_currentSessionType == SessionType.Maze)
			{
				return _currentMap.currentTerrain;
			}

			return _currentLevel.CurrentPosTerrain(_currentChunk, _currentSegIndex, _currentDifficulty);
		}
		else
		{
			SegmentObject seg = _segmentObjects[0].GetComponent<SegmentObject>();
			if (seg.tag.Equals("Cave", StringComparison.OrdinalIgnoreCase))
				return Terrain.Cave;
			
			if (seg.tag.Equals("Lava", StringComparison.OrdinalIgnoreCase))
				return Terrain.Lava;
			
			if (seg.tag.Equals("Castle", StringComparison.OrdinalIgnoreCase))
				return Terrain.Stone;
			
			if (seg.tag.Equals("Ice", StringComparison.OrdinalIgnoreCase))
				return Terrain.Ice;
			
			return Terrain.Cave;
		}
	}

	/// <summary>
	/// Map index of the front segment; at least one segment must be placed.
	/// </summary>
	public int MiderelCurrentSegmentIndex()
	{
		SegmentObject seg = _segmentObjects[0].GetComponent<SegmentObject>();
		return seg.index;
	}

	/// <summary>
	/// Only acts during a running Challenge. A Complete or Fail result stops the session first, so
	/// later updates are ignored, then records completion and sets LastSessionWon on success, cuts
	/// sounds, hides the HUD, pushes the result panel, ends the session and resets the challenge.
	/// </summary>
	public void UpdateChallenge(Challenge.ChallengeObjectiveType objective,  Obstacle.ObstacleType obstacle,  int count, bool overwrite = false)
	{
		if (_currentSessionType == SessionType.Challenge && _currentChallenge != null && _started)
		{
			Challenge.ChallengeResult result = _currentChallenge.UpdateChallenge(objective, obstacle, count, overwrite);
			if (result == Challenge.ChallengeResult.Complete)
			{
				_started = false;
				SingletonMonoBehaviour<User>.Instance.SetChallengeComplete(_currentChallenge.challengeNum - 1);

				LastSessionWon = true;

				SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
				SingletonMonoBehaviour<HUD>.Instance.Hide();

				SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushChallengeSucceeded(CurrentChallengeData(true));
				SingletonMonoBehaviour<GameCore>.Instance.EndGameSession(DistanceInMeters(), 0, 0, 0, _currentDifficulty, 0, -1, DPoint.Direction.NONE, Terrain.Cave);

				_currentChallenge.ResetChallenge();
			}
			else if (result == Challenge.ChallengeResult.Fail)
			{
				_started = false;

				SingletonMonoBehaviour<AudioManager>.Instance.CutSounds();
				SingletonMonoBehaviour<HUD>.Instance.Hide();

				SingletonMonoBehaviour<BelroVel.MenuController>.Instance.PushChallengeFailed(CurrentChallengeData(false));
				SingletonMonoBehaviour<GameCore>.Instance.EndGameSession(DistanceInMeters(), 0, 0, 0, _currentDifficulty, 0, -1, DPoint.Direction.NONE, Terrain.Cave);

				_currentChallenge.ResetChallenge();
			}
		}
	}

	/// <summary>
	/// One entry per objective with its description and completion; forceSuccess marks every
	/// objective complete, as the success panel expects.
	/// </summary>
	public BelroVel.MenuPanelChallengeSucceeded.Challenge[] CurrentChallengeData(bool forceSuccess = false)
	{
		BelroVel.MenuPanelChallengeSucceeded.Challenge[] challenge = new BelroVel.MenuPanelChallengeSucceeded.Challenge[_currentChallenge.numObjectives];
		for (int i = 0; i < _currentChallenge.numObjectives; i++)
		{
			challenge[i] = new BelroVel.MenuPanelChallengeSucceeded.Challenge(_currentChallenge.objectives[i].description, forceSuccess ? true: _currentChallenge.objectives[i].objectiveComplete);
		}
		return challenge;
	}

	/// <summary>
	/// Null unless a Challenge session has a challenge set.
	/// </summary>
	public Challenge CurrentChallenge()
	{
		if (_currentSessionType == SessionType.Challenge && _currentChallenge != null)
			return _currentChallenge;

		return null;
	}

	/// <summary>
	/// Resets the challenge only during a Challenge session that has one.
	/// </summary>
	public void ResetChallenge()
	{
		if (_currentSessionType == SessionType.Challenge && _currentChallenge != null)
		{
			_currentChallenge.ResetChallenge();
		}
	}

	public float TimeForSession()
	{
		return _timeForSession;
	}

	/// <summary>
	/// Only maze tracks are flagged; other modes ignore the call.
	/// </summary>
	public void SetDontSpawn(int segIndex, int trackIndex)
	{
		if (_currentSessionType == SessionType.Maze)
			_currentMap.SetTrackDontSpawn(segIndex, trackIndex, true);
	}

	public void SetStarted(bool started)
	{
		_started = started;
	}

	/// <summary>
	/// Picks one of four localised comments from the band the value falls in: up to 50, up to 100,
	/// up to 200, or above; for example 120 gives an above-average comment.
	/// </summary>
	public static string GetAppropriateScoreComment(int score)
	{
		string message = string.Empty;

		// The integer Range excludes its upper bound, so rand is 0 to 3 and every case below is
		// reached.
		var rand = UnityEngine.Random.Range(0, 4);
		
		if (score <= 50)
		{
			switch (rand)
			{
				case 0:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenWorst1.ToString());
					break;
				case 1:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenWorst2.ToString());
					break;
				case 2:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenWorst3.ToString());
					break;
				case 3:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenWorst4.ToString());
					break;
			}
		}
		else if (score <= 100)
		{
			switch (rand)
			{
				case 0:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBelowAvarage1.ToString());
					break;
				case 1:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBelowAvarage2.ToString());
					break;
				case 2:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBelowAvarage3.ToString());
					break;
				case 3:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBelowAvarage4.ToString());
					break;
			}
		}
		else if (score <= 200)
		{
			switch (rand)
			{
				case 0:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenAboveAvarage1.ToString());
					break;
				case 1:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenAboveAvarage2.ToString());
					break;
				case 2:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenAboveAvarage3.ToString());
					break;
				case 3:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenAboveAvarage4.ToString());
					break;
			}
		}
		else
		{
			switch (rand)
			{
				case 0:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult1.ToString());
					break;
				case 1:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult2.ToString());
					break;
				case 2:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult3.ToString());
					break;
				case 3:
					message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult4.ToString());
					break;
			}
		}
		
		return message;
	}

	/// <summary>
	/// Always picks one of the four best-result comments, whatever the result.
	/// </summary>
	public static string GetInappropriateScoreComment()
	{
		var rand = UnityEngine.Random.Range(0, 4);
		string message = string.Empty;
		
		switch (rand)
		{
			case 0:
				message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult1.ToString());
				break;
			case 1:
				message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult2.ToString());
				break;
			case 2:
				message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult3.ToString());
				break;
			case 3:
				message = SingletonMonoBehaviour<LocalisationManager>.Instance.GetLocalisation(LocalisationEnum.resultsScreenBestResult4.ToString());
				break;
		}
		
		return message;
	}

	/// <summary>
	/// Lane 0 is x = -1, lane 1 is x = 0 and lane 2 is x = 1; any other index falls back to the
	/// middle lane.
	/// </summary>
	public float LanePos(int index)
	{
		switch (index)
		{
			case 0:
				return -1.0f;
			case 1:
				return 0.0f;
			case 2:
				return 1.0f;
			default:
				return 0.0f;
		}
	}

	/// <summary>
	/// Zero-based number of the current challenge or maze; Infinite sessions return 0.
	/// </summary>
	public int CurrentSessionNum()
	{
		if (sessionType == SessionType.Challenge)
		{
			return _currentChallenge.challengeNum - 1;
		}
		else if (sessionType == SessionType.Maze)
		{
			return _mapNum - 1;
		}
		return 0;
	}
    
    /// <summary>
    /// Read in _InstantiateObstacle, where it lets diamonds turn into dark crystals.
    /// </summary>
    public static bool CHEAT_CURSED = false;
    public static bool CHEAT_BOOST_PAD = false;

	/// <summary>
	/// Budget minus elapsed time, negative once the clock has run out; with a zero budget it is
	/// minus the elapsed time.
	/// </summary>
	public float TimeRemaining()
	{
		return _timeForSession - _timePassed;
	}
}
