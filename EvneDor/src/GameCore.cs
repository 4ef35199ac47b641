/*
 * Runs the game's top-level flow: it tracks the current game state, chooses what kind of level to
 * play and owns a GameSession component on its own GameObject that runs each level. The StartGame
 * overloads set the level type and a one-based level number, then call StartGame(), which resets
 * menus, audio, decorations, lives and time and calls Restart. Restart replaces the GameSession
 * and moves to STATE_RUNNING, which builds the level in GenerateLevel and initialises the player.
 * While running, Update scrolls the level by player speed times frame time. EndGameSession either
 * saves distance, clock, lives, chunk and terrain for the next scene load or wipes them through
 * ResetGameSession.
 */
using UnityEngine;
using System;
using P31.ObserverPattern;
using BelroVel;

public class GameCore : SingletonMonoBehaviour<GameCore>
{
	/// <summary>
	/// Baseline session length in seconds. Maze and challenge limits add (startTimePerSession -
	/// DEFAULT_START_TIME) as bonus time, so with 75 seconds bought a maze gets 15 extra seconds on
	/// top of its completionTime.
	/// </summary>
	public const float DEFAULT_START_TIME = 60f;

	/// <summary>
	/// In this class only STATE_RUNNING triggers work: level generation in UpdateState and level
	/// scrolling in Update. STATE_SHOW_MENU and STATE_DEATH are assigned here with no further
	/// action.
	/// </summary>
	public enum GameState
	{
		STATE_SHOW_LOGO = 0,			// First run initialisation.
		STATE_TRANSITION_TO_MENU,		// Brief transitional state between the logo and the menu.
		STATE_SHOW_MENU,				// Display the menu.
		STATE_SHOW_START_GAME_ANIMATION,// Transition from the menu into the game (includes level setup).	
        STATE_RUNNING,					// Running and playing the game.
		STATE_PAUSED,					// Transition to the menu.
		STATE_SHOW_MAP,					// Jump into choosing the map for the level.
		STATE_ENDGAME,					// The game is in a state of unwind right now.
		STATE_DEATH,					// The player character has stumbled and now a screen should be shown for it.
		STATE_LEAVING,					// Cleaning up all the objects before leaving the scene.
		STATE_MINIGAME,					// No longer in game, in a minigame
	};
	
	/// <summary>
	/// Folder name under "Maze Binary/" in Resources, used to build the maze path for MAZE levels.
	/// </summary>
	public string mazePackage;

	public enum LevelType
	{
		MAZE = 0,
		INFINITE_EASY,
		INFINITE_HARD,

		CHALLENGE
	};
	
	public LevelType _currentLevelType;
	
	/// <summary>
	/// Stored one-based: every StartGame overload adds 1 to the caller's number, so 0 loads
	/// "maze01" or challenge index 0.
	/// </summary>
	public int _levelNum;
	
	public Transform Trench = null;
	
	/// <summary>
	/// Together with _died and _mapLevel, this decides in OnLevelWasLoaded whether a scene load
	/// resumes the stored maze or rebuilds the level. Only ResetGame clears both flags, and that is
	/// the only path to ResumeMap.
	/// </summary>
	private bool _restart = true;

	private Camera gameCam = null;
	
	private RMPlayer Miderel = null;
	
	/// <summary>
	/// Lives handed to the player when a level is generated. They are refilled from User.itemLives
	/// on StartGame and ResetGameSession, and carried over by EndGameSession when lives remain.
	/// </summary>
	private int _miderelLives = 5;
	
	private GameState _currentState;

	private GameSession _currentSession;
	
	private int _currentChunk = 0;
	
	private bool _died = false;
	
	private GameSession.Terrain _currentTerrain;
	
	private int _currentSegIndex = -1;
	
	private CompositeLevel _currentLevel;
	
	private CompositeMap _currentMap;
	
	/// <summary>
	/// Set true only when a MAZE level is generated. It is required before ResumeMap is chosen.
	/// </summary>
	private bool _mapLevel = false;
	
	private GameSession.Difficulty _currentDifficulty = GameSession.Difficulty.Easy;
	
	private int _persistantPlayerGold = 0;
	
	/// <summary>
	/// Distance saved at death with lives left and passed back into StartSession or StartChallenge
	/// on the next build.
	/// </summary>
	private int _persistantDistance = 0;
	
