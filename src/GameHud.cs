/*
 * Runs one parking level. OnEnable resets health, timer and state and activates the level's map.
 * Update drives the state machine: Init until throttle or reverse input, then Game while the HUD
 * panel is active, Pause otherwise, and End on a win or a fail. Time runs only in Game while the
 * car is not parking, and reaching timeLevel[2] fails the level. Failures open the continue panel,
 * where paying a diamond or watching an ad resumes play through continueLevelFromFail. finalStars
 * compares levelTime against the level's time thresholds.
 */
using UnityEngine;
using Facebook.MiniJSON;
using UnityEngine.UI;

public class GameHud : CustomUnitySingleton<GameHud> {

	public GameObject hudPanel;
	public GameObject gameContainer;
	
	public GameObject tutorialPanel;
	public GameObject hitContinuePanel;
	public GameObject failPanel;
	public GameObject completePanel;
	public ParkingBar parkingBar;
	public GameObject[] starsObjects;
	public GameObject[] heartObjects;

	public PlayerCar playercar;

	public Text timeLabel;

	/// <summary>
	/// Seconds taken off the elapsed time when continuing after a failure other than a timeout.
	/// </summary>
	const int BONUS_TIME = 10;

	/// <summary>
	/// Index into FailPanel's titles; 0 means health was lost and 1 means time ran out.
	/// </summary>
	internal int failReasonIndex;
	internal LevelClass currentLevel;

	internal float levelTime;


	internal ParkingState currentState;

	internal int health;

	public bool hasGameRestarted;

	/// <summary>
	/// Set once a failed level is continued, which rules out three stars for the rest of the
	/// attempt.
	/// </summary>
	bool hasGameContinued;

	void OnEnable()
	{
		// Hides every child panel so that only panels the UI system enables afterwards are shown.
		for(int i = 0; i < transform.childCount; i++)
		{
			transform.GetChild(i).gameObject.SetActive(false);
		}
		
		UserInterface.Instance.setPanelEnabled();
		UserInterface.Instance.setBasePanel(hudPanel);
		gameContainer.SetActive(true);

		AnalyticsManager.Instance.levelEvent("LevelStart");

		hasGameContinued = false;
		health = DataManager.Instance.maxHealth;
		levelTime = 0.0f;
		currentState = GameHud.ParkingState.Init;
		// currentLevel must be set before its map is activated and it is initialized below.
		currentLevel = LevelContainer.Instance.currentLevel;
		LevelContainer.Instance.setActiveMap(currentLevel.mapObject);
		LevelContainer.Instance.setActiveLevel(DataManager.Instance.currentLevelNormal);
		currentLevel.initialize();

		foreach(GameObject o in starsObjects)
			o.SetActive(false);
		
		foreach(GameObject o in heartObjects)
			Utils.playTween(o, false);
	}

	void OnDisable()    
	{
		StopAllCoroutines();

		if(gameContainer != null)
		{
			gameContainer.SetActive(false);
		}
	}

    public void endTutorial()
    {
		
	}
    
    public void startGame()
    {
        currentState = GameHud.ParkingState.Game;
    }

	void Update()
	{
		// Counts down from the fail limit timeLevel[2], not from a star threshold.
		timeLabel.text = UtilParking.FormatSeconds(currentLevel.timeLevel[2] - levelTime);

		// Star icons update every frame, so they drop out as time passes each threshold.
		for(int i = 0; i < starsObjects.Length; i++)
			Utils.setVisibleTween(starsObjects[i], i < finalStars);

		//not started yet
        if (currentState == GameHud.ParkingState.Init)
        {
			// Play and the clock start on the first throttle or reverse input.
			if(GameController.Instance.throttle > 0 || GameController.Instance.reverse > 0)
			{
                currentState = GameHud.ParkingState.Game;
			}
		}

		//currently playing but pause
        if (currentState == GameHud.ParkingState.Game && !UserInterface.Instance.isPanelActive(hudPanel))
		{
            // Any other panel covering the HUD pauses play; the next check returns to Game once
            // the HUD is active again.
            currentState = GameHud.ParkingState.Pause;
		}

		//currently paused, but playing again
        if (currentState == GameHud.ParkingState.Pause && UserInterface.Instance.isPanelActive(hudPanel))
		{
            currentState = GameHud.ParkingState.Game;
		}

		//update current level
		if (currentState == GameHud.ParkingState.Game && currentLevel.isParking == false)
		{
			// The clock stops while currentLevel.isParking is true.
			levelTime += Time.deltaTime;

			// With timeLevel[2] = 60, the level fails with reason 1 after 60 seconds of play.
			if(levelTime >= currentLevel.timeLevel[2])
			{
				failReasonIndex = 1;
				currentState = GameHud.ParkingState.End;
				UserInterface.Instance.setNewBasePanel(hitContinuePanel);
			}
		}

		//custom behaviour
		if(currentState == GameHud.ParkingState.Game)
		{
			// Level-specific behaviour runs only in Game, so it halts while paused, ended or
			// waiting for input.
			currentLevel.mUpdate();
		}
	}

	public void closeToPark(float value, bool isParking, float winTime)
	{
		parkingBar.gameObject.SetActive(true);
		// The bar tweens in only while value is below 0.9; with value 0.3 it fills to 0.7.
		Utils.setActiveTween(parkingBar.gameObject, value < 0.9f, true);
		parkingBar.progressBar.value = 1.0f - value;
		// winTime is rounded, so 2.6 shows "Wait for 3 seconds".
		parkingBar.timerLabel.text = "Wait for "+Mathf.RoundToInt(winTime)+" seconds";
	}

