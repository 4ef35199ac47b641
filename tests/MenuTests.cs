/*
 * Drives the running game through the host's text commands (push, call, key, swipe, wait, dialog)
 * and checks the menus both from the text that "show" prints and from live components fetched with
 * Live. Every test begins on a freshly booted game with an empty save folder. Tests about kept
 * settings run "quit" and then Boot on the same folder, so only what the game saved survives into
 * the second half. Short waits after pushes and back keys let panel tweens finish before the next
 * check reads the screen.
 */
using System;
using System.IO;
using System.Linq;
using BelroVel;
using UnityEngine;
using Xunit;

// Jobs 1-12: the start, the main menu and the options, language, help and trophy panels, driven from the host.
public class MenuTests : GameTest
{
	/// <summary>
	/// Every AudioSource on the live AudioManager is returned, so the music and voice checks find a
	/// clip whichever source plays it.
	/// </summary>
	AudioSource[] Sources()
	{
		return Live<AudioManager>().GetComponents<AudioSource>();
	}

	/// <summary>
	/// A panel counts as shown when its name appears in brackets in the "show" text, e.g.
	/// "[MenuPanelOptions]".
	/// </summary>
	bool Shown(string panel)
	{
		return Run("show").Contains("[" + panel + "]");
	}

	[Fact]
	public void BootLoadsTheScenesAndShowsTheMenuWithMusicAndCoins()
	{
		Assert.NotNull(Live<MinigameManager>());
		Assert.NotNull(Live<DeathController>());
		Assert.NotNull(Live<GameSession>());
		Assert.True(Shown("MenuPanelMain"));
		Assert.False(MenuClickBlocker.Instance.enabled);
		Assert.Contains(Sources(), a => a.isPlaying && a.clip.name == "Title");
		// On a fresh save the cache must equal the text of StoreFronts.txt in the resources folder
		// exactly, and the Shop front read from it must have items.
		Assert.Equal(File.ReadAllText(Path.Combine(Engine.ResourcesPath, "StoreFronts.txt")), PlayerPrefs.GetString("storeFrontCache"));
		Assert.NotEmpty(SelnoRelController.Instance.GetStoreFront("Shop").Items);
		// The coin line is the last one printed, and a new player has 0.
		Assert.EndsWith("coins 0", Run("show"));
	}

	[Fact]
	public void PlayRunsTheIntroIntoAnEasyEndlessRunSteeredBySwipes()
	{
		// Swipe control is set on the User directly before the run starts, so the later swipe
		// steers.
		User.Instance.swipeControl = true;
		Run("call MenuController.JustStartTheGame");
		Run("wait 2.5");
		Assert.Equal(GameCore.LevelType.INFINITE_EASY, GameCore.Instance._currentLevelType);
		// A "call" of a getter returns its value as text, here the enum name.
		Assert.Equal("STATE_RUNNING", Run("call GameCore.get_currentState"));
		Assert.False(Shown("MenuPanelMain"));
		Run("swipe left");
		// A left swipe sets the target lane to -1, one lane left of the middle lane 0.
		Assert.Equal(-1, Live<RMPlayer>().CurrentTargetLane());
		Run("wait 2");
		// After 2 s of running the distance must be at least 1 m, written without a leading zero.
		Assert.Matches("distance [1-9][0-9]*m", Run("show"));
	}