	[SerializeField]
	public float startTimePerSession = DEFAULT_START_TIME;
	
	/// <summary>
	/// Saved session clock. ResumeMap reads it directly, while GenerateLevel starts from 0 and
	/// computes fresh limits.
	/// </summary>
	private float _remainingTime = 0;
	
	private float _passedTime = 0;
	
	public bool onlyUseNewModules = false;
	
	private int _mapNum = 0;
	
	private int _mapPackage = 0;
	
	private DPoint.Direction _currentDir = DPoint.Direction.NONE;
	
	private ChallengeCollection _challengesCollection;

	private AudioClip _gameMusic = null;

	/// <summary>
	/// Stops level scrolling in Update without touching Time.timeScale, so timers driven by scaled
	/// time keep running.
	/// </summary>
	private bool _gameplayPause = false;

	public GameState currentState
	{
		get{ return _currentState; }
		set{ _currentState = value; }
	}
	
	public void ResetChallengesLocalisation()
	{
		_challengesCollection.ResetLocalisation();
	}
	
	public int challengeCount
	{
		get{ return _challengesCollection.allChallenges.Count; } 
	}
	
	public ChallengeCollection challengeCollection
	{
		get{ return _challengesCollection; }
	}
	
	/// <summary>
	/// Returns false without starting when the package has no mazelist resource. The package name
	/// picks the type case-insensitively: "levelModules" gives hard infinite, "levelModules_Easy"
	/// gives easy infinite, and any other name gives a maze.
	/// </summary>
	public bool StartGame(string mazePackage, int levelNum)
	{
		this.mazePackage = mazePackage;

        if (!MazePackageExists(mazePackage))
        {
            Debug.LogError ("[Game Core] Requested maze packages does not exist.");
            return false;
        }
        
        if (mazePackage.Equals("levelModules", StringComparison.OrdinalIgnoreCase))
        	_currentLevelType = LevelType.INFINITE_HARD;
        else if (mazePackage.Equals("levelModules_Easy", StringComparison.OrdinalIgnoreCase))
        	_currentLevelType = LevelType.INFINITE_EASY;
        else
        	_currentLevelType = LevelType.MAZE;
		
		_levelNum = levelNum + 1;
		StartGame ();
		
		return true;
	}
	
	public void StartGame (LevelType type, int levelnum = 0)
	{
		_currentLevelType = type;
		_levelNum = levelnum + 1;
		
		StartGame ();
	}
	
	/// <summary>
	/// Common entry point. It tears down menus, the death scene and any minigame, takes lives and
	/// time from the user's items, clears the old level, then Restart builds the new one.
	/// </summary>
	public void StartGame()
	{
		MenuController.Instance.ClearPanels (true);
		MenuController.Instance.ClearNotifications ();
		
		// Start music!
		AudioManager.Instance.PlayMusic (_gameMusic);
		
		if(User.Instance.autoPotion)
		{
			User.Instance.superInvincible = true;
		}
		
		EnableGameCam (true);
		
		DeathController.Instance.EndDeathScene ();
		MinigameManager.Instance.EndMinigame ();
		
		AudioManager.Instance.PlayMusic (_gameMusic);
		
		MenuController.Instance.TransitionInHead ();
		
		_miderelLives = (int)User.Instance.itemLives;
		
		// The cast truncates the item time to whole seconds before it is used as the session
		// length.
		startTimePerSession = (int)User.Instance.itemTime;
		
		DecorationsManager.Instance.DeactivateAll ();
		
		if(_currentSession != null)
		{
			_currentSession.ClearLevel ();
		}
		
		_restart = true;
		
		Restart ();
	}
	
	public bool MazePackageExists(string package)
	{
		// A package counts as present only when its mazelist asset loads.
		return Resources.Load ("Maze Binary/" + package + "/mazelist") != null;
	}
	
