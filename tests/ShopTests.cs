/*
 * Drives the game's menus through Run commands and through Click on live list items, then checks
 * the text the show command prints. Item finds the component a player would tap by its object
 * name, and Shown reads whether one of its children is active. Show strips carriage returns so
 * that expected text can use \n alone. Press adds the half-second wait a transition needs, and
 * Open pairs a push with a fresh screen read. Prices print with a dot between thousands, as in
 * 1.500.
 */
using System;
using System.Linq;
using BelroVel;
using UnityEngine;
using Xunit;

// Jobs 13-21: the shop, coin shop, maze packages and select, challenge and difficulty select, daily challenge, daily
// videos and in-menu notifications, driven from the host's menus.
public class ShopTests : GameTest
{
	// The live list item of that name (the one a player taps).
	static T Item<T>(string name) where T : Component
	{
		// First throws when no live object has that name, so a renamed item fails the test at
		// once.
		return UnityEngine.Object.FindObjectsOfType<T>().First(i => i.name == name);
	}

	static bool Shown(Component item, string child)
	{
		// Find returns null for a missing child, which becomes a NullReferenceException here.
		return item.transform.Find(child).gameObject.activeSelf;
	}

	string Show()
	{
		return Run("show").Replace("\r", "");
	}

	// A button press and the half second its transition takes.
	void Press(string command)
	{
		Run(command);
		Run("wait 0.5");
	}

	string Open(string panel)
	{
		Press("push " + panel);
		return Show();
	}

	[Fact]
	public void ShopUpgradeWithCoinsRaisesTheLevelAndTheRunUsesIt()
	{
		Assert.Equal("ran Give Gold 1k", Run("debug 0"));
		Assert.Contains("label p_Name: Ice Skates", Open("MenuPanelShop"));
		Run("call MenuItemShop.Click \"More Lives\"");
		// Naming the row sends the click to More Lives, whose first level costs 500.
		Assert.Contains("Buy More Lives for 500 coins?", Show());
		Press("dialog yes");
		string s = Show();
		Assert.Contains("label p_Cost: 1.500", s);
		Assert.Contains("sprite p_Graphic: shop_lives_1", s);
		// The debug gift of 1,000 less 500 leaves 500 coins, and the next level is priced at
		// 1.500.
		Assert.EndsWith("coins 500", s);
		Run("call MenuController.JustStartTheGame");
		Run("wait 3");
		// The bought level shows in the run as 4 lives on the HUD.
		Assert.Contains("HUD lives 4", Show());
	}

	// A typed call is a button press: the save store, setters and the buttons of a panel that is not shown are out of reach.
	[Fact]
	public void TypedCallsPressOnlyTheButtonsOnScreen()
	{
		Assert.StartsWith("refused", Run("call User.IncrementGold 30000"));
		Assert.StartsWith("refused", Run("call HUD.set_timer true"));
		Assert.Equal("no live MenuItemShop on screen", Run("call MenuItemShop.Click \"More Lives\""));
		Open("MenuPanelShop");
		Assert.Equal("ok", Run("call MenuItemShop.Click \"More Lives\""));
		Assert.Contains("Not enough coins. Buy more?", Show());
		// Pressed on screen, the click goes through, but with 0 coins it only offers the coin
		// shop.
		Assert.EndsWith("coins 0", Show());
	}

	[Fact]
	public void ShortOfCoinsOffersTheCoinShopAndTheTopLevelIsUnavailable()
	{
		Open("MenuPanelShop");
		Run("call MenuItemShop.Click");
		Assert.Contains("Not enough coins. Buy more?", Show());
		Run("dialog yes");
		Run("wait 1");
		Assert.Contains("[MenuPanelCoinShop]", Show());
		Press("key Escape");
		// The 2,000 coins pay exactly for two levels at 500 and 1,500, the prices seen in the
		// first test, which is why the coins end at 0 below.
		User.Instance.IncrementGold(2000);
		for (int i = 0; i < 2; i++)
		{
			Run("call MenuItemShop.Click");
			Press("dialog yes");
		}
		MenuItemShop lLives = Item<MenuItemShop>("Item: ShopItem1");
		Assert.True(Shown(lLives, "p_Bought"));
		lLives.Click();
		// After two purchases the first row is marked bought and offers no further level.
		Assert.Contains("[DialogPanel] This item is not available.", Show());
		Press("dialog ok");
		Press("key Escape");
		Open("MenuPanelSelectMazePackage");
		Item<MenuItemMazePackage>("Maze Package: Maze Pack 2").Click();
		Assert.Contains("[DialogPanel] Not enough coins. Buy more?", Show());
		Run("dialog yes");
		Run("wait 1");
		Assert.Contains("[MenuPanelCoinShop]", Show());
		Assert.EndsWith("coins 0", Show());
	}

