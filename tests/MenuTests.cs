// The main menu's screens and the rules they rest on, run from the menu scene as a player presses.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	static MainMenu M { get { return Scenes.Menu.menu; } }
	static IAPScreenHandler Iap { get { return Scenes.Menu.iap; } }

	static void Menu ()
	{
		Load ("MainMenu", 60);
	}

	static int Lit (GameObject[] bars)
	{
		return bars.Count (b => b.activeSelf);
	}

	static LevelButtonController Level (int n)
	{
		return Scenes.Menu.buttons ["Level" + n].transform.parent.GetComponent<LevelButtonController> ();
	}

	static void Until (string level)
	{
		for (int i = 0; i < 300 && Application.loadedLevelName != level; i++)
			Frames (1);
		Assert.Equal (level, Application.loadedLevelName);
	}

	static bool PurchaseScreenOn (bool coins)
	{
		return M.isIAPView && Shown (M.IAPScreen) && Iap.coinOffers.activeSelf == coins && Iap.cashOffers.activeSelf != coins;
	}

	[Fact] // level and bar, currencies, switches, free episode two, level-up, kills and silent sign-in from the saved state
	public void Start_ShowsSavedState ()
	{
		ServerPreference.SetXP (6625);
		ServerPreference.AddGold (5);
		PreferenceManager.setSoundStatus (false);
		PreferenceManager.setMusicStatus (false);
		PreferenceManager.setNotificationStatus (false);
		PreferenceManager.HasLogIn = true;
		Constants.CachedServerData_GangBO.killPoints = 42;
		Constants.ShouldShowLevelUp = true;
		Menu ();
		Assert.Equal ("11", M.levelNumber.text);
		Assert.Equal (25f / 1320f, M.levelBar.localScale.x, 4);
		Assert.True (PreferenceManager.IsEpisodeTwoUnlocked ());
		Assert.Equal ("25", M.coinCurrency.text);
		Assert.Equal ("1000", M.cashCurrency.text);
		Assert.Equal ("Sounds / Off", M.soundLabel.text);
		Assert.Equal ("Music / Off", M.musicLabel.text);
		Assert.Equal ("Notification / Off", M.notificationLabel.text);
		Assert.False (M.BG.GetComponent<AudioSource> ().isPlaying);
		Assert.True (Shown (M.LevelUp));
		Assert.Equal ("11", M.levelUpScreenVal.text);
		Assert.Equal ("42", M.killCount.text);
		Assert.False (M.SigIn_Btn.activeSelf);
	}

	[Fact] // back from gameplay by Next the menu goes on to the gun area; back from the tutorial it opens the store, back key held
	public void Start_ComingBackFromGameplayOrTutorial ()
	{
		PlayerPrefs.SetInt ("TutorialShown", 1);
		Constants.isComingFromGameplay = Constants.FromNext = true;
		Menu ();
		Assert.Equal (MainMenu.View.START2, M.currentView);
		Assert.False (Constants.FromNext);
		PlayerPrefs.SetInt ("TutorialShown", 0);
		Constants.isComingFromGameplay = false;
		Constants.isComingFromTutorial = true;
		Menu ();
		Assert.True (M.tutorialFlow1.gameObject.activeSelf && Shown (M.tutorialFlow1) && Shown (M.Main2));
		Tap (KeyCode.Escape);
		Assert.False (Host.QuitCalled);
	}

	[Fact] // START, gun area, level select, Level2 (3 open), Play: upgrades sent, mission started, energy spent, LoadingScene aims at ShipLevel2
	public void Play_GoesThroughLevelSelectToTheChosenLevel ()
	{
		PlayerPrefs.SetInt ("CinematicPlayed", 1);
		ServerPreference.SetXP (360);
		Menu ();
		Press ("OnPlayButtonPressed");
		Assert.Equal (MainMenu.View.START2, M.currentView);
		Press ("upgradeDamage");
		Press ("OnPlayButtonPressed");
		Assert.Equal (MainMenu.View.LEVELSSERIAL, M.currentView);
		Press ("Level2");
		// Pressed twice before the server answers, one mission starts.
		Scenes.Menu.Press ("OnPlayButtonPressed");
		Press ("OnPlayButtonPressed", 0.2f);
		Assert.Equal (12, PreferenceManager.getAirGunDamage (0));
		Assert.True (M.sparks.activeSelf);
		Until ("LoadingScene");
		Assert.Equal ("ShipLevel2", SwitchScreenScript.Target);
		Assert.Equal (9f, EnergyManager.EnergyValue);
	}

	[Fact] // the before-play tutorial's Play starts level 1 at once; a fresh player goes to the cinematic first
	public void Play_TutorialShortcutGoesToCinematics ()
	{
		Tank3DBeforePlayTutorial.GoToGameplay = true;
		Constants.Selected_Level = 5;
		Menu ();
		Scenes.Menu.Press ("OnPlayButtonPressed");
		Assert.Equal (1, Constants.Selected_Level);
		Assert.Equal (120, Constants.NextLevelExp);
		Until ("LoadingScene");
		Assert.Equal ("Cinematics", SwitchScreenScript.Target);
		Assert.Equal (9f, EnergyManager.EnergyValue);
	}

	[Fact] // with no energy, Play at the level select opens the energy panel and starts nothing
	public void Play_WithoutEnergyOpensEnergyPanel ()
	{
		for (int i = 0; i < 10; i++)
			EnergyManager.UseEnergy ();
		Menu ();
		Press ("OnPlayButtonPressed");
		Press ("OnPlayButtonPressed");
		Press ("OnPlayButtonPressed", 4);
		Assert.True (Shown (M.Energy));
		Assert.False (M.sparks.activeSelf);
		Assert.Equal ("MainMenu", Application.loadedLevelName);
	}

	[Fact] // Escape closes the purchase screen and clears isIAPView, so the next Escape works again (START quits)
	public void Back_ClosesPurchaseScreenThenQuits ()
	{
		Menu ();
		Press ("OnOffersPressed");
		Assert.True (M.isIAPView && Shown (M.IAPScreen) && Iap.backButton.activeSelf);
		Tap (KeyCode.Escape);
		Seconds (1);
		Assert.False (M.isIAPView || Shown (M.IAPScreen) || Iap.backButton.activeSelf);
		Assert.False (Host.QuitCalled);
		Tap (KeyCode.Escape);
		Assert.True (Host.QuitCalled);
	}

	[Fact] // overlays close first (energy, health, leaderboard, purchase screen), then views; ignored under the lock and while disabled
	public void Back_OverlaysFirstThenViews ()
	{
		Menu ();
		Press ("OnOptionsPressed");
		AnimateTweenUsingPositionArray[] overlays = { M.Energy, M.Health, M.Leaderboard, M.IAPScreen };
		foreach (string b in new[] { "OnEnergyPressed", "OnHealthPressed", "OnLeaderboardPressed", "OnOffersPressed" })
			Press (b, 0.1f);
		Tap (KeyCode.Escape);
		Seconds (1.5f);
		Assert.True (overlays.All (Shown));
		for (int i = 0; i < 4; i++) {
			Tap (i % 2 == 0 ? KeyCode.Escape : KeyCode.P);
			Seconds (1);
			for (int j = 0; j < 4; j++)
				Assert.Equal (j > i, Shown (overlays [j]));
		}
		Press ("OnEnergyPressed", 0.1f);
		Press ("OnEnergyRefillCanceled");
		Constants.isBackButtonDisabled = true;
		Tap (KeyCode.Escape);
		Assert.Equal (MainMenu.View.OPTIONS, M.currentView);
		Constants.isBackButtonDisabled = false;
		Tap (KeyCode.Escape);
		Assert.Equal (MainMenu.View.START, M.currentView);
		Seconds (1);
		Tap (KeyCode.Escape);
		Assert.True (Host.QuitCalled);
	}

	[Fact] // SetIgnoreInput counts its locks, clamped at zero, so extra releases cannot cancel a later lock
	public void IgnoreInput_CountsAndClampsAtZero ()
	{
		Menu ();
		M.SetIgnoreInput (false);
		M.SetIgnoreInput (false);
		M.SetIgnoreInput (true);
		M.SetIgnoreInput (true);
		M.SetIgnoreInput (false);
		Tap (KeyCode.Escape);
		Assert.False (Host.QuitCalled);
		M.SetIgnoreInput (false);
		Tap (KeyCode.Escape);
		Assert.True (Host.QuitCalled);
	}

	[Fact] // sounds, music and notifications switch and are saved; music stops and starts
	public void Options_SwitchSaveAndPlayMusic ()
	{
		Menu ();
		AudioSource music = M.BG.GetComponent<AudioSource> ();
		Assert.True (music.isPlaying);
		Press ("OnOptionsPressed");
		Assert.Equal (MainMenu.View.OPTIONS, M.currentView);
		foreach (string b in new[] { "OnSoundsPressed", "OnMusicPressed", "OnNotificationPressed" })
			Press (b, 0);
		Assert.Equal ("Sounds / Off", M.soundLabel.text);
		Assert.Equal ("Music / Off", M.musicLabel.text);
		Assert.Equal ("Notification / Off", M.notificationLabel.text);
		Assert.False (PreferenceManager.getSoundStatus () || PreferenceManager.getMusicStatus () || PreferenceManager.getNotificationStatus ());
		Assert.False (music.isPlaying);
		Press ("OnMusicPressed", 0);
		Assert.Equal ("Music / On", M.musicLabel.text);
		Assert.True (music.isPlaying && PreferenceManager.getMusicStatus ());
	}

	[Fact] // energy and health refills for 10 coins through the server; with too few coins the store's coin offers open
	public void Refill_BuysWithCoinsOrOpensPurchaseScreen ()
	{
		EnergyManager.UseEnergy ();
		HealthManager.HealthValue = 5;
		Menu ();
		Press ("OnEnergyPressed");
		Press ("OnEnergyRefillPressed");
		Assert.Equal (10f, EnergyManager.EnergyValue);
		Assert.Equal ("10", M.coinCurrency.text);
		Assert.False (Shown (M.Energy));
		Press ("OnHealthPressed");
		Press ("OnHealthRefillPressed");
		Assert.Equal (10f, HealthManager.HealthValue);
		Assert.Equal (0, ServerPreference.GetGold ());
		Assert.False (Shown (M.Health));
		EnergyManager.UseEnergy ();
		Press ("OnEnergyPressed");
		Press ("OnEnergyRefillPressed");
		Assert.Equal (9f, EnergyManager.EnergyValue);
		Assert.True (PurchaseScreenOn (true));
		Assert.False (Shown (M.Energy));
	}

	[Fact] // a full bar does nothing; a server error opens the error screen, whose retry repeats the refill
	public void Refill_FullBarIgnoredAndErrorRetried ()
	{
		Menu ();
		Press ("OnEnergyPressed");
		Press ("OnEnergyRefillPressed");
		Assert.Equal (20, ServerPreference.GetGold ());
		Assert.True (Shown (M.Energy));
		Assert.False (M.isIAPView);
		HealthManager.HealthValue = 3;
		ServerCallHandler.FailNext = true;
		Press ("OnHealthRefillPressed");
		Assert.True (M.errorScreen.gameObject.activeSelf);
		Assert.Equal ("Could not reach the server", M.errorScreen.messageText.text);
		Assert.Equal (3f, HealthManager.HealthValue);
		Press ("OnRetryPressed");
		Assert.False (M.errorScreen.gameObject.activeSelf);
		Assert.Equal (10f, HealthManager.HealthValue);
		Assert.Equal (10, ServerPreference.GetGold ());
	}

	[Fact] // the leaderboard loads at the start (band, kill points, ranking) and opens; after a failed load it opens on the monthly view
	public void Leaderboard_LoadsAndOpens ()
	{
		Constants.CachedServerData_GangBO.killPoints = 2000;
		Menu ();
		LeaderboardViewHandler view = M.Leaderboard.GetComponent<LeaderboardViewHandler> ();
		Assert.Equal ("20%", M.position.text);
		Assert.Equal ("2000", view.killPointsText.text);
		Assert.Contains ("\n4. You 2000\n", view.rankingText.text);
		Press ("OnLeaderboardPressed");
		Assert.True (Shown (M.Leaderboard) && view.newsView.activeSelf);
		ServerCallHandler.FailNext = true;
		Menu ();
		view = M.Leaderboard.GetComponent<LeaderboardViewHandler> ();
		Press ("OnLeaderboardPressed");
		Assert.True (Shown (M.Leaderboard) && view.monthlyView.activeSelf);
		Assert.False (view.newsView.activeSelf);
	}

	[Fact] // the first band met from the best down (1%, 5%, 20%, 50%, else 100%); a count of 0 shows 100%
	public void Leaderboard_Bands ()
	{
		Menu ();
		LeaderBoard board = new LeaderBoard { Top1Percent = 100, Top5Percent = 50, Top20Percent = 20, Top50Percent = 10 };
		foreach (Tuple<int, string> c in new[] { Tuple.Create (100, "1%"), Tuple.Create (50, "5%"), Tuple.Create (20, "20%"), Tuple.Create (10, "50%"), Tuple.Create (9, "100%") }) {
			board.count = c.Item1;
			M.SetupTopBarLeaderboardPosition (board);
			Assert.Equal (c.Item2, M.position.text);
		}
		M.SetupTopBarLeaderboardPosition (new LeaderBoard ());
		Assert.Equal ("100%", M.position.text);
	}

	[Fact] // short of gold the purchase screen opens; with 500 gold episode two unlocks at 7000 XP and the level buttons are rebuilt
	public void EpisodeTwo_PaidUnlock ()
	{
		Menu ();
		Press ("UnlockEpisode");
		Seconds (1);
		Assert.True (M.isIAPView && Shown (M.IAPScreen));
		Assert.Equal (0, ServerPreference.GetXP ());
		Assert.False (PreferenceManager.IsEpisodeTwoUnlocked ());
		ServerPreference.AddGold (580);
		Press ("UnlockEpisode");
		Assert.Equal (100, ServerPreference.GetGold ());
		Assert.Equal ("100", M.coinCurrency.text);
		Assert.Equal (7000, ServerPreference.GetXP ());
		Assert.Equal ("11", M.levelNumber.text);
		Assert.True (PreferenceManager.IsEpisodeTwoUnlocked ());
		Assert.True (Level (10).isUnlocked && Level (11).isUnlocked);
		Assert.False (Level (12).isUnlocked);
	}

	[Fact] // the flagged level-up screen; Continue adds 1 gold and shows rate-us to an unrated player above level 1
	public void LevelUp_ContinueAddsGoldAndAsksRating ()
	{
		ServerPreference.SetXP (360);
		Constants.ShouldShowLevelUp = true;
		Menu ();
		Assert.True (Shown (M.LevelUp));
		Assert.Equal ("3", M.levelUpScreenVal.text);
		Assert.Equal ("1", M.levelUpScreenReward.text);
		Press ("OnLevelUpContinuePressed");
		Assert.False (Shown (M.LevelUp));
		Assert.Equal (21, ServerPreference.GetGold ());
		Assert.Equal ("21", M.coinCurrency.text);
		Assert.True (M.RateUs.gameObject.activeSelf && Shown (M.RateUs));
	}

	[Fact] // store button, equip state of the shown gun, upgrade sections (sent only with cash), upgrade view, levels section
	public void Store_EquipUpgradeAndSections ()
	{
		Menu ();
		Press ("OnPlayButtonPressed");
		Assert.True (M.equippedButton.activeSelf && !M.equipButton.activeSelf);
		Press ("OnStoreButtonPressed");
		Assert.False (Shown (M.Main2));
		Constants.setIsGunUnLocked (6, true);
		Press ("Rifle6", 0);
		Assert.True (M.equipButton.activeSelf && !M.equippedButton.activeSelf);
		Press ("OnEquipPressed", 0);
		Assert.Equal (6, PreferenceManager.getSelectedGun ());
		Assert.True (M.equippedButton.activeSelf && !M.equipButton.activeSelf);
		Press ("Rifle1", 0);
		M.MoveToUpgradeSection (0, true, false);
		Seconds (2.5f);
		Assert.Equal (5, Scenes.Menu.store.gunMoveCounter);
		Assert.Equal (500, Constants.getPlayerCash ());
		Assert.True (Shown (Scenes.Menu.store.upgradeButtonsPanel) && Shown (M.Main2));
		M.MoveToUpgradeSection (1, false, false);
		Seconds (1.5f);
		Assert.Equal (500, Constants.getPlayerCash ());
		Press ("OnUpgradePressed");
		Assert.Equal (MainMenu.View.UPGRADE, M.currentView);
		Press ("OnBackButtonPressed");
		Assert.Equal (MainMenu.View.START, M.currentView);
		Assert.Equal (37, PreferenceManager.getAirGunDamage (5));
		M.MoveToLevelsSection ();
		Seconds (1.5f);
		Assert.Equal (MainMenu.View.LEVELSSERIAL, M.currentView);
		Assert.True (Shown (M.LevelsMain));
	}

	[Fact] // the serial hunts of episodes 1 to 4 (level select); the random hunt (level -1, gun area) played on to its ship level
	public void Hunts_RandomAndSerial ()
	{
		PlayerPrefs.SetInt ("CinematicPlayed", 1);
		Menu ();
		for (int n = 1; n <= 4; n++) {
			Press ("OnSerialHuntPressed" + n);
			Assert.Equal (n, Constants.CURRENT_EPISODE);
			Assert.Equal (MainMenu.View.LEVELSSERIAL, M.currentView);
			Assert.Equal (MainMenu.LevelType.SERIAL, M.selectedLevelType);
		}
		Press ("OnRandomHuntPressed");
		Assert.Equal (-1, Constants.Selected_Level);
		Assert.Equal (MainMenu.View.START2, M.currentView);
		Assert.Equal (MainMenu.LevelType.RANDOM, M.selectedLevelType);
		Assert.True (Shown (M.Main2));
		Press ("OnPlayButtonPressed");
		Press ("OnPlayButtonPressed");
		Until ("ShipLevel-1");
		Frames (2);
		Assert.Contains ("Server: Success: Mission -1 started", Host.Log);
		Assert.Equal (-1, Scenes.Level.number);
		Assert.NotNull (Scenes.Level.player);
		Assert.DoesNotContain (Host.Log, l => l.StartsWith ("ERROR"));
	}

	[Fact] // offers, ad coins and ad cash open the purchase screen; remove ads and restore go to billing (unpaid, then paid)
	public void Purchases_OpenScreenAndGoToBilling ()
	{
		Menu ();
		foreach (string b in new[] { "OnOffersPressed", "OnAdCoinsPressed", "OnAdCashPressed" }) {
			Press (b);
			Assert.True (M.isIAPView && Shown (M.IAPScreen) && Iap.backButton.activeSelf);
			Press ("onBACK");
			Assert.False (M.isIAPView || Shown (M.IAPScreen));
		}
		Press ("OnRemoveAdsPressed", 0);
		Press ("OnRestorePressed", 0);
		Assert.False (PreferenceManager.AdsRemoved);
		InAppHandler.TestAnswerPaid = true;
		Press ("OnRestorePressed", 0);
		Assert.True (PreferenceManager.AdsRemoved);
	}

	[Fact] // Login signs in, is saved, hides the sign-in button and loads achievements; achievements shown
	public void SignIn_AndAchievements ()
	{
		Menu ();
		Assert.True (M.SigIn_Btn.activeSelf);
		Press ("OnLoginPressed", 0);
		Assert.True (PreferenceManager.HasLogIn);
		Assert.False (M.SigIn_Btn.activeSelf);
		Assert.Contains ("GPGUI: Loaded Achievements: 0", Host.Log);
		Press ("OnAchievementsPressed", 0);
		Assert.Contains (Host.Log, l => l.StartsWith ("Achievements unlocked"));
	}

	[Fact] // each frame the energy and health bars and their texts follow the saved values
	public void Bars_FollowEnergyAndHealth ()
	{
		Menu ();
		Assert.Equal ("is currently full", M.energyTime.text);
		Assert.Equal ("is currently full", M.healthTime.text);
		Assert.Equal (10, Lit (M.energyBars));
		Assert.Equal (10, Lit (M.healthBars));
		for (int i = 0; i < 3; i++)
			EnergyManager.UseEnergy ();
		HealthManager.HealthValue = 4.5f;
		Frames (1);
		Assert.Equal (7, Lit (M.energyBars));
		Assert.Equal (4, Lit (M.healthBars));
		Assert.Equal ("will increase in 10 minutes", M.energyTime.text);
		Assert.Equal ("refills automatically in 30 minutes", M.healthTime.text);
	}

	[Fact] // bar i is lit when i + 1 <= value (none at 0); health is ten times its share, so 0.95 lights nine bars
	public void Bars_Mapping ()
	{
		Menu ();
		for (int i = 0; i < 9; i++)
			EnergyManager.UseEnergy ();
		HealthManager.HealthValue = 9.5f;
		Frames (1);
		Assert.True (M.energyBars [0].activeSelf);
		Assert.Equal (1, Lit (M.energyBars));
		Assert.Equal (9, Lit (M.healthBars));
		EnergyManager.UseEnergy ();
		HealthManager.HealthValue = 0.9f;
		Frames (1);
		Assert.Equal (0, Lit (M.energyBars));
		Assert.Equal (0, Lit (M.healthBars));
	}
}
