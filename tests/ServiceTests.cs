/*
 * Drives the running game through text commands given to Run and checks what reached its services.
 * The ad, notification, games-service and analytics classes keep lists of what they were asked to
 * do, and Host.Server holds what the game sent or will fetch. Persistence is checked by a quit
 * command followed by Boot. Server changes are made by editing Host.Server's catalogue or ad list
 * and raising a revision or data version, then waiting for the game to fetch them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using AndroidBridge;
using GooglePlayGames;
using Heyzap;
using MiniJSON;
using Prime31;
using UnityEngine;
using Xunit;

// Jobs 36-43: the services, through the game's own code as the host starts it.
public class ServiceTests : GameTest
{
	// Back from a panel to the empty menu; returns how many interstitials the ad stand-in has shown.
	int PopToEmptyMenu()
	{
		Run("push MenuPanelOptions");
		Run("wait 1");
		Run("key Escape");
		Run("wait 2");
		// Shown is not cleared here, so callers compare the result with running totals.
		return HeyzapAds.Shown.Count(k => k == "interstitial");
	}

	[Fact]
	public void ABoughtUpgradeAndTheCoinsLeftSurviveARestartOfTheGame()
	{
		Assert.Equal("ran Give Gold 1k", Run("debug 0"));
		Run("push MenuPanelShop");
		Run("call MenuItemShop.Click \"More Lives\"");
		Run("dialog yes");
		Run("quit");
		Boot();
		Run("push MenuPanelShop");
		string lScreen = Run("show");
		Assert.Contains("sprite p_Graphic: shop_lives_1", lScreen);
		// The debug gift of 1,000 coins less the 500 the upgrade cost leaves 500, read again after
		// the restart.
		Assert.EndsWith("coins 500", lScreen);
	}

	[Fact]
	public void AchievementFlagsSurviveARestart()
	{
		User.Instance.SetAchivementComplete(3);
		Run("quit");
		Boot();
		Assert.True(User.Instance.GetAchivementComplete(3));
		// Achievement 2 was never set and must stay false, so the load restores only the flags
		// that were set.
		Assert.False(User.Instance.GetAchivementComplete(2));
	}

	[Fact]
	public void ARunCrossFadesToItsTrackAndBackUnlessMusicIsOff()
	{
		Run("call BelroVel.MenuController.JustStartTheGame");
		Run("wait 5");
		// Single demands exactly one music line on screen, and that line must be the run's track
		// at full volume.
		Assert.Single(Regex.Matches(Run("show"), "music .*"), m => m.Value == "music Music01 1.00");
		Run("key Escape");
		Run("call BelroVel.MenuPanelPause.ExitGame");
		Run("wait 4");
		Assert.Single(Regex.Matches(Run("show"), "music .*"), m => m.Value == "music Title 1.00");

		// Music off: the next run starts no track.
		Run("push MenuPanelOptions");
		Run("call BelroVel.MenuPanelOptions.Button_Music");
		Run("key Escape");
		Run("wait 1");
		Run("call BelroVel.MenuController.JustStartTheGame");
		Run("wait 3");
		// The lookahead lets only a silent Title line through; any other music line fails the
		// test.
		Assert.Empty(Regex.Matches(Run("show"), "music (?!Title 0.00).*"));
	}

	[Fact]
	public void EmptyingTheMenuShowsAnInterstitialWithinItsCooldownAndCap()
	{
		HeyzapAds.Shown.Clear();
		Assert.Equal(1, PopToEmptyMenu());
		// A second empty menu straight away falls inside the cooldown, so the count stays at 1.
		Assert.Equal(1, PopToEmptyMenu());
		User lUser = Live<User>();
		lUser.ClearSetting("FuzzyAds_Cooldown_Interstitial");
		Assert.Equal(2, PopToEmptyMenu());
		lUser.ClearSetting("FuzzyAds_Cooldown_Interstitial");
		lUser.SetSetting("FuzzyAds_Impressions_Interstitial", 20);
		// Twenty impressions put the day's count at its cap, so nothing shows even with the
		// cooldown cleared.
		Assert.Equal(2, PopToEmptyMenu());

		// A new day clears the cap of every sector, also of the interstitial when the server lists it last.
		lUser.SetSetting("FuzzyAds_LastInit", DateTime.Now.DayOfYear - 1);
		Run("frames 1");
		Host.Start("--data", Data);
		Dictionary<string, object> lAds = (Dictionary<string, object>)Json.Deserialize((string)Host.Server.AdPriorities["GooglePlay"]);
		((List<object>)lAds["Sectors"]).Reverse();
		// Raising DataVersion to 2 marks the reordered list as newer than the one the game holds.
		lAds["DataVersion"] = 2;
		Host.Server.AdPriorities["GooglePlay"] = Json.Serialize(lAds);
		Run("wait 8");
		// Three is the earlier two plus one that shows once the new day lifted the cap.
		Assert.Equal(3, PopToEmptyMenu());
	}

	[Fact]
	public void RemindersAreScheduledOnPauseOrQuitAndClearedOnResume()
	{
		AndroidNativeBridge.Scheduled.Clear();
		Run("pause");
		// Pausing schedules three reminders, and resuming cancels every one of them.
		Assert.Equal(3, AndroidNativeBridge.Scheduled.Count);
		Assert.Contains(AndroidNativeBridge.Scheduled, n => n.body.Contains("daily challenge"));
		Run("resume");
		Assert.Empty(AndroidNativeBridge.Scheduled);
		Run("quit");
		// Quitting schedules the same three again, and the fresh boot below cancels them.
		Assert.Equal(3, AndroidNativeBridge.Scheduled.Count);
		Boot();
		Assert.Empty(AndroidNativeBridge.Scheduled);
	}

	[Fact]
	public void PushRegistrationSendsTheDeviceIdToTheGameServer()
	{
		Assert.Empty(Host.Server.Devices);
		Run("wait 4");
		// The device list starts empty and after four seconds holds exactly the registration id.
		Assert.Equal(new[] { GCM.RegistrationId }, Host.Server.Devices);
	}

	[Fact]
	public void AJumpAndAFinishedRunReachTheGamesService()
	{
		User.Instance.swipeControl = true;
		PlayGamesPlatform lGames = PlayGamesPlatform.Instance;
		lGames.increments.Clear();
		lGames.scores.Clear();
		Run("call BelroVel.MenuController.JustStartTheGame");
		Run("wait 5");
		Run("swipe up");
		Run("wait 1");
		Assert.Equal(1, lGames.increments["id.MegaJumper"]);
		// Up to 30 rounds of left and right swipes, each a second apart, until the extra-life
		// offer marks the end of the run.
		for (int i = 0; i < 30 && !Run("show").Contains("[MenuPanelMoreLives]"); i++)
		{
			Run("swipe left");
			Run("wait 1");
			Run("swipe right");
			Run("wait 1");
		}
		Run("call BelroVel.MenuPanelMoreLives.No");
		Run("wait 3");
		// Declining the offer ends the run; the score on screen must equal the one sent to the
		// service.
		Assert.Contains("label p_score: " + lGames.scores["id.EasyScore"], Run("show"));
		Assert.True(lGames.scores["id.EasyDistance"] > 0);
	}

	[Fact]
	public void ARunLogsItsLootToTheAnalytics()
	{
		FlurryAnalytics.LoggedEvents.Clear();
		Run("call BelroVel.MenuController.JustStartTheGame");
		// Waits at most 20 seconds for the first gold, so that the run has loot to report.
		for (int i = 0; i < 20 && Live<User>().numGold == 0; i++)
			Run("wait 1");
		Run("key Escape");
		Run("call BelroVel.MenuPanelPause.ExitGame");
		Run("wait 3");
		Dictionary<string, string> lLoot = FlurryAnalytics.LoggedEvents.Single(e => e.Key == "RUN_INFINITE_EASY_Loot_NEW").Value;
		Assert.Contains(lLoot.Values, v => v != "0");
		Assert.Contains(FlurryAnalytics.LoggedEvents, e => e.Key == "RUN_INFINITE_EASY_Pickups_NEW");
	}

	[Fact]
	public void ANewStoreRevisionIsDownloadedCachedAndServedOffline()
	{
		// Round-tripping the catalogue through JSON text lets a single string replace turn every
		// 2000-coin value into 2500.
		Host.Server.StoreFronts = (List<object>)Json.Deserialize(Json.Serialize(Host.Server.StoreFronts).Replace("\"Coins\":2000", "\"Coins\":2500"));
		Host.Server.StoreRevision++;
		// With the revision raised the game fetches the new catalogue, and the clock offset checks
		// that it takes the server's time as well, which must read 47 to 49 hours ahead.
		Host.Server.ClockOffset = TimeSpan.FromDays(2);
		Run("wait 24");
		Assert.InRange((SelnoRelController.Instance.GetLastServerLocalTime() - DateTime.Now).TotalHours, 47, 49);
		Run("push MenuPanelShop");
		Assert.Contains("p_Cost: 2.500", Run("show"));

		// Restarted on the same data and offline, the shop must still show the price it cached.
		Host.Start("--data", Data);
		Run("offline");
		Run("wait 8");
		Run("push MenuPanelShop");
		Assert.Contains("p_Cost: 2.500", Run("show"));
	}

	[Fact]
	public void AnUpgradeWhoseStoreFrontIsMissingFallsBackToItsBaseValue()
	{
		// Boost power bought to level 2 (1.5); the server's new catalogue drops its group and disables its shop row.
		Live<User>().SetSetting("Item_BoostPower", 2);
		Run("frames 1");
		Host.Start("--data", Data);
		// Renaming the group key leaves no Group_BoostPower front, and the shop row is switched
		// off through its ItemEnabled flag.
		Host.Server.StoreFronts = (List<object>)Json.Deserialize(Json.Serialize(Host.Server.StoreFronts).Replace("\"Group_BoostPower\"", "\"Old_BoostPower\"")
			.Replace("\"Name\":\"Boost Power\",\"ItemEnabled\":true", "\"Name\":\"Boost Power\",\"ItemEnabled\":false"));
		Host.Server.StoreRevision++;
		Run("wait 8");
		Assert.Null(SelnoRelController.Instance.GetStoreFront("Group_BoostPower"));
		// Without its front the upgrade falls back to 1, despite the saved level.
		Assert.Equal(1f, Live<User>().itemBoostPower);
		Run("push MenuPanelShop");
		string lScreen = Run("show");
		Assert.DoesNotContain("Boost Power", lScreen);
		Assert.Contains("Extra Time", lScreen);
	}

	[Fact]
	public void WithNoServerTheBundledDataServesAndThePollReportsANetworkError()
	{
		// The server's ad list has no interstitial; without the server the cached copy still has none.
		Host.Start("--data", Data);
		// DataVersion 2 makes the edited list new to the game, and renaming Interstitial to None
		// removes that sector.
		Host.Server.AdPriorities["GooglePlay"] = ((string)Host.Server.AdPriorities["GooglePlay"]).Replace("\"DataVersion\":1", "\"DataVersion\":2").Replace("\"Name\":\"Interstitial\"", "\"Name\":\"None\"");
		Run("wait 8");
		HeyzapAds.Shown.Clear();
		// The server address cannot be reached, so the game must fall back on what it cached from
		// the list above.
		Host.Start("--data", Data, "--server", "nowhere:0");
		Run("wait 8");
		Assert.Equal(0, PopToEmptyMenu());

		// A new player: the bundled catalogue and ad list serve.
		string lLog = Logged(delegate
		{
			// A new data directory holds no save and no cache, so only the data bundled with the
			// game can serve.
			Host.Start("--data", Data + "-new", "--server", "nowhere:0");
			Run("wait 8");
		});
		Assert.Contains("[Update Server List] Failed to download server list: Network error", lLog);
		Run("push MenuPanelShop");
		Run("wait 1");
		Assert.Contains("p_Cost: 2.000", Run("show"));
		Run("key Escape");
		Run("wait 2");
		// Shown was cleared before the first restart and stayed empty, so this single entry comes
		// from the bundled list.
		Assert.Single(HeyzapAds.Shown);
	}

	[Fact]
	public void UnpaidBillingFailsAnUpgradeAndItsRestoreFindsNothing()
	{
		Run("push MenuPanelShop");
		Run("wait 1");
		UnityEngine.Object.FindObjectsOfType<BelroVel.MenuItemShop>().Single(i => i.name == "Item: ShopItem5").Click();
		Assert.Equal("ok", Run("dialog yes"));
		Run("wait 1");
		Assert.Contains("[DialogPanel] Something went wrong. Please try again.", Run("show"));
		Run("dialog ok");
		Run("push MenuPanelOptions");
		Run("call BelroVel.MenuPanelOptions.Button_RestoreIPA");
		Run("wait 1");
		int lLevel;
		Live<User>().GetSetting("Item_GoldMultiplier", out lLevel);
		// Restore finds no purchase, so the level stored under Item_GoldMultiplier stays 0 and no
		// coins arrive.
		Assert.Equal(0, lLevel);
		Assert.Contains("coins 0", Run("show"));
	}
}
