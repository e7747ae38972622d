using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules the game rests on: their edges, each path once.</summary>
public class RuleTests : GameTest
{
	static PersistentObjectData Save { get { return Data.persistentObject; } }
	static LocalDataObject Settings { get { return LocalDataManager.Instance.localData; } }
	int Count(string part) { return Hits().Count(h => h.Contains(part)); }

	// ------------------------------------------------------------ DataManager

	[Fact]
	public void LevelsUseOneFlatIndexKeepTheBestStarsAndContinueWithinAPack()
	{
		ToTitle();
		Save.unlockLevels[9] = true; // pack 1, level 0, opened as a video would
		ToLevel(1, 0);
		Assert.True(Active("Level2-1"));
		Win();
		Run("click CompleteRestartButton", "wait 1", "press GasPedal", "release GasPedal", "wait 41");
		Win();
		Assert.Equal(1, Hud.finalStars);
		Assert.Equal(3, Save.starsLevels[9]);
		Assert.True(Save.unlockLevels[10]);
		Assert.False(Save.unlockLevels[1]);
		Run("click ContinueButton", "wait 1", "click PlayButton", "wait 1");
		Assert.Equal(new[] { 1, 1 }, new[] { Data.currentPack, Data.currentLevel });
		Assert.True(Active("Level2-2"));
		Run("click LevelsButton", "wait 1", "click Pack1", "wait 1");
		Assert.Equal(3, Find<LevelButton>("Level0").GetComponentsInChildren<Text>().Count(t => t.name == "StarOn"));
	}

	[Fact]
	public void PacksAndCarsGrowWithTheUpdateLevelUpToTheirCapsAndTheLastLevelStays()
	{
		ToTitle();
		Settings.gameUpdateLevel = 3; // as a later settings sheet would: 5 packs and 21 cars before the caps
		Save.unlockLevels[35] = true;
		Run("click LevelSelectButton", "wait 1");
		Assert.True(Find<PackButton>("Pack3").free[0].activeSelf);
		Run("click Pack3", "wait 1", "click Level8", "wait 1");
		for (int car = 1; car < Scenes.Cars; car++) Run("click RightButton");
		Assert.False(Active("LockedCarPanel"));
		Assert.True(Active("BuyButton"));
		for (int car = 1; car < Scenes.Cars; car++) Run("click LeftButton");
		Run("click PlayButton", "wait 1");
		Win(); // the last of 36 levels unlocks the spare slot 36
		Assert.True(Save.unlockLevels[36]);
		Assert.False(Active("ContinueButton"));
		Data.setNextLevel(); // no button reaches it on the last level
		Assert.Equal(new[] { 3, 8 }, new[] { Data.currentPack, Data.currentLevel });
	}

	[Fact]
	public void ResetProgressKeepsTheSettingsAndTheFirstLevelStaysOpen()
	{
		ToTitle();
		Save.steerType = 2; // no screen sets the steering, camera and tutorial here
		Save.cameraType = true;
		Save.steerPosition = 0;
		Save.steerSensitivity = 0.8f;
		Save.showCompleteTutorial = false;
		Save.unlockLevels[0] = true;
		Run("click MusicOffButton", "click SoundOffButton", "click ResetProgressButton");
		Assert.False(Save.unlockLevels[0]);
		Assert.Equal(new object[] { 2, true, 0, 0.8f, false, 0f, 0f },
			new object[] { Save.steerType, Save.cameraType, Save.steerPosition, Save.steerSensitivity, Save.showCompleteTutorial, Save.musicVolume, Save.soundVolume });
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1");
		Assert.True(Find<LevelButton>("Level0").free[0].activeSelf);
		Run("click Level0", "wait 1");
		Assert.True(Active("GarageScreen"));
		Save.unlockLevels[3] = true; // the furthest open level is in the first pack
		Data.setLastLevel();
		Assert.Equal(new[] { 0, 3 }, new[] { Data.currentPack, Data.currentLevel });
	}

