/*
 * Plays runs through the host: runs are started from the menu panels or from GameCore.StartGame,
 * game time is advanced with "wait", and the player is steered with HUD button calls, taps and
 * swipes. Results are read from the "show" text with regular expressions and from live objects
 * such as RMPlayer, User.Instance and GameCore.Instance. Until polls a condition in 0.1 s steps of
 * game time up to a limit. Cheat finds debug entries by their label. HitHazard, LoseAllLives,
 * StartMaze and PlayChallenge bring a test into the state it then checks.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using BelroVel;
using UnityEngine;
using Xunit;

// Jobs 22-35: endless, maze and challenge runs with their deaths, pauses, results and cheats, driven from the host.
public class RunTests : GameTest
{
	/// <summary>
	/// Read from GameCore again on every use, so each check sees the current state.
	/// </summary>
	GameCore.GameState State { get { return GameCore.Instance.currentState; } }

	string Show()
	{
		return Run("show");
	}

	void Do(params string[] lCommands)
	{
		foreach (string c in lCommands)
			Run(c);
	}

	string Label(string lName)
	{
		// Returns the text after "label NAME: " in the first match, up to the end of its line, or
		// an empty string when there is no such label.
		return Regex.Match(Show(), "label " + lName + ": (.*)").Groups[1].Value;
	}

	int Distance()
	{
		// Parses the digits of the first "distance Nm"; with no distance line int.Parse throws on
		// the empty string.
		return int.Parse(Regex.Match(Show(), "distance (\\d+)m").Groups[1].Value);
	}

	static bool On(Component c, string lChild)
	{
		// Reads the child's own activeSelf, not whether it is active in the hierarchy; a wrong
		// path makes Find return null, and the .gameObject access then throws.
		return c.transform.Find(lChild).gameObject.activeSelf;
	}

	// Runs game time in tenths of a second until lDone holds or the seconds are used up.
	bool Until(Func<bool> lDone, float lSeconds)
	{
		// The condition is checked before each wait and once more after the loop, so it counts if
		// it turns true on the last step; a 5 s limit gives about 50 waits.
		for (float t = 0; t < lSeconds && !lDone(); t += 0.1f)
			Run("wait 0.1");
		return lDone();
	}

	// Runs the debug console entry with this label.
	string Cheat(string lLabel)
	{
		// "debug" alone lists one entry per line as "index: label"; the first line containing ": "
		// plus the label gives the index before its colon, e.g. "3: Invulnerable" runs "debug 3".
		// Running the same entry twice switches it back off, as the easy-run test does with
		// Invulnerable.
		return Run("debug " + Run("debug").Split('\n').First(l => l.Contains(": " + lLabel)).Split(':')[0]);
	}

	// Maze N of the first pack, started as the maze item's intro callback does, with the opening map closed.
	void StartMaze(int n)
	{
		// The intro gets 3 s, PopPanel closes the map, and 0.5 s lets that close.
		GameCore.Instance.StartGame("MazePack1", n);
		Do("wait 3", "call MenuController.PopPanel", "wait 0.5");
	}

	// Steers into the nearest hazard ahead until the run stops, then lets the death scene fade in.
	void HitHazard()
	{
		// On every 0.1 s step it takes the nearest Hazard or ProximityHazard more than 0.5 ahead
		// of the player in z; when its x, rounded, is not the target lane, it presses left or
		// right once. Example: a hazard at x 0.9 rounds to 1 while the target lane is 0, so
		// Button_Right is pressed. It gives up after 120 s.
		RMPlayer p = Live<RMPlayer>();
		Assert.Equal(GameCore.GameState.STATE_RUNNING, State);
		Assert.True(Until(delegate {
			Obstacle h = UnityEngine.Object.FindObjectsOfType<Obstacle>().Where(o => (o is Hazard || o is ProximityHazard) && o.transform.position.z > p.MiderelZ() + 0.5f)
				.OrderBy(o => o.transform.position.z).FirstOrDefault();
			if (h != null && Mathf.RoundToInt(h.transform.position.x) != p.CurrentTargetLane())
				Run(h.transform.position.x < p.CurrentTargetLane() ? "call HUD.Button_Left" : "call HUD.Button_Right");
			return State != GameCore.GameState.STATE_RUNNING;
		}, 120));
		Run("wait 0.5");
	}

	void LoseAllLives(string lRun = "StartInfiniteEasy")
	{
		// Pushes the difficulty panel, starts the chosen run and waits out its 2.5 s intro.
		Do("push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty." + lRun, "wait 2.5");
		for (int i = 0; i < 3; i++)
		{
			HitHazard();
			// Each death is ended by a tap at (1,1); after the third one the more-lives panel must
			// be open.
			Run("tap 1 1");
		}
		Run("wait 1");
		Assert.Contains("[MenuPanelMoreLives]", Show());
	}

	MenuItemChallenge Challenge(int i)
	{
		// First throws when no item is named "Challenge: " plus the index.
		return UnityEngine.Object.FindObjectsOfType<MenuItemChallenge>().First(c => c.name == "Challenge: " + i);
	}

	void PlayChallenge(int i)
	{
		Do("push MenuPanelSelectChallenge", "wait 1");
		Challenge(i).Click();
		// Clicking asks whether to start; "dialog yes" confirms, and 3 s covers the intro.
		Do("dialog yes", "wait 3");
	}

	[Fact]
	public void EasyRunMovesJumpsCollectsGoldAndLosesALifeOnAHazard()
	{
		Do("push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty.StartInfiniteEasy", "wait 2.5");
		RMPlayer p = Live<RMPlayer>();
		// Invulnerable protects the moves and the jump, and it is switched off again before
		// HitHazard.
		Cheat("Invulnerable");
		Do("call HUD.Button_Left", "wait 0.5");
		Assert.Equal(-1, p.CurrentLane());
		Do("call HUD.Button_Jump", "wait 0.2");
		Assert.True(p.transform.position.y > 1);
		Run("wait 1");
		Cheat("Invulnerable");
		HitHazard();
		// The tap ends the death scene, and the lives drop from 3 to 2.
		Run("tap 1 1");
		Assert.Contains("HUD lives 2", Show());
		Cheat("Invulnerable");
		// With Invulnerable back on, the run is given up to 60 s to collect gold.
		Assert.True(Until(() => User.Instance.numGold > 0, 60));
		Assert.Matches("HUD lives 2 gold [1-9][0-9]* distance [1-9]", Show());
	}

	[Fact]
	public void HardRunPotionWearsOffAfterTwoSeconds()
	{
		// No wait follows the start, so polling for the potion begins at once.
		Do("push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty.StartInfiniteHard");
		SpriteRenderer lLook = Live<RMPlayer>().GetComponent<SpriteRenderer>();
		// The first easy modules hold a potion in the middle lane; an easy run keeps it 4 s.
		Assert.True(Until(() => lLook.color.a < 1, 30));
		// The alpha first drops below 1 when the potion is taken; 2.2 s later it must be back at
		// 1.
		Run("wait 2.2");
		Assert.Equal(1f, lLook.color.a);
	}

	// An endless run has no time limit: its results score no time, and the best hard score is the sum of the rows.
	[Fact]
	public void HardRunResultsScoreNoTime()
	{
		LoseAllLives("StartInfiniteHard");
		// Declining more lives leads to the results panel within 3 s.
		Do("call MenuPanelMoreLives.No", "wait 3");
		int lScore = int.Parse(Label("p_score"));
		Assert.Equal("0", Label("p_AmountTime"));
		// \w+ matches any row name after p_Total; the rows must add up to the score shown.
		Assert.Equal(lScore, Regex.Matches(Show(), "label p_Total\\w+: (\\d+)").Sum(m => int.Parse(m.Groups[1].Value)));
		Assert.Equal(lScore, User.Instance.hardScore);
	}

	[Fact]
	public void MazeFromTheMenuOpensOnTheMapAndItsDoorCompletesItForGood()
	{
		Do("push MenuPanelSelectMazePackage", "wait 1", "call MenuItemMazePackage.Click", "wait 1", "call MenuPanelSelectMazeNew.Button_Play", "wait 3");
		Assert.Contains("[MenuPanelMap]\n  label p_Title: Straight On", Show());
		Run("call MenuController.PopPanel");
		// IsWaiting marks the player standing at a junction or door, and GoUp takes the way ahead.
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 15));
		Run("call HUD.Button_GoUp");
		Assert.True(Until(() => User.Instance.GetMazeInfo("MazePack1", 0).complete, 5));
		// Boot without "quit" restarts on the same folder, so the completion must already be
		// saved.
		Boot();
		Do("push MenuPanelSelectMazePackage", "wait 1", "call MenuItemMazePackage.Click", "wait 1");
		Assert.Contains("marker Maze: Straight On/p_Complete", Show());
		Assert.DoesNotContain("Turn Right/p_Complete", Show());
	}

	[Fact]
	public void MazeJunctionOffersItsWaysADeadEndTurnsBackAndTheDoorWins()
	{
		StartMaze(2);
		// Joins the letters after "marker p_Go" in the order they are shown, e.g. p_GoL, p_GoR and
		// p_GoU give "LRU".
		Func<string> lWays = () => string.Concat(Regex.Matches(Show(), "marker p_Go(\\w)").Select(m => m.Groups[1].Value));
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 15));
		Assert.Equal("LRU", lWays());
		Run("call HUD.Button_GoRight");
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 5));
		// Right at the first junction leads to a dead end that offers only down.
		Assert.Equal("D", lWays());
		Do("call HUD.Button_GoDown", "wait 0.1");
		// Going down turns back to the junction, which offers its three ways again, and the maze
		// is not yet complete.
		Assert.Equal("LRU", lWays());
		Assert.False(User.Instance.GetMazeInfo("MazePack1", 2).complete);
		Run("call HUD.Button_GoUp");
		Assert.True(Until(() => User.Instance.GetMazeInfo("MazePack1", 2).complete, 5));
	}

	[Fact]
	public void TurnRightIsCompletedByItsTurns()
	{
		StartMaze(1);
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 15));
		// Maze 1 needs a right turn and then a left turn to reach completion.
		Run("call HUD.Button_GoRight");
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 5));
		Run("call HUD.Button_GoLeft");
		Assert.True(Until(() => User.Instance.GetMazeInfo("MazePack1", 1).complete, 5));
	}

	[Fact]
	public void HudMapButtonHoldsTheMazeRunUntilTheMapCloses()
	{
		StartMaze(0);
		Do("wait 1", "call HUD.Button_Map", "wait 1");
		// The distance is read once the map is open; after 2 s more it must not have changed.
		int lAt = Distance();
		Run("wait 2");
		Assert.Contains("[MenuPanelMap]", Show());
		Assert.Equal(lAt, Distance());
		Do("call MenuController.PopPanel", "wait 2");
		Assert.DoesNotContain("[MenuPanelMap]", Show());
		// Once the map is popped the run moves on again.
		Assert.True(Distance() > lAt);
	}

	[Fact]
	public void ChallengeSuccessUnlocksTheNextAndAFailedOneCanBeRetried()
	{
		Do("push MenuPanelSelectChallenge", "wait 1");
		// Challenge 1 is locked until challenge 0 has been won.
		Assert.True(On(Challenge(1), "p_Locked"));
		Do("key Escape", "wait 1");
		PlayChallenge(0);
		Cheat("Invulnerable");
		// Ten times the speed, with no deaths, reaches the 50 m goal within 30 s.
		Cheat("x10 Speed");
		Assert.True(Until(() => Show().Contains("[MenuPanelChallengeSucceeded]"), 30));
		Assert.Equal("Run 50 m", Label("p_Label"));
		Do("call MenuPanelChallengeSucceeded.ExitGame", "wait 2");
		PlayChallenge(1);
		// Challenge 1 fails on the first jump, and its objective item shows p_Failed.
		Do("call HUD.Button_Jump", "wait 1");
		Assert.Contains("[MenuPanelChallengeFailed]", Show());
		Assert.True(On(UnityEngine.Object.FindObjectsOfType<MenuItemChallengeComplete>().First(c => c.name == "Challenge: Do not jump"), "p_Failed"));
		Do("call MenuPanelChallengeFailed.PlayAgain", "wait 2");
		Assert.Equal(GameCore.GameState.STATE_RUNNING, State);
		// The retry starts running again with level number 2 and all 3 lives.
		Assert.Equal(2, GameCore.Instance._levelNum);
		Assert.Contains("HUD lives 3", Show());
	}

	[Fact]
	public void AChallengeWithoutATimeLimitStaysUntimedAfterMoreTimeIsBought()
	{
		// One level of more time is owned before the start; challenge 0 still shows no time in the
		// HUD and does not fail in 20 s.
		User.Instance.SetSetting("Item_MoreTime", 1);
		PlayChallenge(0);
		Cheat("Untouchable");
		Assert.DoesNotContain(" time ", Show());
		Run("wait 20");
		Assert.DoesNotContain("[MenuPanelChallengeFailed]", Show());
	}

	[Fact]
	public void RunningOutOfTimeFailsAChallengeAndKeepsTheObjectivesMet()
	{
		// Unlocking all levels makes challenge 10 playable.
		Cheat("Unlock All Levels");
		// Collect 50 gold and run 100 m in 145 s, with no pickup possible: the failed panel keeps the distance met.
		PlayChallenge(10);
		Cheat("Untouchable");
		Run("wait 145");
		// The full 145 s are spent, and the death state must follow within 2 s more.
		Assert.True(Until(() => State == GameCore.GameState.STATE_DEATH, 2));
		Do("wait 0.5", "tap 1 1", "wait 1");
		Assert.Contains("[MenuPanelChallengeFailed]", Show());
		MenuItemChallengeComplete[] lItems = UnityEngine.Object.FindObjectsOfType<MenuItemChallengeComplete>();
		Assert.True(On(lItems.First(c => c.name == "Challenge: Run 100 m"), "p_Success"));
		// The other objective, not met, shows p_Failed.
		Assert.True(On(lItems.First(c => c.name != "Challenge: Run 100 m"), "p_Failed"));
	}

	[Fact]
	public void MinigameAfterAMazeAwardsTheTimeLeftAsGoldAndShowsTheResults()
	{
		Cheat("Psychic Mode");
		StartMaze(0);
		Cheat("Complete current maze");
		// The remaining time is floored to whole seconds; the reward is that count plus 50, e.g.
		// 12.7 s left and 100 gold give 100 + 12 + 50 = 162.
		int lGold = User.Instance.numGold, lLeft = Mathf.FloorToInt(MinigameManager.remainingTime);
		Do("wait 1", "tap 640 360");
		// psychicMode is a static flag, cleared by hand after the tap so it does not reach other
		// tests.
		MinigameManager.psychicMode = false;
		Run("wait 6");
		Assert.Equal(lGold + lLeft + 50, User.Instance.numGold);
		Assert.Equal("" + lLeft, Label("p_AmountTime"));
		Assert.Equal("Retry", Label("p_Continue"));
	}

	[Fact]
	public void ALostMinigameCanEndInTheWebDeathBeforeTheResults()
	{
		StartMaze(0);
		Cheat("Complete current maze");
		Run("wait 1");
		// A seed on which the tap loses and the web death is drawn.
		UnityEngine.Random.InitState(3);
		// The web death is looked up by its clone's name 0.5 s after the tap; 15 s more let it end
		// in the results panel.
		Do("tap 640 360", "wait 0.5");
		Assert.NotNull(GameObject.Find("DieBySpiderMinigame(Clone)"));
		Run("wait 15");
		Assert.Contains("[MenuPanelResults]", Show());
	}

	[Fact]
	public void DeathInAMazeShowsTheDeathSceneAndATapResumesWithOneLifeLess()
	{
		StartMaze(0);
		Run("call HUD.Button_Left");
		// Steering left in maze 0 runs into a hazard within 10 s.
		Assert.True(Until(() => State == GameCore.GameState.STATE_DEATH, 10));
		Assert.NotNull(GameObject.Find("DeathCamera"));
		// The tap ends the death scene: the run resumes with 2 lives, the death camera is gone and
		// the map is open again.
		Do("wait 0.5", "tap 640 360");
		Assert.Equal(GameCore.GameState.STATE_RUNNING, State);
		Assert.Null(GameObject.Find("DeathCamera"));
		Assert.Contains("HUD lives 2", Show());
		Assert.Contains("[MenuPanelMap]", Show());
		Run("call MenuController.PopPanel");
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 15));
	}

	[Fact]
	public void AWatchedSaveMeVideoContinuesTheRunWithThePlayerAlive()
	{
		LoseAllLives();
		Heyzap.HeyzapAds.Shown.Clear();
		Do("call MenuPanelMoreLives.Yes", "wait 1");
		// Exactly one ad, of the "incentivized" kind, was shown.
		Assert.Equal(new[] { "incentivized" }, Heyzap.HeyzapAds.Shown);
		Assert.Equal(GameCore.GameState.STATE_RUNNING, State);
		Assert.DoesNotContain("[MenuPanel", Show());
		int lAt = Distance();
		Run("wait 2");
		Assert.True(Distance() > lAt);
	}

	[Fact]
	public void TimeRunsOutOfAMazeOnlyWithoutInfiniteTimeAndShowsTheResults()
	{
		StartMaze(0);
		Cheat("Infinite Time");
		// With Infinite Time on, 95 s pass without the run ending.
		Run("wait 95");
		Assert.Equal(GameCore.GameState.STATE_RUNNING, State);
		Cheat("Infinite Time");
		Run("wait 1");
		// Once Infinite Time is switched off, one second is enough for the time to run out.
		Assert.Equal(GameCore.GameState.STATE_DEATH, State);
		Do("tap 1 1", "wait 2");
		// Results reached after running out of time offer "Retry".
		Assert.Equal("Retry", Label("p_Continue"));
	}

	[Fact]
	public void BackKeyPausesTheRunResumesItAndQuitsToTheMenu()
	{
		Do("push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty.StartInfiniteEasy", "wait 3", "key Escape");
		int lAt = Distance();
		Run("wait 2");
		Assert.Contains("[MenuPanelPause]", Show());
		// The Escape in the list above paused the run, so the distance stands still for 2 s.
		Assert.Equal(lAt, Distance());
		Do("key Escape", "wait 2");
		Assert.DoesNotContain("[MenuPanelPause]", Show());
		Assert.True(Distance() > lAt);
		Do("key Escape", "wait 0.5", "call MenuPanelPause.ExitGame", "wait 2");
		Assert.Equal(GameCore.GameState.STATE_SHOW_MENU, State);
		// After quitting from the pause the time scale must be 1 again.
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("[MenuPanelMain]", Show());
	}

	[Fact]
	public void AnUnansweredSaveMeShowsTheScoreRowsKeepsTheBestAndLeadsOnOrHome()
	{
		// The offer is let run out: it ends by itself.
		LoseAllLives();
		// The offer is given 8 s to lapse into the results panel.
		Run("wait 8");
		int lDist = int.Parse(Label("p_AmountDistance")), lScore = int.Parse(Label("p_score"));
		// The distance row scores 50 per metre, e.g. 12 m gives 600.
		Assert.Equal("" + lDist * 50, Label("p_TotalDistance"));
		Assert.Equal(lScore, Regex.Matches(Show(), "label p_Total\\w+: (\\d+)").Sum(m => int.Parse(m.Groups[1].Value)));
		Assert.Equal("YOUR BEST SCORE", Label("p_HighScore"));
		Assert.Equal("Continue", Label("p_Continue"));
		Do("call MenuPanelResults.PlayAgain", "wait 1");
		Assert.Contains("[MenuPanelSelectMazeNew]", Show());
		Do("key Escape", "wait 1", "call MenuPanelResults.ExitGame", "wait 2");
		Assert.Equal(GameCore.GameState.STATE_SHOW_MENU, State);
		Boot();
		// After the restart the easy score and distance must still be stored.
		Assert.Equal(lScore, User.Instance.easyScore);
		Assert.Equal(lDist, User.Instance.easyDistance);
	}

	[Fact]
	public void BoughtSuperPotionFromTheHudCarriesThePlayerThroughDynamiteOnce()
	{
		// Two cheats give 2,000 coins, spent on ShopItem11 once "dialog yes" confirms.
		Cheat("Give Gold 1k");
		Cheat("Give Gold 1k");
		Do("push MenuPanelShop", "wait 1");
		UnityEngine.Object.FindObjectsOfType<MenuItemShop>().First(i => i.name == "Item: ShopItem11").Click();
		Do("dialog yes", "wait 1", "key Escape", "wait 1");
		StartMaze(0);
		HUD lHud = Live<HUD>();
		// The potion button is on one side or the other, so either must be active.
		Assert.True(On(lHud, "p_Header/p_PotionLeft") || On(lHud, "p_Header/p_PotionRight"));
		// The potion is used and the player steered left into the maze's dynamite; the lives stay
		// at 3, and the super potion and its button are both used up.
		Do("call HUD.Button_Potion", "call HUD.Button_Left");
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 10));
		Assert.Contains("HUD lives 3", Show());
		Assert.False(User.Instance.superInvincible);
		Assert.False(On(lHud, "p_Header/p_PotionLeft") || On(lHud, "p_Header/p_PotionRight"));
	}

	// Going straight on at a junction lets the potion's time run on, so it wears off instead of blinking for good.
	[Fact]
	public void APotionRunningAtAJunctionWearsOffAfterGoingStraightOn()
	{
		// The flag is set directly, so the potion is there without buying it.
		User.Instance.superInvincible = true;
		StartMaze(2);
		SpriteRenderer lLook = Live<RMPlayer>().GetComponent<SpriteRenderer>();
		Do("wait 2", "call HUD.Button_Potion");
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 10));
		Do("call HUD.Button_GoUp", "wait 0.5");
		// Run("frames 1") is the loop step, so the alpha is checked on ten consecutive frames.
		for (int i = 0; i < 10; i++, Run("frames 1"))
			Assert.Equal(1f, lLook.color.a);
	}

	[Fact]
	public void SwipesSteerTheRunOnlyWhileSwipeControlIsOn()
	{
		// Here the accelerometer toggle is the one that turns swipe steering on and off.
		Do("push MenuPanelOptions", "call MenuPanelOptions.Button_Accelerometer");
		Assert.Contains("sprite p_ToggleAccelerometer: toggle_on", Show());
		Do("key Escape", "push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty.StartInfiniteEasy", "wait 2.5");
		RMPlayer p = Live<RMPlayer>();
		// A tap ends where it began, so the swipe after it is measured from its own start.
		Do("tap 1 1", "swipe left", "wait 0.5");
		// The HUD line must end with "lane -1".
		Assert.Matches("HUD .* lane -1", Show());
		Run("swipe up");
		// A swipe up starts a jump.
		Assert.True(p.IsJumping());
		Do("key Escape", "wait 0.5", "call MenuPanelPause.ExitGame", "wait 2", "push MenuPanelOptions", "call MenuPanelOptions.Button_Accelerometer");
		Assert.Contains("sprite p_ToggleAccelerometer: toggle_off", Show());
		Do("key Escape", "push MenuPanelSelectDifficulty", "call MenuPanelSelectDifficulty.StartInfiniteEasy", "wait 2.5", "swipe left", "wait 0.5");
		// With the toggle off again, a swipe left leaves the player in lane 0.
		Assert.Equal(0, p.CurrentLane());
	}

	[Fact]
	public void DebugCheatsGiveGoldSpeedUpProtectAndCompleteOrUnlockLevels()
	{
		Cheat("Give Gold 1k");
		Assert.EndsWith("coins 1.000", Show());
		StartMaze(0);
		// The player moves to the left lane, then Invulnerable and ten times the speed reach the
		// junction within 1.5 s.
		Do("call HUD.Button_Left", "wait 0.5");
		Cheat("Invulnerable");
		Cheat("x10 Speed");
		// At normal speed the junction is 6 s away, past the dynamite in the left lane.
		Assert.True(Until(() => Live<RMPlayer>().IsWaiting(), 1.5f));
		// The lives stay at 3 although the dynamite lay in the way.
		Assert.Contains("HUD lives 3", Show());
		Cheat("Complete current maze");
		Assert.True(User.Instance.GetMazeInfo("MazePack1", 0).complete);
		Cheat("Unlock All Levels");
		// Unlocking everything marks MazePack3 maze 2 complete and sets the current challenge to
		// int.MaxValue.
		Assert.True(User.Instance.GetMazeInfo("MazePack3", 2).complete);
		Assert.Equal(int.MaxValue, User.Instance.GetCurrentChallenge());
	}

	[Fact]
	public void AfterTheResetCheatTheMazeScreensListEveryMazeAsNotComplete()
	{
		// Reads p_Complete on each maze item in the order FindObjectsOfType returns them.
		Func<bool[]> lMarks = () => UnityEngine.Object.FindObjectsOfType<MenuItemMazeNew>().Select(m => On(m, "p_Complete")).ToArray();
		StartMaze(0);
		Cheat("Complete current maze");
		// Maze 0 is completed, the minigame is tapped through and its results are left for the
		// menu.
		Do("wait 1", "tap 640 360", "wait 8", "call MenuPanelResults.ExitGame", "wait 2");
		Do("push MenuPanelSelectMazePackage", "wait 1", "call MenuItemMazePackage.Click", "wait 1");
		Assert.Equal(new[] { true, false, false }, lMarks());
		Do("key Escape", "wait 1");
		// After Escape the package panel is open again; Reset Levels runs there, and clicking the
		// package rebuilds the maze list.
		Cheat("Reset Levels");
		Do("call MenuItemMazePackage.Click", "wait 1");
		Assert.Equal(new[] { false, false, false }, lMarks());
	}
}