	[Fact]
	public void CoinShopListsPacksAndTellsThePlayerWhenBillingAnswersUnpaid()
	{
		string s = Open("MenuPanelCoinShop");
		// Each pack's name line is followed directly by its price line, indented under the same
		// item.
		Assert.Contains("label p_Name: 1,000 coins\n  label p_CostLabel: $0.99", s);
		Assert.Contains("label p_Name: 30,000 coins", s);
		Run("call MenuItemCoin.Click");
		Press("dialog yes");
		s = Show();
		// Billing answers unpaid here, so the player gets an error and no coins.
		Assert.Contains("[DialogPanel] Something went wrong. Please try again.", s);
		Assert.EndsWith("coins 0", s);
	}

	[Fact]
	public void CoinPackPaidGivesItsCoinsThroughTheRewardManagerAndOfflineSaysNoInternet()
	{
		Open("MenuPanelCoinShop");
		Run("offline");
		Run("call MenuItemCoin.Click");
		Press("dialog yes");
		// Offline, the purchase ends in a no-connection message and pays no coins.
		Assert.Contains("[DialogPanel] No internet connection.", Show());
		Run("dialog ok");
		Press("online");
		// Marking coins5000 paid makes billing answer yes; the finally block clears the mark so
		// that later tests see unpaid billing again even if this one fails.
		Unibiller.MarkPaidForTest("coins5000");
		try
		{
			Item<MenuItemCoin>("Coin: 5000").Click();
			Press("dialog yes");
		}
		finally
		{
			Unibiller.MarkPaidForTest("coins5000", false);
		}
		string s = Show();
		Assert.DoesNotContain("[DialogPanel]", s);
		// The 5000 pack adds 5.000 coins and raises no dialog.
		Assert.EndsWith("coins 5.000", s);
	}

	[Fact]
	public void MazePackagesShowCompletionGiveFreePacksSellForCoinsLockDailyPacksAndOpen()
	{
		// The first three mazes of MazePack1 are marked complete before the panel opens.
		for (int i = 0; i < 3; i++) User.Instance.SetMazeComplete("MazePack1", i);
		string s = Open("MenuPanelSelectMazePackage");
		Assert.Contains("label p_Label: Maze Pack 1\n  label p_Amount: 2.500\n  label p_Label: Maze Pack 2\n  label p_Amount: Bonus\n  label p_Label: Maze Pack 3", s);
		MenuItemMazePackage lPack2 = Item<MenuItemMazePackage>("Maze Package: Maze Pack 2");
		Assert.Contains("marker Maze Package: Maze Pack 1/p_Unlocked\n  marker Maze Package: Maze Pack 2/p_Locked", s);
		Item<MenuItemMazePackage>("Maze Package: Maze Pack 3").Click();
		// Pack 3 is locked behind a daily challenge and is not sold for coins.
		Assert.Contains("[DialogPanel] Complete a daily challenge to unlock this maze pack.", Show());
		Press("dialog ok");
		// Adding 2,500 coins pays Pack 2's price exactly, which leaves 0 after the purchase.
		User.Instance.IncrementGold(2500);
		lPack2.Click();
		Assert.Contains("[DialogPanel] Buy Maze Pack 2 for 2.500 coins?", Show());
		Press("dialog yes");
		Assert.False(Shown(lPack2, "p_Locked"));
		Assert.EndsWith("coins 0", Show());
		// Once the pack is bought, a click opens its maze select instead of a dialog.
		lPack2.Click();
		Run("wait 0.5");
		Assert.Contains("label p_Name: Crossroads", Show());
		Assert.Equal("MazePack2", Live<MenuPanelSelectMazePackage>().m_MazePackage);
	}