	// ------------------------------------------------------------ GameHud and LevelClass

	[Fact]
	public void StarsFollowTheTimeThresholdsAndAContinueGivesTimeBack()
	{
		ToTitle();
		ToLevel(); // stars under 20 s and 40 s, time over at 60 s
		Run("press GasPedal", "release GasPedal", "wait 19");
		Assert.True(Active("HudStar2"));
		Run("wait 2");
		Assert.False(Active("HudStar2"));
		Assert.True(Active("HudStar1"));
		Run("wait 20");
		Assert.False(Active("HudStar1"));
		Run("wait 19");
		Assert.True(Active("HitContinuePanel"));
		Run("click ContinueDiamondButton");
		Assert.InRange(Hud.levelTime, 0f, 0.05f); // time over: the clock starts again
		Assert.False(Active("HudStar2")); // but three stars are gone once continued
		Assert.True(Active("HudStar1"));

		Crash(); // before 10 s: the bonus time is floored at 0
		Run("click ContinueDiamondButton");
		Assert.InRange(Hud.levelTime, 0f, 0.05f);
		Run("wait 10");
		Crash();
		float failed = Hud.levelTime;
		Run("click ContinueDiamondButton");
		Assert.InRange(Hud.levelTime, failed - 10, failed - 9.95f);
	}

	void Crash()
	{
		Run("collide Car0 Wall 5", "wait 3.6", "collide Car0 Wall 5", "wait 3.6", "collide Car0 Wall 5");
		Assert.True(Active("HitContinuePanel"));
	}

	[Fact]
	public void ParkingProgressNeedsAFiveSecondHoldThatRestartsOnDriftingOut()
	{
		ToTitle();
		Save.unlockLevels[1] = true;
		ToLevel(0, 1); // CheckPoint0 at (1, 0, 20); ParkingPlace at (11, 0, 40), facing 90
		Run("press GasPedal", "release GasPedal", "move Car0 1 0 26.5");
		Assert.Equal(0, Hud.currentLevel.currentSpotIndex);
		Run("move Car0 1 0 25.5"); // a checkpoint counts within 6 units
		Assert.Equal(1, Hud.currentLevel.currentSpotIndex);
		Slider bar = Find<Slider>("ParkingProgress");
		Run("move Car0 11 0 42.9 102.5"); // 1.5 units and 7.5 degrees past the margins: 0.25 + 0.25
		Assert.Equal(0.5f, bar.value, 3);
		Run("move Car0 11 0 44.4 110"); // 0.5 + 0.5: the bar hides from 0.9 on
		Assert.False(Active("ParkingBar"));
		Run("move Car0 11 0 41 93");
		float clock = Hud.levelTime;
		Assert.Equal("Wait for 6 seconds", Find<Text>("ParkingTimer").text);
		Run("wait 3");
		Assert.Equal("Wait for 3 seconds", Find<Text>("ParkingTimer").text);
		Assert.Equal(clock, Hud.levelTime); // the clock stops while parking
		Run("move Car0 11 0 45 90", "move Car0 11 0 40 90", "wait 4.5");
		Assert.False(Active("CompletePanel"));
		Run("wait 0.6");
		Assert.True(Active("CompletePanel"));
	}

	// ------------------------------------------------------------ ads

	[Fact]
	public void EachInterstitialIndexCountsOnItsOwn()
	{
		ToTitle();
		ToLevel();
		Run("click RestartButton", "wait 1", "click MenuButton", "wait 1"); // index 1 once, index 0 once: 2 calls each show one
		Assert.Equal(0, Count("AdStarted_Interstitial"));
		ToLevel();
		Run("click RestartButton", "wait 1");
		Assert.Equal(1, Count("ec=AdStarted_Interstitial&ea=Placement&el=game_restart"));
		Run("wait 2", "click RestartButton", "wait 1"); // the count starts again after an ad
		Assert.Equal(1, Count("ec=AdStarted_Interstitial&ea=Placement"));
		Run("click GarageButton", "wait 1");
		Assert.Equal(1, Count("el=game_to_garage"));
	}