	/// <summary>
	/// Returns to the menu: clears the level and session data, hides the game camera and HUD, and
	/// resets Time.timeScale to 1 so a paused game does not stay frozen in the menu.
	/// </summary>
	public void BackToMenu()
	{
		AudioManager.Instance.CutSounds();
		StatsObserver.UpdateMetrics ();

		DecorationsManager.Instance.DeactivateAll ();
		MenuController.Instance.ClearNotifications();

		if(_currentSession != null)
		{
			_currentSession.ClearLevel ();	
		}
		
		DeathController.Instance.EndDeathScene ();
		MinigameManager.Instance.EndMinigame ();

		ResetGameSession ();
		EnableGameCam (false);
		
		HUD.Instance.Hide ();
		
		_currentState = GameState.STATE_SHOW_MENU;
		Time.timeScale = 1f;
		
		Destroy(gameObject.GetComponent<GameSession>());
		AudioManager.Instance.PlayMusic (AudioManager.Instance.menuMusic); 
	}

	void Start () 
	{
		_gameMusic = Resources.Load("Music/Music01") as AudioClip;
		
		_remainingTime = 0;
		
		_currentChunk = 0;

		//The maze filepath is to be set by the menu, along with the initial game state.
		_currentState = GameState.STATE_SHOW_MENU;
	
		_currentDifficulty = GameSession.Difficulty.Easy;
		_mapLevel = false;
		
		_challengesCollection = new ChallengeCollection();
		_challengesCollection.InitChallenges();
	}
	
	/// <summary>
	/// Needs _currentSession and Miderel to be set. A waiting player gets navigation instead of
	/// movement controls, and maze sessions also show the map.
	/// </summary>
	public void ResetHUD()
	{
		if(_currentSession.sessionType == GameSession.SessionType.Maze)
		{
			HUD.Instance.map = true;
		}
		
		if (Miderel.IsWaiting ())
		{
			HUD.Instance.controlls = false;
			HUD.Instance.navigation = true;
			HUD.Instance.header = true;
		}
		else
		{
			HUD.Instance.controlls = true;
			HUD.Instance.navigation = false;
			HUD.Instance.header = true;
		}
	}

	public void PlayGameMusic()
	{
		AudioManager.Instance.PlayMusic (_gameMusic);
	}

	/// <summary>
	/// Finds the player and camera lazily, then swaps the GameSession component for a new one after
	/// resetting score and stats. Entering STATE_RUNNING through UpdateState is what generates the
	/// level.
	/// </summary>
	public void Restart()
	{
		if(Miderel == null)
		{
			try
			{
				// A missing player leaves Miderel null and GenerateLevel will then fail on its first
				// use.
				Miderel = GameObject.FindGameObjectWithTag("Player").GetComponent<RMPlayer>();
			}
			catch{}
		}
		
		if(gameCam == null)
		{
			gameCam = Camera.main;
		}
		
		Destroy (gameObject.GetComponent<GameSession>());
		ScoreObserver.ResetScore();
		StatsObserver.Reset();
		_currentSession = gameObject.AddComponent<GameSession>();

		
		DecorationsManager.Instance.InstantiateDecorations();
		UpdateState(GameState.STATE_RUNNING);
	}

	/// <summary>
	/// Continues the stored maze instead of regenerating it. It passes the saved clock with a limit
	/// of completionTime + 60 and keeps the player's current lives. It sets the state directly, so
	/// UpdateState and GenerateLevel do not run.
	/// </summary>
	public void ResumeMap()
	{
		Miderel = GameObject.FindGameObjectWithTag("Player").GetComponent<RMPlayer>();
		
		if(gameCam == null)
		{
			gameCam = Camera.main;
		}
		
		DecorationsManager.Instance.InstantiateDecorations();
		
		_currentSession.StartMap(_currentMap, false, _mapNum, -1, Miderel.MiderelZ (), _passedTime, _remainingTime, _currentMap.completionTime + DEFAULT_START_TIME, Miderel, _currentDifficulty, 
		                         _currentChunk, false, DPoint.Direction.NONE, -1);
		Miderel.InitialiseMiderel(_currentSession, Miderel.lives, false, false);
		
		_currentState = GameState.STATE_RUNNING;
	}
	
	/// <summary>
	/// Only STATE_RUNNING does work. A speed of 8 on a 0.02 s frame shifts the level 0.16 units;
	/// with timeScale 0, deltaTime is 0, so SetPaused also halts scrolling.
	/// </summary>
	void Update ()
	{
		switch (_currentState) 
		{
			case GameState.STATE_SHOW_MENU :
			    break;
			
			case GameState.STATE_RUNNING :			
			if (_currentSession != null && !_gameplayPause) 
			{
				// Move the level block.
				_currentSession.ShiftLevel (Miderel.MiderelSpeed () * Time.deltaTime, gameCam);
			} 
			break;
		}
	}
	
