/*
 * Drives the whole game through GameTest's typed commands, with one Fact for each feature a player
 * meets. Each test starts the preloader or goes to the title, then issues click, wait, press,
 * move, collide, key and answer commands. It then checks objects found by name, Text labels, the
 * saved DataManager state, printed console lines and the analytics hits read back from the cache
 * file. The data folder belongs to the test instance, so a second ToTitle after quit or pause
 * reloads what the first run saved. The singletons are static, so tests rely on GameTest running
 * them one at a time.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using BRIDAVEX;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game does for a player, driven by the typed commands as a player would.</summary>
public class JobTests : GameTest
{
	/// <summary>
	/// Reads the current string of the Text component on the named object, so labels the game
	/// rewrites are compared by value.
	/// </summary>
	static string Label(string name) { return Find<Text>(name).text; }
	static GlobalAdManager Ads { get { return GlobalAdManager.Instance; } }

	/// <summary>A hit holding every part (fields as the cache file keeps them, e.g. "ec=LevelWin").</summary>
	bool Hit(params string[] parts) { return Hits().Any(h => parts.All(h.Contains)); }

	/// <summary>Hits the wall at speed 5, then waits out the 3.5 s cooldown.</summary>
	void Crash(int times)
	{
		// The wait after each collision matters: two collisions with no wait between them cost
		// only one heart, as the hearts test shows.
		for (int i = 0; i < times; i++) Run("collide Car0 Wall 5", "wait 4");
	}

	[Fact]
	public void StartPlaysThePreloaderAndLoadsGameSceneOnceKeepingTheManagers()
	{
		Start();
		// Kept so the end of the test can check that the same DataManager instance survives the
		// scene change.
		DataManager data = Data;
		List<string> labels = new List<string>();
		HashSet<int> frames = new HashSet<int>();
		// 64 steps of 1/32 s cover two seconds of game time, sampling the animation frame and the
		// loading label at each step.
		for (int i = 0; i < 64; i++)
		{
			Run("wait 0.03125");
			if (Active("PreloaderAnimation")) frames.Add(Find<ImageArray>("PreloaderAnimation").index);
			// The first time the transition screen shows, a second navigation is requested while
			// one is running; the later checks expect it to change nothing, with GameScene loaded
			// once and the title shown.
			if (Active("TransitionLoad") && labels.Count == 0)
				TransitionManager.Instance.navigateToScene("Debug");
			// A label is added only when it differs from the last one added, so the list holds
			// each step of the dots once, in order.
			if (Active("TransitionLoad") && (labels.Count == 0 || labels.Last() != Label("LoadingLabel"))) labels.Add(Label("LoadingLabel"));
		}
		// All eight frames 0 to 7 must have been shown within the two seconds.
		Assert.Equal(Enumerable.Range(0, 8), frames.OrderBy(f => f));
		Assert.Equal(new[] { "Loading ", "Loading .", "Loading ..", "Loading ..." }, labels);
		Run("wait 2");
		Assert.True(Active("TitleScreen"));
		Assert.False(Active("NextCar"));
		string output = Output();
		Assert.Single(output.Split('\n'), l => l.Contains("[Scene] GameScene loaded"));
		Assert.Same(data, Data);
		// Unity keeps objects carried across scene loads in the scene named DontDestroyOnLoad, so
		// each manager must sit there after GameScene loads.
		foreach (string manager in new[] { "LocalDataManager", "DataManager", "SoundManager", "TransitionManager", "GlobalAdManager", "AddAppterManager",
			"ChartboostCustomManager", "UnityAdsManager", "StoreManager", "SocialManager", "MobileManager", "SeltetorGoogleAnalytics", "AnalyticsManager", "WebManager" })
			Assert.Equal("DontDestroyOnLoad", GameObject.Find(manager).scene.name);
		// Each start-up line appears exactly once, so no manager is started again by the scene
		// change.
		foreach (string once in new[] { "Chartboost init!", "[AATKit] init", "[Billing] connected", "[GoogleAnalytics] initialised", "UNITY ADS CUSTOM: start" })
			Assert.Single(output.Split('\n'), l => l.Contains(once));
	}

	[Fact]
	public void TheShippedSettingsAreParsedAndStartTheWaitingManagers()
	{
		ToTitle();
		// Each assertion below samples one of the shipped sheets: general values, ad codes, store,
		// car prices, cross-promotion links and localisation.
		LocalDataObject settings = LocalDataManager.Instance.localData;
		Assert.Equal("000000000", settings.appleId);
		Assert.Equal("UA-00000000-1", settings.googleAnalyticsId);
		Assert.Equal(new[] { 1, 3, 2, 2 }, new[] { settings.gameUpdateLevel, settings.rateThisAppAfterTransitions, settings.showInterstitialAfterContinue, settings.showInterstitialAfterRestart });
		Assert.Equal("0000000", settings.getUnityAdsId);
		Assert.Equal(new[] { 10, 60, 150 }, settings.storeSettings.diamondPacks.Select(p => p.value));
		Assert.Equal(new[] { 5, 2 }, new[] { settings.storeSettings.startDiamonds, settings.storeSettings.videoAdsRewardDiamonds });
		Assert.Equal(20, settings.localItemsSettings.carSkinsPrices.Length);
		Assert.Equal(5, settings.localItemsSettings.carSkinsPrices[1].priceDiamonds);
		Assert.Equal("https://example.com/games/sample-puzzle/android", settings.crossPromotion.thumbs[1].link.googlePlay);
		Assert.Equal("Spielen", settings.localizationStrings["de"]["play"]);
		Assert.Equal(new[] { 2, 2 }, Ads.adIndexMax);
		Assert.Contains("[UnityAds] initialize game id 0000000", Output());
		Assert.Empty(GoogleSpreadsheetUtils.loadQueue); // each failed request is taken off the queue

		// Replaces the saved sheet list with only the first string loaded in this run, before quit
		// writes the save.
		Data.persistentObject.localDataStrings = new List<string> { LocalDataManager.Instance.localDataStrings[0] };
		Run("quit"); // a save that cached the first sheet alone: the others come from the shipped copy
		ToTitle();
		Assert.Equal("Spielen", LocalDataManager.Instance.localData.localizationStrings["de"]["play"]);
	}

	[Fact]
	public void ProgressIsSavedOnQuitAndResetClearsIt()
	{
		ToTitle();
		// A new save starts with 5 diamonds, the startDiamonds value read in the settings test.
		Assert.Equal(5, Data.persistentObject.diamonds);
		Run("click MusicOffButton");
		ToLevel();
		Win();
		// Car 1 costs 5 diamonds, so buying it spends all five: after the restart the save must
		// hold 0 diamonds and the car as bought.
		Run("click CompleteGarageButton", "wait 3", "click RightButton", "click BuyButton", "quit");
		Assert.True(Engine.HasQuit);
		ToTitle();
		Assert.Equal(0, Data.persistentObject.diamonds);
		Assert.Equal(0f, Data.persistentObject.musicVolume);
		Assert.Equal(3, Data.persistentObject.starsLevels[0]);
		Assert.True(Data.persistentObject.unlockLevels[1]);
		Assert.True(Data.persistentObject.boughtCars[1]);
		// Reset takes effect at once, without a restart, clearing stars, unlocks and bought cars
		// together.
		Run("click ResetProgressButton");
		Assert.Equal(0, Data.persistentObject.starsLevels[0]);
		Assert.False(Data.persistentObject.unlockLevels[1]);
		Assert.False(Data.persistentObject.boughtCars[1]);
		Engine.Pause(true); // the device pauses the app: the reset is saved too
		// The restart here follows no quit, so the reset can only have reached disk through the
		// pause.
		ToTitle();
		Assert.False(Data.persistentObject.boughtCars[1]);
	}

	[Fact]
	public void LevelSelectShowsTheOpenPacksAndTheLevelsWithLocksAndStars()
	{
		ToTitle();
		ToLevel();
		Win();
		Run("click CompleteLevelsButton", "wait 3");
		// Pack buttons are named from Pack0 but titled from "Pack 1"; only the first three show
		// the free marker.
		for (int pack = 0; pack < 4; pack++)
		{
			PackButton button = Find<PackButton>("Pack" + pack);
			Assert.Equal("Pack " + (pack + 1), button.title.text);
			Assert.Equal(pack < 3, button.free[0].activeSelf);
		}
		// Clicking the closed Pack3 does not open the level grid, while the open Pack0 replaces
		// the pack list with it.
		Run("click Pack3", "wait 1");
		Assert.False(Active("Levels"));
		Run("click Pack0", "wait 1");
		Assert.False(Active("Packs"));
		// After one win in pack 0, level 0 holds 3 stars and level 1 is open; levels from 2 on are
		// locked. Titles are two digits, "01" to "09".
		for (int level = 0; level < 9; level++)
		{
			LevelButton button = Find<LevelButton>("Level" + level);
			Assert.Equal((level + 1).ToString("00"), button.title.text);
			Assert.Equal(level > 1, button.locked[0].activeSelf);
			Assert.Equal(level == 0 ? 3 : 0, button.GetComponentsInChildren<Text>().Count(t => t.name == "StarOn"));
		}
		// A locked level that is clicked opens no garage and leaves the current level at 0.
		Run("click Level2", "wait 3");
		Assert.False(Active("GarageScreen"));
		Assert.Equal(0, Data.currentLevel);
		Run("click BackToPacksButton", "wait 1");
		Assert.True(Active("Packs"));
		Assert.False(Active("Levels"));
	}

	[Fact]
	public void ALockedLevelOpensAfterAVideo()
	{
		ToTitle();
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1");
		// Clicking the locked Level1 plays a video; within 2 s the level is saved as unlocked and
		// its button shows the free look. The start and the completion of the ad are both reported
		// under unlock_level.
		Run("click Level1", "wait 2");
		Assert.True(Data.persistentObject.unlockLevels[1]);
		Assert.True(Find<LevelButton>("Level1").free[0].activeSelf);
		Assert.True(Hit("ec=AdStarted_Video", "el=unlock_level"));
		Assert.True(Hit("ec=AdComplete_Video", "el=unlock_level"));
		// Once open, the same button goes to the garage and makes level 1 current.
		Run("click Level1", "wait 3");
		Assert.True(Active("GarageScreen"));
		Assert.Equal(1, Data.currentLevel);
	}

	[Fact]
	public void TheGarageBrowsesBuysAndPlaysTheCarsAndTurnsThem()
	{
		ToTitle();
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 3");
		// The first car has no left neighbour, so the left arrow is hidden.
		Assert.False(Active("LeftButton"));
		Run("click RightButton");
		Assert.True(Active("GarageCar1"));
		// Car 1 costs 5, exactly the starting diamonds, so buying it leaves 0 and swaps Buy for
		// Play.
		Assert.Equal("Buy for 5", Label("BuyLabel"));
		Assert.False(Active("PlayButton"));
		Run("click BuyButton");
		Assert.Equal(0, Data.persistentObject.diamonds);
		Assert.Equal("0", Label("GarageDiamondsLabel"));
		Assert.True(Active("PlayButton"));
		Assert.False(Active("BuyButton"));
		// With 0 diamonds, car 2 can't be paid for, so Buy opens the store instead and the car
		// stays unbought.
		Run("click RightButton", "click BuyButton", "wait 1");
		Assert.True(Active("StorePanel"));
		Assert.False(Data.persistentObject.boughtCars[2]);
		Run("click CloseStoreButton", "wait 1");
		Assert.False(Active("LockedCarPanel"));
		// Fifteen more clicks reach car 17, which the shipped update level leaves locked: the
		// locked panel replaces the buy button.
		for (int car = 3; car <= 17; car++) Run("click RightButton");
		Assert.True(Active("LockedCarPanel"));
		Assert.False(Active("BuyButton"));
		// Back to car 1, the bought one, so Play starts with it.
		for (int car = 17; car > 1; car--) Run("click LeftButton");

		Transform turntable = GameObject.Find("Turntable").transform, lens = GameObject.Find("GarageCameraLens").transform;
		float yaw = turntable.eulerAngles.y;
		// A horizontal drag of 100 on the car area must turn the turntable by more than 8 degrees
		// the negative way; DeltaAngle handles the wrap at 360.
		Run("drag RotateCarArea 0 0 100 0");
		Assert.True(Mathf.DeltaAngle(yaw, turntable.eulerAngles.y) < -8);
		float height = lens.localPosition.y;
		Vector3 lensAt = lens.position;
		// A vertical drag on the camera area must raise the lens by more than 0.4 and move it in
		// world space.
		Run("drag RotateCameraArea 0 100 0 0");
		Assert.True(lens.localPosition.y > height + 0.4f);
		Assert.NotEqual(lensAt, lens.position);

		// The level spawns the chosen car as Car1 in place of Car0.
		Run("click PlayButton", "wait 3");
		Assert.True(Active("HudPanel"));
		Assert.True(Active("Car1"));
		Assert.False(Active("Car0"));
	}

	[Fact]
	public void PlayingALevelToTheSpotWinsAndStoresTheStars()
	{
		ToTitle();
		ToLevel();
		Run("wait 1");
		// The clock doesn't run before the gas pedal is pressed: after a second of waiting it
		// still reads the full minute.
		Assert.Equal("01:00:00", Label("TimeLabel"));
		Run("press GasPedal", "wait 1", "release GasPedal");
		Assert.Equal("00:58:96", Label("TimeLabel"));
		Run("move Car0 10 0 0", "wait 0.1");
		Assert.Equal(333.4f, GameObject.Find("ParkingArrow(Clone)").transform.eulerAngles.y, 1);
		// The car placed at (0, 0, 20) facing 90 is in the parking place, so the arrow goes and
		// the 5-second hold starts.
		Run("move Car0 0 0 20 90", "wait 1");
		Assert.Equal("Wait for 5 seconds", Label("ParkingTimer"));
		Assert.False(Active("ParkingArrow(Clone)"));
		Run("wait 5");
		Assert.True(Active("CompletePanel"));
		Assert.Equal("Target Time 00:20:00", Label("TargetTimeLabel"));
		// A 1.21 s mission beats the 20 s target, so the top star shows and 3 stars are saved with
		// the next level unlocked.
		Assert.Equal("Mission Time 00:01:21", Label("MissionTimeLabel"));
		Assert.True(Active("CompleteStar2"));
		Assert.Equal(3, Data.persistentObject.starsLevels[0]);
		Assert.True(Data.persistentObject.unlockLevels[1]);
	}

	[Fact]
	public void HitsCostHeartsAndTheContinuePromptContinuesOrFails()
	{
		ToTitle();
		ToLevel();
		// Of two collisions with no wait between them, only the first costs a heart.
		Run("press GasPedal", "wait 0.5", "collide Car0 Wall 5", "collide Car0 Wall 5");
		Assert.Equal(2, Hud.health);
		// None of these costs a heart: a hit at speed 2, a hit against Cargo, a hit by a Wheel and
		// a hit against OutOfBounds. Each is followed by the cooldown wait, so no cooldown hides a
		// loss.
		Run("wait 4", "collide Car0 Wall 2", "wait 4", "collide Car0 Cargo 5", "wait 4", "collide Wheel Wall 5", "wait 4", "collide Car0 OutOfBounds 5", "wait 4");
		Assert.Equal(2, Hud.health);
		Assert.False(Active("Heart2"));
		// Two more hits take the last two hearts and open the continue prompt with a video option.
		Crash(2);
		Assert.True(Active("HitContinuePanel"));
		Assert.True(Active("ContinueVideoButton"));
		// Continuing with diamonds costs one (5 to 4) and refills health to 3.
		Run("click ContinueDiamondButton", "wait 1");
		Assert.Equal(4, Data.persistentObject.diamonds);
		Assert.Equal(3, Hud.health);
		Assert.True(Active("HudPanel"));
		// Three hits from full health reach the prompt again; this time the video continue is
		// used.
		Crash(3);
		Run("click ContinueVideoButton", "wait 2");
		Assert.True(Active("HudPanel"));
		Assert.True(Hit("ec=AdComplete_Video", "el=continue_play"));
		// Running out the 60 s clock also opens the prompt, and abandoning it shows the fail panel
		// with the time-over title.
		Run("wait 60");
		Assert.True(Active("HitContinuePanel"));
		Run("click AbandonButton", "wait 1");
		Assert.True(Active("FailPanel"));
		Assert.Equal("Time over!", Label("FailTitle"));
	}

	[Fact]
	public void AfterTheNinthLevelTheNextPackFollowsInterstitialsAreCountedAndTheLastLevelEndsTheGame()
	{
		ToTitle();
		// Level8 is locked, so the first click plays the unlock video and the second opens the
		// garage.
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level8", "wait 2", "click Level8", "wait 3", "click PlayButton", "wait 3");
		Win();
		// Continue after the last level of pack 0 goes to pack 1, level 0, in the garage.
		Run("click ContinueButton", "wait 3");
		Assert.True(Active("GarageScreen"));
		Assert.Equal(new[] { 1, 0 }, new[] { Data.currentPack, Data.currentLevel });
		Assert.False(Hit("ec=AdStarted_Interstitial"));
		Run("click PlayButton", "wait 3");
		Win();
		Run("click CompleteMenuButton", "wait 3");
		// Going to the menu after the second win is the first step that reports an interstitial,
		// under game_to_menu.
		Assert.True(Hit("ec=AdStarted_Interstitial", "el=game_to_menu"));
		// Pack2's last level is the last level of the open packs, so winning it ends the game: the
		// complete panel offers Play Again instead of Continue.
		Run("click LevelSelectButton", "wait 1", "click Pack2", "wait 1", "click Level8", "wait 2", "click Level8", "wait 3", "click PlayButton", "wait 3");
		Win();
		Assert.Equal("Congratulation, you finished the game!", Label("TargetTimeLabel"));
		Assert.True(Active("PlayAgainButton"));
		Assert.False(Active("ContinueButton"));
	}

	[Fact]
	public void TheStoreListsThePacksAndTellsOfAFailedPurchase()
	{
		ToTitle();
		Run("click StoreButton", "wait 1");
		// Item 0 is the free video pack giving 2, the videoAdsRewardDiamonds setting; items 1 to 3
		// are the paid diamond packs.
		string[] amounts = Enumerable.Range(0, 4).Select(i => GameObject.Find("StoreItem" + i).GetComponent<ItemButtonStore>().currencyLabel.text).ToArray();
		string[] prices = Enumerable.Range(0, 4).Select(i => GameObject.Find("StoreItem" + i).GetComponent<ItemButtonStore>().localPriceLabel.text).ToArray();
		Assert.Equal(new[] { "2x", "10x", "60x", "150x" }, amounts);
		Assert.Equal(new[] { "FREE", "0.99 $", "4.99 $", "9.99 $" }, prices);
		// The paid purchase fails here and opens a dialog, and the diamonds stay at 5.
		Run("click StoreItem1");
		Assert.Contains("Purchase failed", SdkConsole.OpenDialog);
		Assert.Equal(5, Data.persistentObject.diamonds);
		// After the dialog is answered, the free video pays 2 within 2 s: 7 in the save and the
		// label.
		Run("answer ok", "click StoreItem0", "wait 2");
		Assert.Equal(7, Data.persistentObject.diamonds);
		Assert.Equal("7", Label("DiamondsLabel"));
	}

	[Fact]
	public void AdsGoToTheFirstProviderWithOneAndChartboostPausesTheMusic()
	{
		ToTitle();
		// The first provider with an ad serves it: AddAppterManager takes both the banner and the
		// first interstitial.
		Ads.showBanner("BottomCenter", "title");
		Assert.True(Hit("ec=AdStarted_Banner", "ea=AdProvider", "el=AddAppterManager"));
		Ads.showInterstitial("first");
		Assert.True(Hit("ec=AdStarted_Interstitial", "ea=AdProvider", "el=AddAppterManager"));
		Run("wait 1");
		// With AddAppterManager's interstitial used up, the second goes to
		// ChartboostCustomManager. Its ad mutes the music while it shows and restores it once it
		// closes.
		Ads.showInterstitial("second");
		Assert.True(Hit("ec=AdStarted_Interstitial", "ea=AdProvider", "el=ChartboostCustomManager"));
		Run("wait 0.5");
		Assert.True(SoundManager.Instance.isPaused);
		Assert.Contains("[Audio] Music volume 0", Output());
		Run("wait 1");
		Assert.False(SoundManager.Instance.isPaused);
		Assert.Contains("[Audio] Music volume 1", Output());
		bool rewarded = false;
		// The callback runs when the rewarded video completes, within 1.5 s.
		Ads.showVideoAds(() => rewarded = true, "reward");
		Run("wait 1.5");
		Assert.True(rewarded);
		Assert.True(Hit("ec=AdComplete_Video", "ea=AdProvider", "el=AddAppterManager"));

		// On the editor platform no provider serves a banner, so an empty banner is reported.
		Start("Preloader", RuntimePlatform.WindowsEditor);
		Run("wait 3");
		Ads.showBanner("BottomCenter", "editor");
		Assert.True(Hit("ec=AdEmpty_Banner", "el=editor"));
	}

	[Fact]
	public void SoundButtonsSetTheSavedVolumes()
	{
		ToTitle();
		// Both the ambient music and the title jingle play on the title screen.
		Assert.True(AudioController.IsPlaying("AmbianceMusic1"));
		Assert.True(AudioController.IsPlaying("TitleJingle"));
		Run("click MusicOffButton", "click SoundOffButton");
		Assert.False(SoundManager.Instance.musicEnabled);
		Assert.Equal(0f, Data.persistentObject.soundVolume);
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 3");
		// Leaving the title screen stops the jingle.
		Assert.False(AudioController.IsPlaying("TitleJingle"));
		Run("quit");
		// Clears the output so the checks below see only the lines of the restart.
		Output();
		ToTitle();
		string output = Output();
		// The saved zero volumes are applied on start.
		Assert.Contains("[Audio] Music volume 0", output);
		Assert.Contains("[Audio] Sound volume 0", output);
		Run("click MusicOnButton");
		Assert.True(SoundManager.Instance.musicEnabled);
		Assert.Contains("[Audio] Music volume 1", Output());
	}

	[Fact]
	public void AnalyticsKeepsTheClientIdAndRecordsScreensAndEvents()
	{
		ToTitle();
		string cid = PlayerPrefs.GetString("GoogleUniversalAnalytics_clientID");
		Assert.Equal(24, cid.Length);
		// Counts the System Info hits of the first launch; the later launch with a known id must
		// add none.
		int systemInfo = Hits().Count(h => h.Contains("System%20Info"));
		Assert.True(systemInfo > 20);
		ToLevel();
		Assert.True(Hit("t=screenview", "cd=Garage"));
		Assert.True(Hit("t=screenview", "cd=Game"));
		Assert.True(Hit("ec=LevelStart", "ea=Pack", "el=0"));
		// Every hit carries the stored client id.
		Assert.All(Hits(), h => Assert.Contains("cid=" + cid, h));
		Run("quit");
		// The id as an earlier launch made it: a new one would differ from it.
		PlayerPrefs.SetString("GoogleUniversalAnalytics_clientID", "0123456789abcdef01234567");
		PlayerPrefs.Save();
		// Hits past this count belong to the second launch alone.
		int before = Hits().Length;
		ToTitle();
		ToLevel();
		Assert.NotEmpty(Hits().Skip(before));
		Assert.All(Hits().Skip(before), h => Assert.Contains("cid=0123456789abcdef01234567", h));
		Assert.Equal(systemInfo, Hits().Count(h => h.Contains("System%20Info")));
	}

	[Fact]
	public void SocialButtonsLikeThePageAndShareAndTheLoginIsKept()
	{
		ToTitle();
		Run("click LikeButton");
		string output = Output();
		// Like logs in first and only then opens the page's app link.
		Assert.True(output.IndexOf("[Facebook] logged in") < output.IndexOf("[Application] OpenURL fb://page/"));
		Assert.True(Hit("ec=SocialAction", "el=facebook_login"));
		Run("click TwitterButton");
		Assert.Contains("[Twitter] share: Play this awesome game: Parking Game   #ParkingGame", Output());
		Run("quit");
		// The login is kept: after the restart "logged in" is printed without a click.
		ToTitle();
		Assert.Contains("[Facebook] logged in", Output());

		// On the web player, Like opens the web page instead of the app link.
		ToTitle(RuntimePlatform.WindowsWebPlayer);
		Run("click LikeButton");
		Assert.Contains("[Application] OpenURL http://facebook.com/", Output());
	}

	[Fact]
	public void PushesAreCountedTheRatePopUpFollowsScreenChangesAndEscapeAsksBeforeClosing()
	{
		ToTitle();
		Run("push Hello", "click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 3");
		// A push opened before navigating is reported with its text as the label.
		Assert.True(Hit("ec=RemoteNotificationClick", "el=Hello"));
		// Three changes alternating Play and Garage bring no rate dialog; the next change to the
		// garage does.
		for (int change = 2; change <= 4; change++) Run(change % 2 == 0 ? "click PlayButton" : "click GarageButton", "wait 3");
		Assert.Null(SdkConsole.OpenDialog);
		Run("click GarageButton", "wait 3");
		Assert.Contains("\"Like this game?\"", SdkConsole.OpenDialog);
		Run("answer rated", "wait 3"); // the interstitial on the way to the garage is used up: its next loads
		Assert.True(Data.persistentObject.hasRatedApp);
		// Two interstitials in a row, as in the ads test, leave the second provider's ad open when
		// Escape is pressed.
		Ads.showInterstitial("first");
		Run("wait 1");
		Ads.showInterstitial("second");
		// With an ad open, Escape closes the ad and asks nothing; only the next Escape opens the
		// close-app dialog.
		Run("key Escape");
		Assert.Null(SdkConsole.OpenDialog);
		Assert.Contains("[Chartboost] interstitial at Default closed", Output());
		Run("key Escape");
		Assert.Contains("\"Close App\"", SdkConsole.OpenDialog);
		// Answering no keeps the app running, while yes quits it.
		Run("answer no");
		Assert.False(Engine.HasQuit);
		Run("key Escape", "answer yes");
		Assert.True(Engine.HasQuit);
	}

	[Fact]
	public void MoreGamesCobrandAndUrlButtonsOpenTheirLinks()
	{
		ToTitle();
		// On mobile, More Games opens the cross-promotion panel and reports the click from the
		// title screen.
		Run("click MoreGamesButton", "wait 1");
		Assert.True(Active("CrossPromotionPanel"));
		Assert.True(Hit("ec=ClickMoreGamesButton", "el=TitleScreen"));
		Run("click CloseCrossPromotionButton", "wait 1", "click CobrandButton", "click WebsiteButton");
		string output = Output();
		Assert.Contains("[Application] OpenURL http://www.y8.com/", output);
		Assert.Contains("[Application] OpenURL https://www.example.com/", output);

		// On the web player, More Games opens no panel; it redirects the page through ExternalEval
		// with campaign parameters instead.
		ToTitle(RuntimePlatform.WindowsWebPlayer);
		Run("click MoreGamesButton", "wait 1");
		Assert.False(Active("CrossPromotionPanel"));
		output = Output();
		Assert.Contains("[Application] ExternalEval window.location='https://games.example.com/?utm_campaign=ParkingGame&", output);
		Assert.Contains("utm_content=cobrand|TitleScreen", output);
	}

	[Fact]
	public void TheWorldPiecesDoTheirParts()
	{
		ToTitle();
		ToLevel();
		// Inside the out-of-bounds area the alert shows and the alarm plays twice within 1.5 s;
		// leaving hides the alert, and no alarm follows.
		Run("enter Car0 OutOfBounds", "wait 1.5");
		Assert.True(Active("AlertImage"));
		Run("exit Car0 OutOfBounds");
		Assert.False(Active("AlertImage"));
		Assert.Equal(2, Output().Split('\n').Count(l => l.Contains("Car0 plays AlarmSound")));
		Run("wait 2");
		Assert.DoesNotContain("AlarmSound", Output());

		// Damage equals the hit speed of 5, and Repair sets it back to 0.
		Run("press GasPedal", "collide Car0 Wall 5");
		Assert.Equal(5f, Find<VehicleDamage>("Car0").damage);
		Run("click RepairButton");
		Assert.Equal(0f, Find<VehicleDamage>("Car0").damage);

		// Changes to the level, the hidden police car and the moved barrel, are undone by leaving
		// and loading the level again.
		GameObject.Find("PoliceCar0").SetActive(false);
		Run("move Barrel 9 9 9 45", "click MenuButton", "wait 3", "click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 3", "click PlayButton", "wait 3");
		Assert.True(Active("PoliceCar0"));
		Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("Barrel").transform.position);
		// The building mesh and the wall material must each be one of the three listed.
		Assert.Contains(Find<MeshFilter>("Building").mesh.name, new[] { "Tower", "House", "Shop" });
		Assert.Contains(Find<MeshRenderer>("PaintedWall").sharedMaterial.name, new[] { "Brick", "Concrete", "Wood" });
		Assert.Equal(150f, Find<Camera>("GameCamera").layerCullDistances[8]);
		Assert.Equal(0.5f, Find<Image>("HudShade").color.a);
		Assert.False(Active("Decoration0"));
		Assert.False(Active("Decoration1"));
		// The E key launches the jump pad upward at 6.
		Run("key E");
		Assert.Equal(new Vector3(0, 6, 0), Find<Rigidbody>("JumpPad").velocity);
		JetEngine jet = Find<JetEngine>("JetEngine");
		// particlesOn sets the emitter's maximum size to 1, and particlesOff sets its minimum size
		// to 0.
		jet.particlesOn();
		Assert.Equal(1f, Find<EllipsoidParticleEmitter>("JetEngine").maxSize);
		jet.particlesOff();
		Assert.Equal(0f, Find<EllipsoidParticleEmitter>("JetEngine").minSize);
	}

	[Fact]
	public void TheDebugSceneChangesCarsShowsAVideoAndGoesToTheCity()
	{
		// Starts in the Debug scene directly, skipping the preloader.
		Start("Debug");
		Run("wait 1");
		Assert.True(Active("DebugCar0"));
		Assert.False(Active("DebugCar1"));
		Output();
		Run("wait 1");
		Assert.Equal(32, Output().Split('\n').Count(l => l == "True"));
		// The ChangeCar GUI button swaps DebugCar0 for DebugCar1.
		Run("gui ChangeCar");
		Assert.True(Active("DebugCar1"));
		Assert.False(Active("DebugCar0"));
		Run("click ShowVideoButton");
		string output = Output();
		Assert.Contains("[UnityAds] show video", output);
		// The music line is searched for only after the video line, so the music must start again
		// after the video shows.
		Assert.Contains("[Audio] music AmbianceMusic1", output.Substring(output.IndexOf("[UnityAds] show video")));
		// Go to City loads MafiaCity, where no NextCar object is active.
		Run("gui Go to City", "wait 3");
		Assert.Contains("[Scene] MafiaCity loaded", Output());
		Assert.False(Active("NextCar"));
	}
}