	[Fact]
	public void AddAppterPaysTheIncentiveOnceAndShowsTheBannerAgainAfterAReload()
	{
		ToTitle();
		Run("click StoreButton", "wait 1", "click StoreItem0"); // the free video: AddAppter's rewarded placement
		Assert.Contains("[AATKit] show fullscreen ad RewardedVideo", Output());
		Assert.Equal(5, Save.diamonds); // paid when the network reports the incentive
		Run("wait 1.1");
		Assert.Equal(7, Save.diamonds);
		GameObject adder = GameObject.Find("AddAppterManager");
		adder.SendMessage("OnUserEarnedIncentive", "RewardedVideo"); // the network reports it again
		Assert.Equal(7, Save.diamonds);
		Assert.Equal(1, Count("ec=AdComplete_Video&ea=Placement"));

		GlobalAdManager.Instance.showBanner("TopLeft", "title");
		Assert.Contains("banner BannerPlacement shows", Output());
		adder.SendMessage("OnShowingEmpty", "BannerPlacement"); // the banner has nothing left: it reloads
		Assert.DoesNotContain("shows", Output());
		Run("wait 0.1"); // the show waits for the reloaded ad
		Assert.Contains("banner BannerPlacement shows", Output());
		adder.SendMessage("OnShowingEmpty", "BannerPlacement");
		GlobalAdManager.Instance.hideBanner(); // hidden while the reload is pending
		Run("wait 0.1");
		Assert.DoesNotContain("shows", Output());
	}

	[Fact]
	public void AShownVideoIsUsedUpSoTheProvidersTakeTurnsUntilNoneHasOneAndEachPaysOnce()
	{
		ToTitle();
		Run("click StoreButton", "wait 1", "click StoreItem0", "wait 1.5"); // AddAppter's video has closed
		Run("click StoreItem0", "click StoreItem0", "wait 1.1"); // Chartboost's shows, Unity Ads' too, and both close
		Run("click StoreItem0"); // none has a video yet
		Assert.Equal(1, Count("ec=AdEmpty_Video&ea=Placement"));
		Assert.Equal(0, Find<ItemButtonStore>("StoreItem0").icon.index); // the free pack loses its video look
		Run("wait 3");
		foreach (string provider in new[] { "AddAppterManager", "ChartboostCustomManager", "UnityAdsManager" })
			Assert.Equal(1, Count("ec=AdStarted_Video&ea=AdProvider&el=" + provider));
		Assert.Equal(3, Count("ec=AdComplete_Video&ea=Placement"));
		Assert.Equal(11, Save.diamonds);
		Assert.Equal(1, Find<ItemButtonStore>("StoreItem0").icon.index); // the next videos have loaded

		int paid = 0;
		ChartboostCustomManager.Instance.showVideo(() => paid++);
		Run("key Escape", "wait 3.5"); // the player backs out of the video, and the next loads
		ChartboostCustomManager.Instance.showVideo(() => paid += 10);
		Run("wait 1.1");
		Assert.Equal(10, paid); // the skipped video pays nothing
	}

	// ------------------------------------------------------------ settings parsers