	/// <summary>
	/// Scene index 1 is treated as the game scene and index 2 as the death scene. ReloadGame sets
	/// STATE_RUNNING before loading, so the index-1 branch goes on to restart or resume.
	/// </summary>
	void OnLevelWasLoaded (int iLevel)
	{
		// The game is starting up. (Not the game scene, it's already starting)
		if (iLevel == 1)
		{
			Trench = GameObject.FindGameObjectWithTag("Trench").transform;
		}

		if (iLevel == 1 && _currentState == GameState.STATE_RUNNING)
		{
			AudioManager.Instance.PlayMusic(_gameMusic);
					
			// A fresh start, a non-maze level or a death always rebuilds. Only a maze with both
			// flags cleared by ResetGame resumes.
			if (!_mapLevel || _restart || _died)
			{
				Restart();
			}
			else
			{
				ResumeMap();
			}
		}
		if (iLevel == 2)
		{
			AudioManager.Instance.CutMusic();
			_currentState = GameState.STATE_DEATH;
		}
	}

	/// <summary>
	/// Stores the given clock, clears the level and both flags, then reruns the scene-1 handler
	/// directly without loading a scene. In STATE_RUNNING with a maze level this leads to
	/// ResumeMap.
	/// </summary>
	public void ResetGame(float passedTime, float timeForSession)
	{
		_remainingTime = timeForSession;
		_passedTime = passedTime;
		DecorationsManager.Instance.DeactivateAll();
		
		if(_currentSession != null)
		{
			_currentSession.ClearLevel ();
		}
		
		_restart = false;
		_died = false;
		OnLevelWasLoaded(1);
	}

	/// <summary>
	/// Each switch to STATE_RUNNING generates a level, so calling this again while running builds
	/// another one.
	/// </summary>
	public void UpdateState( GameState newState )
	{
		_currentState = newState;
		switch( _currentState ) 
		{
			case GameState.STATE_RUNNING :
					// Build the level. Once!
			GenerateLevel (_currentLevelType, _levelNum);
			break;
		}
	}
	