	[Fact]
	public void TappingMiderelPlaysHisVoiceInTheCurrentLanguage()
	{
		Run("call MenuPanelMain.TapMiderel");
		// The clip is compared by reference with the one loaded from the English folder, so the
		// check also tells which language was used.
		Assert.Contains(Sources(), a => a.clip == Resources.Load("Sounds/speak/en/410-39", typeof(AudioClip)));
		Run("push MenuPanelLanguage");
		Run("wait 0.3");
		Run("call MenuPanelLanguage.SetLanguage fr");
		Run("key Escape");
		Run("wait 2.5");
		Assert.False(Shown("MenuPanelLanguage"));
		Run("call MenuPanelMain.TapMiderel");
		Assert.Contains(Sources(), a => a.clip == Resources.Load("Sounds/speak/fr/410-39", typeof(AudioClip)));
		// Play pressed while he talks: back on the menu he talks again.
		Run("call MenuController.JustStartTheGame");
		Run("wait 2.5");
		// Escape in the run opens the pause panel, and its ExitGame brings the menu back within
		// the 3 s wait.
		Run("key Escape");
		Run("call MenuPanelPause.ExitGame");
		Run("wait 3");
		Run("call MenuPanelMain.TapMiderel");
		// This time isPlaying is required as well, so the voice must really play after the return
		// to the menu.
		Assert.Contains(Sources(), a => a.isPlaying && a.clip == Resources.Load("Sounds/speak/fr/410-39", typeof(AudioClip)));
	}

	// Issue 3: a pushed panel hides the one under it, and the back key shows that one again after the tween.
	[Fact]
	public void BackKeyPopsToThePanelUnderItThenAsksToQuit()
	{
		Run("push MenuPanelOptions");
		Run("wait 0.3");
		Run("push MenuPanelHelp");
		Run("wait 0.3");
		Assert.True(Shown("MenuPanelHelp"));
		// The options panel under help is hidden, not merely covered.
		Assert.False(Shown("MenuPanelOptions"));
		Run("key Escape");
		Run("wait 0.3");
		Assert.False(Shown("MenuPanelHelp"));
		Assert.True(Shown("MenuPanelOptions"));
		Run("key Escape");
		Run("wait 0.3");
		Assert.False(Shown("MenuPanelOptions"));
		// With no panel left, the third back key opens the exit dialog, and confirming it sets the
		// host's Quit flag.
		Run("key Escape");
		Run("wait 0.3");
		Assert.Contains("[DialogPanel] Exit the game?", Run("show"));
		Run("dialog ok");
		Run("wait 1");
		Assert.True(Host.Quit);
	}

	[Fact]
	public void SoundOptionsMuteTheAudioAndAreKept()
	{
		Run("push MenuPanelOptions");
		Run("call MenuPanelOptions.Button_Music");
		Run("call MenuPanelOptions.Button_SoundEffects");
		string s = Run("show");
		Assert.Contains("sprite p_ToggleMusic: toggle_off", s);
		Assert.Contains("sprite p_ToggleSoundEffects: toggle_off", s);
		// Carriage returns are removed so the match holds whatever line ends the text uses;
		// volumes are printed with two decimals.
		Assert.Contains("music Title 0.00\nsounds 0.00\n", s.Replace("\r", ""));
		Run("quit");
		Boot();
		s = Run("show").Replace("\r", "");
		// After the restart with music off no music line is printed at all, while sounds still
		// reads 0.00.
		Assert.DoesNotContain("\nmusic ", s);
		Assert.Contains("\nsounds 0.00\n", s);
		Run("push MenuPanelOptions");
		Run("call MenuPanelOptions.Button_Music");
		// Turning music on again plays Title at 1.00 while sounds stays muted.
		Assert.Contains("music Title 1.00\nsounds 0.00\n", Run("show").Replace("\r", ""));
	}

	[Fact]
	public void ControlOptionsStartLeftHandedWithoutSwipesAndMoveTheHudButtons()
	{
		Run("push MenuPanelOptions");
		// A fresh save starts with left-hand control on and the accelerometer off; the two sprites
		// are expected on consecutive lines.
		Assert.Contains("sprite p_ToggleLeftHandControl: toggle_on\n  sprite p_ToggleAccelerometer: toggle_off", Run("show").Replace("\r", ""));
		Run("call MenuPanelOptions.Button_LeftHandControl");
		Run("quit");
		Boot();
		Run("call MenuController.JustStartTheGame");
		Run("wait 2.5");
		Transform h = Live<HUD>().transform;
		// With left-hand control switched off, the controls group is active with only the right
		// jump button in it.
		Assert.True(h.Find("p_Controlls").gameObject.activeSelf);
		Assert.False(h.Find("p_Controlls/p_JumpLeft").gameObject.activeSelf);
		Assert.True(h.Find("p_Controlls/p_JumpRight").gameObject.activeSelf);
		// Here a swipe leaves the lane at 0, but the HUD's left button still moves it to -1.
		Run("swipe left");
		Assert.Equal(0, Live<RMPlayer>().CurrentTargetLane());
		Run("call HUD.Button_Left");
		Assert.Equal(-1, Live<RMPlayer>().CurrentTargetLane());
	}