	[Fact]
	public void ParsersKeepGoodRowsAndStopAtOrSkipABadOne()
	{
		LocalDataObject data = new LocalDataObject();
		GoogleSpreadsheetUtils.parseGeneralSettings(data, "[{\"key\":\"appName\",\"value\":\"A\"},{\"key\":\"gameUpdateLevel\",\"value\":\"2\"},{\"key\":\"noSuchField\",\"value\":\"x\"}]");
		GoogleSpreadsheetUtils.parseAdCodes(data, "[{\"key\":\"unityAds\",\"value1\":\"u1\",\"value2\":\"u2\"}]");
		GoogleSpreadsheetUtils.parseStoreSettings(data.storeSettings, "[{\"key\":\"diamondPacks\",\"value1\":\"1\",\"value2\":\"60\"},{\"key\":\"startDiamonds\",\"value1\":\"7\"}]");
		GoogleSpreadsheetUtils.parseArrayDataToList(ref data.crossPromotion.thumbs, "[{\"name\":\"G\",\"thumb\":\"t\",\"googlePlay\":\"g\",\"iTunes\":\"i\"}]");
		Assert.Equal(new object[] { "A", 2, "u1", 1, 60, 7, "G", "i" }, new object[] { data.appName, data.gameUpdateLevel, data.unityAds.value1,
			data.storeSettings.diamondPacks[0].skuIndex, data.storeSettings.diamondPacks[0].value, data.storeSettings.startDiamonds,
			data.crossPromotion.thumbs[0].name, data.crossPromotion.thumbs[0].link.iTunes });

		GoogleSpreadsheetUtils.parseGeneralSettings(data, "[{\"key\":\"appName\",\"value\":\"B\"}"); // bad JSON: nothing is set
		GoogleSpreadsheetUtils.parseGeneralSettings(data, "[{\"key\":\"appleId\",\"value\":\"C\"},{\"key\":\"gameUpdateLevel\",\"value\":\"x\"},{\"key\":\"appName\",\"value\":\"D\"}]");
		Assert.Equal(new object[] { "A", "C", 2 }, new object[] { data.appName, data.appleId, data.gameUpdateLevel });
		GoogleSpreadsheetUtils.parseStoreSettings(data.storeSettings, "[{\"key\":\"startDiamonds\",\"value1\":\"9\"},{\"key\":\"diamondPacks\",\"value1\":\"0\",\"value2\":\"x\"}]");
		Assert.Equal(9, data.storeSettings.startDiamonds);
		Assert.Equal(60, Assert.Single(data.storeSettings.diamondPacks).value); // the packs are kept whole
		LocalDataObject.LocalItemsSettings.ItemPrices[] prices = data.localItemsSettings.carSkinsPrices;
		GoogleSpreadsheetUtils.parseLocalPrices(ref data.localItemsSettings.carSkinsPrices, "[{\"key\":\"Car01\",\"value1\":\"1\",\"value2\":\"2\"},{\"key\":\"Car02\",\"value1\":\"x\",\"value2\":\"3\"},{\"key\":\"Car03\",\"value1\":\"4\",\"value2\":\"5\"}]");
		Assert.Same(prices, data.localItemsSettings.carSkinsPrices); // the prices are kept whole
		GoogleSpreadsheetUtils.parseArrayDataToDictionary(data.localizationStrings, "[{\"Key\":\"Key\",\"en\":\"en\"},{\"Key\":\"a\",\"en\":\"A\"},{\"Key\":\"b\",\"fr\":\"B\"},{\"Key\":\"c\",\"en\":\"C\"}]");
		Assert.Equal(new Dictionary<string, string> { { "a", "A" }, { "c", "C" } }, data.localizationStrings["en"]); // the "fr" cell, a column not in row 0, is skipped
	}

	// ------------------------------------------------------------ mobile, store, sound, analytics

	[Fact]
	public void RemindAsksAgainAfterFiveMoreScreensWhileDeclinedStopsTheRatePopUpForGood()
	{
		ToTitle();
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 1");
		Changes(4); // the 5th screen change asks
		Run("answer remind");
		Assert.False(Save.hasRatedApp);
		Changes(4);
		Assert.Null(SdkConsole.OpenDialog);
		Changes(1);
		Run("answer declined");
		Assert.Equal(new[] { 1, 1 }, new[] { Count("ec=RateThisApp&ea=Response&el=remind"), Count("el=declined") });
		Run("quit");
		ToTitle();
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 1");
		Changes(6);
		Assert.Null(SdkConsole.OpenDialog);
	}