	/// <summary>
	/// Input is ignored unless the game is running and the map is closed.
	/// </summary>
	public void HandleInput( InputCommand command )
	{
		if (_currentState == GameState.STATE_RUNNING && !MenuController.Instance.mapOpen)
		{
			if (command is MoveLeft)
			{
				Miderel.MoveLeft();
			}
			else if (command is MoveRight)
			{
				Miderel.MoveRight();
			}
			
			if (command is Jump)
			{
				Miderel.Jump();
			}
			
			if (command is Down)
			{
				Miderel.MoveDown();
			}
		}
	}
	
		
	// Load up a level and play it.
	private void GenerateLevel( LevelType levelType, int levelNum )
	{
		// Pads the level number to two digits: 7 becomes "07", while 12 stays "12".
		string levelNumString = (levelNum < 10 ? "0" + levelNum : levelNum + "");
		string packageName = string.Empty;
		
		bool infinite = false;
		
		Miderel.ResetDust();
		
		switch( levelType )
		{
			case LevelType.MAZE :
				_mapNum = levelNum;
				_mapPackage = 0;
				packageName = packageName + mazePackage + "/maze" + levelNumString;
				
				_currentMap = LevelInterpreter.GenerateMazeLevel (packageName);
				_currentMap.ForcePadding ();
				// The session starts at 0 seconds. With completionTime 90 and 70 seconds bought,
				// the limit is 90 + 10 = 100, and the other time value is 90 + 60 = 150.
				_currentSession.StartMap(_currentMap, false, _mapNum, -1, Miderel.MiderelZ(), 0, _currentMap.completionTime + (startTimePerSession - DEFAULT_START_TIME), 
					_currentMap.completionTime + DEFAULT_START_TIME, Miderel, _currentDifficulty, _currentChunk, true, _currentDir, _currentSegIndex);
				
				infinite = false;
				_mapLevel = true;
				break;
			case LevelType.INFINITE_HARD :
				packageName += "levelModules/";
				
				// The hard package passes false as the last flag where the easy one passes true,
				// and only the hard build sets foot dust.
				_currentLevel = LevelInterpreter.GenerateCompositeLevel(packageName, "easy/easy_", "medium/medium_", "hard/hard_", false);
				_currentLevel.ForcePadding ();
				infinite = true;
				_mapLevel = false;
				
				SetMiderelFootDust();
				
				_currentSession.StartSession(_currentLevel, true, _restart, _persistantDistance, Miderel.MiderelZ (), 0, startTimePerSession, startTimePerSession + DEFAULT_START_TIME, Miderel, _currentDifficulty, _currentChunk, _currentTerrain);
				break;
			case LevelType.INFINITE_EASY :
				packageName += "levelModules_Easy/";
				
				_currentLevel = LevelInterpreter.GenerateCompositeLevel(packageName, "easy/easy_", "medium/medium_", "hard/hard_", true);
				_currentLevel.ForcePadding ();
				infinite = true;
				_mapLevel = false;
				
				_currentSession.StartSession(_currentLevel, false, _restart, _persistantDistance, Miderel.MiderelZ (), 0, startTimePerSession, startTimePerSession + DEFAULT_START_TIME, Miderel, _currentDifficulty, _currentChunk, _currentTerrain);
				break;
			case LevelType.CHALLENGE :
				// Converts the one-based _levelNum back to the collection index. An index outside
				// allChallenges throws.
				int index = levelNum - 1;
				
				_currentLevel = _challengesCollection.allChallenges[index];
				_currentLevel.ForcePadding ();
				
				// A challenge without a time limit (timeToComplete 0) stays untimed, whatever time was bought.
				_currentSession.StartChallenge(_challengesCollection.allChallenges[index], false, _restart, _persistantDistance, Miderel.MiderelZ (), 0, 
					_challengesCollection.allChallenges[index].timeToComplete == 0 ? 0 : _challengesCollection.allChallenges[index].timeToComplete + (startTimePerSession - DEFAULT_START_TIME), 
					_challengesCollection.allChallenges[index].timeToComplete + DEFAULT_START_TIME, Miderel, _currentChunk);
				// Only timed challenges are set up as infinite for the player.
				infinite = (_challengesCollection.allChallenges[index].timeToComplete != 0);
				
				_mapLevel = false;
				break;
		}

		// Runs after every branch, so the player always starts with _miderelLives and is bound to
		// the session just configured.
		Miderel.InitialiseMiderel(_currentSession, _miderelLives, infinite, true);
	}

	public void ReloadGame()
	{
		_currentState = GameState.STATE_RUNNING;
		Application.LoadLevel("GameScene");
	}
	
	/// <summary>
	/// Picks up after the death screen in the same scene: it re-enables the camera, resets the
	/// player, rebuilds the HUD from the session type and waiting state, then resets the session.
	/// Time.timeScale is left unchanged.
	/// </summary>
	public void ResumeSession()
	{
		_currentState = GameState.STATE_RUNNING;

		_gameplayPause = false;
		PlayGameMusic ();
		
		gameCam.GetComponent<Camera> ().enabled = true;
		Miderel.ResetState();
		
		HUD.Instance.header = true;
		
		if (_currentSession.sessionType == GameSession.SessionType.Maze)
			HUD.Instance.map = true;
		
		if (Miderel.IsWaiting())
			HUD.Instance.navigation = true;
		else
			HUD.Instance.controlls = true;

		HUD.Instance.lives = Miderel.lives;
		
		DeathController.Instance.EndDeathScene ();
		
		HUD.Instance.Show ();
		
		_currentSession.ResetSession();
	}
	
	/// <summary>
	/// Stops the session and hides the game camera without saving anything for a resume.
	/// </summary>
	public void EndGameSession()
	{
		StatsObserver.UpdateMetrics ();
		_currentSession.StopSession();
		_currentState = GameState.STATE_DEATH;
		gameCam.GetComponent<Camera>().enabled = false;
	}
	