	[Fact]
	public void MazeSelectBrowsesThePackPreviewsTheMapAndPlaysTheCentredMaze()
	{
		Open("MenuPanelSelectMazePackage");
		Press("call MenuItemMazePackage.Click");
		string s = Show();
		Assert.Contains("label p_Name: Crossroads\n  label p_Number: 3/3\n  label p_Title: Straight On", s);
		Assert.Contains("sprite Tile : UDL: UDL", s);
		// A left swipe moves the centred maze to Turn Right, which has a different tile set.
		Press("swipe left");
		s = Show();
		Assert.Contains("label p_Title: Turn Right", s);
		Assert.Contains("sprite Tile : DRL: DRL", s);
		Run("call MenuPanelSelectMazeNew.Button_Play");
		Run("wait 2.5");
		Assert.Contains("[MenuPanelMap]\n  label p_Title: Turn Right", Show());
		Assert.Equal(GameCore.LevelType.MAZE, GameCore.Instance._currentLevelType);
		// Play starts the maze that was centred last, which the game stores as level 2.
		Assert.Equal(2, GameCore.Instance._levelNum);
	}

	[Fact]
	public void ChallengeSelectLocksLaterChallengesShowsObjectivesAndStartsOne()
	{
		string s = Open("MenuPanelSelectChallenge");
		Assert.Contains("label p_Label: Challenge 20", s);
		MenuItemChallenge lSecond = Item<MenuItemChallenge>("Challenge: 1");
		// Only the first challenge is open; the second shows its lock.
		Assert.True(Shown(lSecond, "p_Locked") && !Shown(Item<MenuItemChallenge>("Challenge: 0"), "p_Locked"));
		lSecond.Click();
		// A click on a locked challenge opens no dialog.
		Assert.DoesNotContain("[DialogPanel]", Show());
		Run("call MenuItemChallenge.Click");
		Assert.Contains("[DialogPanel] Accept this challenge?\n* Run 50 m", Show());
		Run("dialog yes");
		Run("wait 2.5");
		Assert.Contains("HUD lives", Show());
		Assert.Equal(GameCore.LevelType.CHALLENGE, GameCore.Instance._currentLevelType);
		Assert.Equal(1, GameCore.Instance._levelNum);
	}

	[Fact]
	public void DifficultySelectStartsAnEasyOrAHardEndlessRun()
	{
		Open("MenuPanelSelectDifficulty");
		Run("call MenuPanelSelectDifficulty.StartInfiniteEasy");
		Run("wait 2.5");
		Assert.Contains("HUD lives", Show());
		Assert.Equal(GameCore.LevelType.INFINITE_EASY, GameCore.Instance._currentLevelType);
		// Escape opens the pause panel, and its ExitGame leads back to the menu for the hard run.
		Press("key Escape");
		Run("call MenuPanelPause.ExitGame");
		Run("wait 2");
		Open("MenuPanelSelectDifficulty");
		Run("call MenuPanelSelectDifficulty.StartInfiniteHard");
		Run("wait 2.5");
		Assert.Contains("HUD lives", Show());
		Assert.Equal(GameCore.LevelType.INFINITE_HARD, GameCore.Instance._currentLevelType);
	}

	[Fact]
	public void DailyTokensGiveTheDaysRewardAndANotificationAndThePanelShowsTheStreak()
	{
		// Five tokens complete the day: day 1 pays 100 coins and queues a notification, which the
		// next frame shows.
		for (int i = 0; i < 5; i++) User.Instance.AddDailyToken();
		Run("frames 1");
		string s = Show();
		Assert.Contains("[MenuPanelNotification]", s);
		Assert.Contains("Daily challenge complete!", s);
		Assert.EndsWith("coins 100", s);
		s = Open("MenuPanelDailyChallenge");
		Assert.Contains("label p_Day: Day 1\n  label p_Reward: 100\n  label p_Day: Day 2\n  label p_Reward: Bonus maze", s);
		Assert.Contains("label p_Day: Day 7\n  label p_Reward: 1.000", s);
		Assert.Contains("label p_TimeLeft: Next challenge in: ", s);
		Assert.Contains("label p_Streak: Streak: 1 days", s);
		Assert.Contains("sprite Token5", s);
		Assert.True(Shown(Item<MenuItemDailyChallenge>("DailChallenge: Day 1"), "p_Complete"));
	}