	void Changes(int count)
	{
		for (int i = 0; i < count; i++) Run(Active("PlayButton") ? "click PlayButton" : "click GarageButton", "wait 0.5");
	}

	[Fact]
	public void APaidPurchaseAddsDiamondsTurnsAdsOffAndMarksASpenderOnce()
	{
		ToTitle();
		UM_InAppPurchaseManager.SetNextPurchaseSucceeds("0.99", "USD", "receipt-1");
		Run("click StoreButton", "wait 1", "click StoreItem1");
		Assert.Contains("Purchase completed!", SdkConsole.OpenDialog);
		Run("answer ok");
		Assert.Equal(15, Save.diamonds);
		Assert.False(Active("RemoveAdsLabel"));
		string transaction = Assert.Single(Hits(), h => h.Contains("t=transaction"));
		Assert.Contains("ti=receipt-1&ta=OnPurchase&tr=0.99", transaction);
		Assert.Contains("cu=USD", transaction);
		UM_InAppPurchaseManager.SetNextPurchaseSucceeds("4.99", "USD", "receipt-2");
		Run("click StoreItem2", "answer ok");
		Assert.Equal(75, Save.diamonds);
		Assert.Equal(2, Count("t=transaction"));
		Assert.Equal(1, Count("ec=Spender"));
		Run("click CloseStoreButton", "wait 1");
		ToLevel();
		Run("click RestartButton", "wait 1", "click RestartButton", "wait 1", "click MenuButton", "wait 1");
		Assert.Equal(0, Count("Interstitial")); // neither shown nor reported empty
	}

	[Fact]
	public void SoundIsOnAbove0_1AndOnlyAPauseIsRestored()
	{
		ToTitle();
		SoundManager sound = SoundManager.Instance;
		Save.musicVolume = 0.1f;
		Save.soundVolume = 0.11f;
		Assert.Equal(new[] { false, true }, new[] { sound.musicEnabled, sound.soundEnabled });
		Output();
		sound.restoreMusic(); // no pause before it: the playing volumes stay
		Assert.DoesNotContain("[Audio]", Output());
		sound.pauseAllMusic();
		sound.restoreMusic();
		Assert.EndsWith("[Audio] Music volume 0.1\n[Audio] Sound volume 0.11\n", Output().Replace("\r", ""));
	}

	[Fact]
	public void RepeatedErrorsAreSentOnceAndOptingOutStopsEveryHit()
	{
		ToTitle();
		Debug.LogError("boom");
		Debug.LogError("boom");
		Debug.LogError("other");
		Debug.LogError("boom");
		Debug.LogException(new InvalidOperationException("bad"));
		GameObject thrower = new GameObject("Thrower");
		thrower.AddComponent<Thrower>();
		Run("wait " + 5 * Engine.FrameStep); // the same exception in five frames' Update
		UnityEngine.Object.Destroy(thrower);
		Utils.log(Vector3.one, thrower); // properties that return their own type or refer back
		Assert.Contains("Object[UnityEngine.Vector3]{", Output());
		string[] errors = Hits().Where(h => h.Contains("t=exception")).ToArray();
		Assert.Equal(5, errors.Length);
		Assert.Contains("exd=%28Error%29boom", errors[2]);
		Assert.EndsWith("exf=0", errors[0]);
		Assert.EndsWith("exf=1", errors[3]);

		SeltetorGoogleAnalytics.Instance.setPlayerPref_disableAnalyticsByUserOptOut(true);
		int hits = Hits().Length;
		Run("click LevelSelectButton", "wait 1", "click Pack0", "wait 1", "click Level0", "wait 1", "quit");
		ToTitle();
		ToLevel();
		Debug.LogError("after");
		Assert.Equal(hits, Hits().Length);
	}
}

/// <summary>A script whose Update throws each frame.</summary>
public class Thrower : MonoBehaviour
{
	void Update() { throw new InvalidOperationException("again"); }
}