	/// <summary>
	/// With lives left, it saves position, clock, difficulty, chunk, direction, segment and
	/// terrain. Because _died is set, the next scene-1 load rebuilds through Restart, and
	/// GenerateLevel passes these saved values back in. With zero lives, everything is wiped.
	/// </summary>
	public void EndGameSession(int distance, int livesLeft, float timeForSession, float passedTime, GameSession.Difficulty difficulty, 
		int currentChunk, int segIndex = -1, DPoint.Direction dir = DPoint.Direction.NONE, GameSession.Terrain terrain = GameSession.Terrain.Cave)
	{
		StatsObserver.UpdateMetrics ();
		_currentSession.StopSession();
		_currentState = GameState.STATE_DEATH;
		gameCam.GetComponent<Camera>().enabled = false;
		
		// Setup for resume
		if (livesLeft != 0)
		{
			_persistantDistance = distance;
			_remainingTime = timeForSession;
			_passedTime = passedTime;
			_miderelLives = livesLeft;
			_currentDifficulty = difficulty;
			_currentChunk = currentChunk;
			_currentDir = dir;
			_currentSegIndex = segIndex;
			_restart = false;
			_died = true;
			_currentTerrain = terrain;
		}
		else
		{ // Setup for complete restart
			ResetGameSession();
		}
	}
	
	/// <summary>
	/// Does nothing when there is no session. Otherwise it returns the saved fields to their
	/// starting values, clears the static and level data, marks the next run as a fresh start and
	/// removes the GameSession component.
	/// </summary>
	public void ResetGameSession()
	{
		if(_currentSession == null)
		{
			return;
		}
		
		_persistantDistance = 0;
		_remainingTime = 0;
		_passedTime = 0;
		_miderelLives = (int)User.Instance.itemLives;
		_currentChunk = 0;
		_currentDifficulty = GameSession.Difficulty.Easy;
		_currentDir = DPoint.Direction.NONE;
		_currentTerrain = GameSession.Terrain.Cave;
		_currentSegIndex = -1;
		
		GameSession.ResetData ();
		_currentSession.ClearLevel ();
		DecorationsManager.Instance.DeactivateAll();
		
		_restart = true;
		_died = true;
		_currentSession.ResetChallenge();
		
		Destroy (gameObject.GetComponent<GameSession>());
	}
	
	public int GetPersistantGold()
	{
		return _persistantPlayerGold;
	}
	/// <summary>
	/// The multiplier is applied and truncated separately for the user and for the persistent
	/// total. For example, val 3 with a multiplier of 1.5 adds 4 to each.
	/// </summary>
	public void IncrPersistantGold(int val)
	{
		User.Instance.IncrementGold((int)(val * User.Instance.itemGoldMultiplier));
		HUD.Instance.gold = User.Instance.numGold;
		_persistantPlayerGold += (int) (val * User.Instance.itemGoldMultiplier);
	}
	
	public int GetNextSessionSpriteLayer()
	{
		return _currentSession.GetNextSpriteLayer();
	}
	public bool SessionHasStarted()
	{
		return _currentSession.Started();
	}
	
	public void UpdateChallenges(Challenge.ChallengeObjectiveType objective, Obstacle.ObstacleType obstacle, int count, bool overwrite = false)
	{
		_currentSession.UpdateChallenge(objective, obstacle, count, overwrite);
	}
	
	public float MiderelCurrentSpeed()
	{
		return Miderel.runSpeed;
	}
	
	public int CurrentMapPackage()
	{
		return _mapPackage;
	}
	
	/// <summary>
	/// Stops or restarts the session timer through its started flag, leaving scrolling and
	/// timeScale as they are.
	/// </summary>
	public void PauseTimer(bool pause)
	{
		_currentSession.SetStarted(!pause);
	}
	
	/// <summary>
	/// Toggles the pause: a timeScale of exactly 1 pauses, and any other value unpauses.
	/// </summary>
	public void Pause()
	{
		SetPaused (Time.timeScale == 1);
	}
	
	/// <summary>
	/// Pausing hides every HUD part. Unpausing restores the header, the map for mazes, and
	/// navigation or controls depending on whether the player is waiting, then unpauses the player.
	/// Pausing itself does not call Miderel.SetPaused.
	/// </summary>
	public void SetPaused(bool pause)
	{
		Time.timeScale = (pause ? 0 : 1);

		if (pause)
		{
			HUD.Instance.header = false;
			HUD.Instance.navigation = false;
			HUD.Instance.controlls = false;
			HUD.Instance.map = false;
		}
		else
		{
			HUD.Instance.header = true;
			
			if(_currentSession.sessionType == GameSession.SessionType.Maze)
			{
				HUD.Instance.map = true;
			}
			
			if (Miderel.IsWaiting())
			{
				HUD.Instance.navigation = true;
			}
			else
			{
				HUD.Instance.controlls = true;
			}
			Miderel.SetPaused(false);
		}
	}
	