	[Fact]
	public void ResetTheGameClearsCoinsButKeepsOptionsLanguageAndStoreCache()
	{
		// Runs debug entry 0; the coin line then reads "coins 1.000", the same as after the Give
		// Gold 1k cheat in the run tests.
		Run("debug 0");
		Run("push MenuPanelLanguage");
		Run("call MenuPanelLanguage.SetLanguage fr");
		Run("key Escape");
		Run("push MenuPanelOptions");
		Run("call MenuPanelOptions.Button_Music");
		// The reset button only opens a dialog: the coins stay until "dialog ok" confirms it.
		Run("call MenuPanelOptions.Button_ResetTheGame");
		Assert.Contains("coins 1.000", Run("show"));
		Run("dialog ok");
		Assert.EndsWith("coins 0", Run("show"));
		Assert.Equal(0, User.Instance.numGold);
		// Music was switched off before the reset and stays off, and the language code and both
		// store-front keys are still stored.
		Assert.False(User.Instance.musicEnabled);
		Assert.Equal("fr", PlayerPrefs.GetString("langCode"));
		Assert.True(User.Instance.HasSetting("storeFrontCache") && User.Instance.HasSetting("storeFrontVersion"));
	}

	[Fact]
	public void RestorePurchasesNeedsTheInternetThenRestoresPaidItems()
	{
		// With the host offline, restoring only shows a dialog asking for a connection.
		Run("offline");
		Run("push MenuPanelOptions");
		Run("call MenuPanelOptions.Button_RestoreIPA");
		Assert.Contains("[DialogPanel] Connect to the internet to restore purchases.", Run("show"));
		Run("dialog ok");
		Run("online");
		// The product is marked paid only for the restore call, and the finally removes the mark
		// even when the call throws.
		Unibiller.MarkPaidForTest("goldmultiplier1");
		try
		{
			Run("call MenuPanelOptions.Button_RestoreIPA");
		}
		finally
		{
			Unibiller.MarkPaidForTest("goldmultiplier1", false);
		}
		int lLevel;
		// GetSetting writes the stored level into lLevel; a restored goldmultiplier1 purchase must
		// give Item_GoldMultiplier level 1.
		User.Instance.GetSetting("Item_GoldMultiplier", out lLevel);
		Assert.Equal(1, lLevel);
	}

	// Issue 8: signing out is kept, so a restart does not sign in again.
	[Fact]
	public void SignOutIsKeptAcrossARestartAndTheScreensSignInFirst()
	{
		Run("push MenuPanelOptions");
		Assert.Contains("label p_SignInOut: Log out", Run("show"));
		Run("call MenuPanelOptions.Button_SignOut");
		Assert.Contains("label p_SignInOut: Log in", Run("show"));
		Run("quit");
		Boot();
		// The sign-in button is a child of the live ContextButtonController; after the restart it
		// is shown and the user is not signed in.
		GameObject lSignIn = Live<ContextButtonController>().transform.Find("p_SignInButton").gameObject;
		Assert.False(Social.localUser.authenticated);
		Assert.True(lSignIn.activeSelf);
		Run("call ContextButtonController.SignIn");
		// Two frames give the sign-in time to finish and hide the button.
		Run("frames 2");
		Assert.True(Social.localUser.authenticated);
		Assert.False(lSignIn.activeSelf);
		Run("call MenuPanelOptions.Button_SignOut");
		// The console output is captured while both screens are asked for just after signing out;
		// the user is found signed in again and both screens logged, so each request signs in
		// first.
		string lLog = Logged(delegate
		{
			Run("call MenuController.DisplayAchivements");
			Run("frames 2");
			Run("call MenuController.DisplayLeaderboards");
		});
		Assert.True(Social.localUser.authenticated);
		Assert.Contains("[Social] Achievements screen", lLog);
		Assert.Contains("[Social] Leaderboards screen", lLog);
	}