	public void setContinueFailPanel(int reason)
	{
		AnalyticsManager.Instance.levelEvent("LevelFail");
		failReasonIndex = reason;
		currentState = GameHud.ParkingState.End;
		UserInterface.Instance.setNewBasePanel(hitContinuePanel);
	}

	public void clickAbandonLevel()
	{
		currentState = GameHud.ParkingState.End;

		AnalyticsManager.Instance.levelEvent("LevelAbandon");

        UserInterface.Instance.setNewBasePanel(null, delegate() {
			Utils.playTween(failPanel, true, delegate(GameObject obj) {});
		});
	}

	public void clickContinueFor1()
	{
		// A continue costs one diamond; with none the store opens and the level stays ended.
		if(DataManager.Instance.persistentObject.diamonds > 0)
		{
			AnalyticsManager.Instance.levelEvent("LevelContinueWithCurrency");
			DataManager.Instance.persistentObject.diamonds--;
			continueLevelFromFail();
		}
		else
		{
			AnalyticsManager.Instance.levelEvent("LevelContinueWithCurrency_NoFunds");
			UserInterface.Instance.goToPanel(UserInterface.Instance.storePanel);
		}
	}

	public void clickContinueForFree()
	{
        // The level resumes only from the ad's completion callback.
        GlobalAdManager.Instance.showVideoAds(delegate() {
			AnalyticsManager.Instance.levelEvent("LevelContinueWithAds");
			continueLevelFromFail();
		}, "continue_play");
	}

	public void continueLevelFromFail()
	{
		// A timeout resets the clock fully; any other failure subtracts BONUS_TIME, so 34 s
		// becomes 24 s and 7 s becomes 0.
		if(failReasonIndex == 1)
		{
			//reset time
			levelTime = 0.0f;
		}
		else
		{
			levelTime = levelTime >= BONUS_TIME ? levelTime - BONUS_TIME : 0.0f;
		}

		// Health and hearts refill; the heart tween is played with false, as in OnEnable.
		health = DataManager.Instance.maxHealth;
		
		foreach(GameObject o in heartObjects)
			Utils.playTween(o, false);

		hasGameContinued = true;
        currentState = GameHud.ParkingState.Game;
        UserInterface.Instance.setNewBasePanel(hudPanel);
	}

    public void winGame()
    {
        currentState = GameHud.ParkingState.End;

		AnalyticsManager.Instance.levelEvent("LevelWin", finalStars);
		DataManager.Instance.levelComplete(finalStars);

        UserInterface.Instance.setNewBasePanel(null, delegate() {
			Utils.playTween(completePanel, true, delegate(GameObject obj) {});
		});
	}

	public enum ParkingState {Pause, Init, Game, End}

	public int finalStars {
		get {
			// With thresholds {30, 45, 60}: 25 s gives 3 stars, or 2 after a continue; 40 s gives
			// 2; 50 s gives 1.
			if( (levelTime < currentLevel.timeLevel[0]) && !hasGameContinued)
				return 3;
			else if(levelTime < currentLevel.timeLevel[1])
				return 2;

			return 1;
		}
	}

	public void freezePosition(bool value)
	{
		// Does nothing when no skin has been selected yet.
		if(playercar.currentSkin != null)
			playercar.currentSkin.GetComponent<BRIDAVEX.RigidbodyPause>().pause = value;
	}

	public void restartClick()
	{
		parkingBar.gameObject.SetActive(false);
		hasGameRestarted = true;
		// Reloads the Game screen, so OnEnable resets the level, and shows an interstitial
		// afterwards.
		UserInterface.Instance.changeScreen(ScreenName.Game, null, delegate() { GlobalAdManager.Instance.showInterstitial(1, "game_restart");});
	}

	public void clickContinueFromWin()
	{
		DataManager.Instance.setNextLevel();
		UserInterface.Instance.changeScreen(ScreenName.Garage, null, delegate() { GlobalAdManager.Instance.showInterstitial(0, "game_continue");});
	}

	public void levelClick()
	{
		currentState = GameHud.ParkingState.Init;
		hasGameRestarted = true;
		UserInterface.Instance.changeScreen(ScreenName.Titlescreen, UserInterface.Instance.levelSelect, delegate() { GlobalAdManager.Instance.showInterstitial(0, "game_to_level");});
	}

	public void menuClick()
	{
		currentState = GameHud.ParkingState.Init;
		UserInterface.Instance.changeScreen(ScreenName.Titlescreen, null, delegate() { GlobalAdManager.Instance.showInterstitial(0, "game_to_menu");});
	}

	public void garageClick()
	{
		currentState = GameHud.ParkingState.Init;
		UserInterface.Instance.changeScreen(ScreenName.Garage, null, delegate() { GlobalAdManager.Instance.showInterstitial(0, "game_to_garage");});
	}

	public void resetProgress()
	{
		DataManager.Instance.resetProgress();
	}

	public void hitCheckPoint()
	{
		
	}
	
	public void onPlayerCollision()
	{
		// The guard makes collisions after health reaches zero do nothing. The new health value is
		// the index of the heart to remove, so hearts disappear from the last one back.
		if(health > 0)
		{
			health--;
			
			Utils.playTween(heartObjects[health], true, delegate(GameObject obj) {
				obj.SetActive(false);
			});
			
			if(health == 0)
			{
				setContinueFailPanel(0);
			}
		}
	}
}