	/// <summary>
	/// Freezes scrolling and the player while timeScale stays as it is. Unpausing goes through
	/// SetPaused(false), which also forces timeScale to 1.
	/// </summary>
	public void SetPausedSansTimer(bool pause)
	{
		_gameplayPause = pause;
		Miderel.SetPaused(pause);
		if(!pause)
		{
			SetPaused (false);
		}
	}

	public void SetGameplayPause(bool pause)
	{
		_gameplayPause = pause;
	}
	
	public void WorldShake()
	{
		_currentSession.WorldShake();
	}
	
	public bool CurrentSessionHardMode()
	{
		return _currentSession.isHardSession;
	}
	
	public void ShowMap()
	{
		_currentSession.ShowMap(false);
	}
	
	/// <summary>
	/// Falls back to the object tagged MainCamera when no camera is cached, and does nothing if
	/// none is found.
	/// </summary>
	public void EnableGameCam(bool enable)
	{
		if (gameCam == null)
		{
			gameCam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}
		if (gameCam == null)
		{
			return;
		}
		
		gameCam.GetComponent<Camera> ().enabled = enable;
	}
	
	public int[] NumMazesPerPackage()
	{
		// The counts are returned in a fixed order of three package names.
		return new int[] { NumMazes ("LodestoneLabyrinth"), NumMazes ("CastleScylla"), NumMazes ("HyperboreanHeights") };
	}
	
	/// <summary>
	/// Counts consecutive numbered mazes from maze01 and stops at the first missing one. With
	/// maze01 to maze03 present, the loop breaks at i = 4 and returns 3. Numbers above 9 are not
	/// padded, so 100 becomes "maze100".
	/// </summary>
	public int NumMazes(string package)
	{
		if (!MazePackageExists(package))
		{
			return 0;
		}
		
		string curPath = "Maze Binary/" + package;
		
		int i = 1;
		while (true)
		{
			string mazeNumStr = i.ToString();
			
			if (i <= 9)
			{
				mazeNumStr = "0" + mazeNumStr;
			}
			
			string curMaze = curPath + "/maze" + mazeNumStr;
			
			if (Resources.Load (curMaze) == null)
				break;
			i++;
		} 
		return i - 1;
	}
	
	/// <summary>
	/// Uses the same two-digit padding as NumMazes, with the path relative to the maze folder as
	/// GenerateLevel builds it.
	/// </summary>
	public CompositeMap MapFromIndex(string package, int index)
	{
		string indexString = index.ToString ();
		if (index <= 9)
			indexString = "0" + indexString;
		string mapUrl = package + "/maze" + indexString;
		
		return LevelInterpreter.GenerateMazeLevel (mapUrl);
	}
	
	public void UseSuperInvincibility()
	{
		Miderel.UseSuperInvincibility ();
	}

	public int CurrentSessionNum()
	{
		return _currentSession.CurrentSessionNum();
	}
	
	public float MiderelZ()
	{
		return Miderel.MiderelZ ();
	}
	
	/// <summary>
	/// Does nothing until a game camera is cached. Lava selects clear colour 1 and ice selects 2
	/// and enables ice movement; any other terrain selects 0 with ice movement off.
	/// </summary>
	public void SetTerrain(GameSession.Terrain terrain)
	{
		if(gameCam != null)
		{		
			if(terrain == GameSession.Terrain.Lava)
			{
				gameCam.GetComponent<GameCam>().ChangeClearColour(1);
				Miderel.SetOnIce(false);
			}
			else if(terrain == GameSession.Terrain.Ice)
			{
				gameCam.GetComponent<GameCam>().ChangeClearColour(2);
				Miderel.SetOnIce(true);
			}
			else
			{
				gameCam.GetComponent<GameCam>().ChangeClearColour(0);
				Miderel.SetOnIce(false);
			}
		}
	}
	
	public void SetMiderelFootDust()
	{
		Miderel.SetDust ();
	}
	
	public void CheatCompleteMaze()
	{
		_currentSession.CompleteMaze();
	}
	
	public float SessionTimeRemaining()
	{
		return _currentSession.TimeRemaining();
	}
}