	// Issue 6: the chosen language reaches the panels' texts and the challenges, and is kept across a restart.
	[Fact]
	public void LanguageChangesTheTextsAndIsKeptAcrossARestart()
	{
		// Pause is seen once in English, so its label is hidden during the change.
		Run("call MenuController.JustStartTheGame");
		// The intro takes 2.5 s; Escape then opens the pause panel in English.
		Run("wait 2.5");
		Run("key Escape");
		Assert.Contains("label Continue: Continue", Run("show"));
		Run("call MenuPanelPause.ExitGame");
		Run("wait 2");
		Run("push MenuPanelOptions");
		Run("wait 0.3");
		Run("push MenuPanelLanguage");
		Run("wait 0.3");
		Run("swipe left");
		Run("call MenuPanelLanguage.SetLanguage fr");
		// The challenge names change as soon as the language is set, before the language panel
		// closes.
		Assert.Equal("Défi 1", GameCore.Instance.challengeCollection.allChallenges[0].name);
		Run("key Escape");
		Run("wait 0.3");
		// Back on the options panel the sign-out label is in French.
		Assert.Contains("label p_SignInOut: Déconnexion", Run("show"));
		Run("key Escape");
		Run("call MenuController.JustStartTheGame");
		Run("wait 2.5");
		Run("key Escape");
		// The pause panel, first seen in English, now reads in French.
		Assert.Contains("label Continue: Continuer", Run("show"));
		Run("quit");
		Boot();
		// After the restart the challenges are still named in French, so the language was saved.
		Assert.Equal("Défi 1", GameCore.Instance.challengeCollection.allChallenges[0].name);
	}

	[Fact]
	public void HelpPagesHighlightTheCentredTab()
	{
		Run("push MenuPanelHelp");
		// The centred page's tab uses the pageTabCurrent sprite and the others use pageTab.
		Assert.Contains("sprite Page1: pageTabCurrent", Run("show"));
		Run("swipe left");
		Run("swipe left");
		// Two swipes left and one right leave page 2 centred.
		Run("swipe right");
		string s = Run("show");
		// The "\n" after pageTab keeps the match from hitting "pageTabCurrent".
		Assert.Contains("sprite Page1: pageTab\n", s.Replace("\r", ""));
		Assert.Contains("sprite Page2: pageTabCurrent", s);
		// Reopened on page 3, it shows page 1 and pages on from there.
		Run("swipe left");
		// The swipe above moves to page 3 before Escape closes the panel.
		Run("key Escape");
		Run("wait 0.5");
		Run("push MenuPanelHelp");
		Assert.Contains("sprite Page1: pageTabCurrent", Run("show"));
		Run("swipe left");
		// One swipe after reopening gives page 2, so paging starts again from page 1.
		Assert.Contains("sprite Page2: pageTabCurrent", Run("show"));
	}

	[Fact]
	public void TrophiesListTwentyAndATapReadsOne()
	{
		Run("push MenuPanelTrophies");
		string s = Run("show");
		// The lines holding "label p_Name: Trophy " with its trailing space are counted, and 20
		// are expected.
		Assert.Equal(20, s.Split('\n').Count(l => l.Contains("label p_Name: Trophy ")));
		Assert.Contains("label p_Name: Trophy 20", s);
		// Single throws unless exactly one item has this name; clicking it opens the trophy's
		// dialog.
		Live<MenuPanelTrophies>().GetComponentsInChildren<MenuItemAchivement>().Single(i => i.name == "Achivement: Trophy 7").Click();
		Assert.Contains("[DialogPanel] Unlock trophy 7", Run("show"));
	}