	[Fact]
	public void NextDayAfterACompleteDayAdvancesTheStreakAndDayTwoGivesMazePack3OrGoldOnceOwned()
	{
		// Yesterday complete, the game started today: the boot runs through, the streak counts yesterday and today's
		// tokens pay day 2's bonus maze.
		for (int i = 0; i < 5; i++) User.Instance.AddDailyToken();
		// The tick count of yesterday's date is stored as the last completed day, so the boot that
		// follows sees a new day.
		User.Instance.SetSetting(User.Keys.dailyChallengeLastDate, DateTime.Today.AddDays(-1).Ticks);
		Run("quit");
		// Logged captures what the boot writes, and no exception may appear in it.
		Assert.DoesNotContain("Exception", Logged(Boot));
		Assert.Contains("label p_Streak: Streak: 1 days", Open("MenuPanelDailyChallenge"));
		Press("key Escape");
		User u = User.Instance;
		for (int i = 0; i < 5; i++) u.AddDailyToken();
		int lOwned;
		u.GetSetting("MazePack3", out lOwned);
		Assert.Equal(1, lOwned);
		// Day 2 pays MazePack3 and no coins, so the gold is still the 100 from day 1.
		Assert.Equal(100, u.numGold);
		Run("wait 4");
		// Four seconds later the streak counts today as well.
		Assert.Contains("label p_Streak: Streak: 2 days", Open("MenuPanelDailyChallenge"));
		Press("key Escape");
		// Day 2 again with the pack owned pays its gold.
		u.SetSetting(User.Keys.dailyChallengeLastDate, DateTime.Today.AddDays(-1).Ticks);
		u.SetSetting(User.Keys.dailyChallengeDay, 0);
		// With the last date back at yesterday and the day index at 0, DailyDate reads 1 and no
		// tokens are counted yet, so the day 2 reward is due again.
		Assert.Equal(1, u.DailyDate());
		Assert.Equal(0, u.DailyTokens());
		for (int i = 0; i < 5; i++) u.AddDailyToken();
		// The pack is already owned, so day 2 pays 200 coins instead: 100 + 200 = 300.
		Assert.Equal(300, u.numGold);
		Run("wait 4");
		u.SetSetting(User.Keys.dailyChallengeLastDate, DateTime.Today.AddDays(-2).Ticks);
		string s = Open("MenuPanelDailyChallenge");
		// A last date two days back breaks the streak to 0, and the timer shows the time left
		// rather than the time to the next challenge.
		Assert.Contains("label p_Streak: Streak: 0 days", s);
		Assert.Contains("label p_Day: Day 2\n  label p_Reward: 200", s);
		Assert.Contains("label p_TimeLeft: Time left: ", s);
	}

	[Fact]
	public void DailyVideoPaysCoinsAndTheCountResetsOnTheServersNextDay()
	{
		Heyzap.HeyzapAds.Shown.Clear();
		User.Instance.musicEnabled = false;
		Open("MenuPanelDailyVideos");
		Press("call MenuItemDailyVideos.Click");
		string s = Show();
		// The first video pays 50 coins, marks itself watched and unlocks the second.
		Assert.Equal(new[] { "incentivized" }, Heyzap.HeyzapAds.Shown);
		Assert.EndsWith("coins 50", s);
		Assert.Contains("music Title 0.00", s);
		MenuItemDailyVideos lFirst = Item<MenuItemDailyVideos>("Video: 50"), lSecond = Item<MenuItemDailyVideos>("Video: 75");
		Assert.True(Shown(lFirst, "p_Watched") && !Shown(lSecond, "p_Locked"));
		// A video closed before its end pays nothing.
		Heyzap.HZIncentivizedAd.CloseEarlyForTest();
		Press("call MenuItemDailyVideos.Click \"Video: 75\"");
		Heyzap.HZIncentivizedAd.CloseEarlyForTest(false);
		Assert.EndsWith("coins 50", Show());
		Assert.False(Shown(lSecond, "p_Watched"));
		Host.Start("--data", Data);
		// A restart with the server clock a day ahead makes the first video unwatched again.
		Host.Server.ClockOffset = TimeSpan.FromDays(1);
		Run("wait 3");
		Open("MenuPanelDailyVideos");
		Assert.False(Shown(Item<MenuItemDailyVideos>("Video: 50"), "p_Watched"));
	}

	[Fact]
	public void QueuedNotificationsShowOneAtATime()
	{
		MenuController.Instance.QueueNotification("First");
		MenuController.Instance.QueueNotification("Second");
		string s = Show();
		Assert.Contains("First", s);
		// Only the first notification shows while both are queued.
		Assert.DoesNotContain("Second", s);
		// After four seconds the second replaces it, and after four more the panel is gone.
		Run("wait 4");
		s = Show();
		Assert.Contains("[MenuPanelNotification]", s);
		Assert.Contains("Second", s);
		Assert.DoesNotContain("First", s);
		Run("wait 4");
		Assert.DoesNotContain("[MenuPanelNotification]", Show());
	}
}