	// A dialog opened by another's finish callback shows and answers; panels cleared on the menu free its background, and
	// a panel's show or hide callback may chain another on the same panel.
	[Fact]
	public void ChainedDialogsAndPanelCallbacksAndClearedPanels()
	{
		DialogPanel d = DialogPanel.Instance;
		// The first dialog's finish callback opens the second one, so the second can only appear
		// after "dialog ok" closes the first.
		d.ShowDialog(700, 400, "First", "Ok", null, delegate { d.ShowDialog(700, 400, "Second", "Ok"); });
		Run("dialog ok");
		Run("wait 1");
		Assert.Contains("[DialogPanel] Second", Run("show"));
		Run("dialog ok");
		Run("wait 1");
		Assert.DoesNotContain("[DialogPanel]", Run("show"));
		Run("push MenuPanelOptions");
		Run("wait 0.3");
		MenuPanelBase p = Live<MenuPanelOptions>();
		bool lDone = false;
		// The hide, show and hide run on the same panel, each started from the previous one's
		// callback; lDone is set only when the last hide ends, and 1.5 s covers all three tweens.
		p.Hide(delegate { p.Show(delegate { p.Hide(delegate { lDone = true; }); }); });
		Run("wait 1.5");
		Assert.True(lDone);
		MenuController.Instance.ClearPanels(false);
		Run("wait 0.5");
		// After ClearPanels the background click blocker's marker is gone from the screen text.
		Assert.DoesNotContain("marker p_BackgroundClickBlocker", Run("show"));
	}

	// The back key waits out transitions, is swallowed by an open shop, answers an open dialog with its No, and the
	// interstitial shows only when the last panel goes; Cancel on the exit dialog keeps the game.
	[Fact]
	public void BackKeyRulesAndTheCancelPaths()
	{
		// The list of shown ads is cleared, so the counts below only see ads from this test.
		Heyzap.HeyzapAds.Shown.Clear();
		Run("debug 0");
		Run("push MenuPanelOptions");
		// Escape pressed while the push tween still runs is ignored, and the options panel stays.
		Run("key Escape");
		Run("wait 0.3");
		Assert.True(Shown("MenuPanelOptions"));
		// The shop blocker is enabled only for one key press and then disabled again, so the later
		// back keys act.
		MenuShopBlocker.Instance.enabled = true;
		Run("key Escape");
		MenuShopBlocker.Instance.enabled = false;
		Run("wait 0.3");
		Assert.True(Shown("MenuPanelOptions"));
		Run("call MenuPanelOptions.Button_ResetTheGame");
		Run("wait 0.3");
		// Escape on the reset dialog answers No: the dialog closes, the options panel stays and
		// the 1.000 coins are kept.
		Run("key Escape");
		Run("wait 0.3");
		string s = Run("show");
		Assert.DoesNotContain("[DialogPanel]", s);
		Assert.Contains("[MenuPanelOptions]", s);
		Assert.EndsWith("coins 1.000", s);
		Run("push MenuPanelHelp");
		Run("wait 0.3");
		Run("key Escape");
		Run("wait 0.5");
		// Going back from help to options shows no ad; closing options, the last panel, shows
		// exactly one.
		Assert.Empty(Heyzap.HeyzapAds.Shown);
		Run("key Escape");
		Run("wait 0.5");
		Assert.Single(Heyzap.HeyzapAds.Shown);
		Run("key Escape");
		Run("wait 0.3");
		// The third Escape opens the exit dialog, and "dialog no" keeps the game running with no
		// dialog left.
		Run("dialog no");
		Run("wait 1");
		Assert.False(Host.Quit);
		Assert.DoesNotContain("[DialogPanel]", Run("show"));
	}
}
