// The game's scenes, built in code the way Unity would load them: placeholder objects with no art, generated
// levels and cars, and UI objects whose Buttons are wired to the game's public methods as a scene's listeners are.
using System;
using System.IO;
using System.Linq;
using BRIDAVEX;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// The garage's carsArray and PlayerCar's cars are both built with this many entries, so any
	/// skin index from 0 to 19 fits both arrays.
	/// </summary>
	public const int Cars = 20;

	/// <summary>
	/// Each call maps a scene name to the method that builds it. Program.Main must run this before
	/// Engine.Start, because Start loads a scene by one of these names ("Preloader" unless --scene
	/// gives another).
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene("Preloader", Preloader);
		Engine.RegisterScene("GameScene", GameScene);
		Engine.RegisterScene("Debug", DebugScene);
		// This scene has an empty builder, so loading it gives a scene with no objects.
		Engine.RegisterScene("MafiaCity", () => { });
	}

	/// <summary>android, iphone, web, or any RuntimePlatform name.</summary>
	public static RuntimePlatform Platform(string name)
	{
		// A null name throws here. "android" is not a case: it reaches the default, and the
		// case-insensitive parse matches it to RuntimePlatform.Android.
		switch (name.ToLowerInvariant())
		{
			case "iphone": return RuntimePlatform.IPhonePlayer;
			case "web": return RuntimePlatform.WindowsWebPlayer;
			// Enum.Parse throws ArgumentException for a name that matches no RuntimePlatform
			// member, so an unknown --platform value stops the program before the engine starts.
			default: return (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), name, true);
		}
	}

	// ------------------------------------------------------------ building blocks

	static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		// Passing false keeps local values rather than world ones, so the localPosition set next
		// is measured from the parent.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, z);
		// The object is activated or deactivated only after it is parented and placed, so its
		// active state follows this argument and not the defaults.
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// Creates the object through Make and adds T, returning the component rather than the object.
	/// The object's name is the one given, not the type's.
	/// </summary>
	static T Make<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static Text Label(string name, GameObject parent, string text = "")
	{
		Text label = Make<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>
	/// A null onClick makes a Button with no listener, which callers use when they wire the click
	/// themselves (MoreGamesButton, WebsiteButton, RepairButton).
	/// </summary>
	static GameObject Button(string name, GameObject parent, UnityAction onClick = null)
	{
		Button button = Make<Button>(name, parent);
		if (onClick != null) button.onClick.AddListener(onClick);
		return button.gameObject;
	}

	static Texture2D[] Blank(string name, int count)
	{
		// Gives count 1x1 textures named with their index. For example, Blank("PreloaderFrame", 8)
		// yields PreloaderFrame0 to PreloaderFrame7.
		return Enumerable.Range(0, count).Select(i => new Texture2D(1, 1) { name = name + i }).ToArray();
	}

	static ImageArray Icon(string name, GameObject parent, int frames)
	{
		GameObject go = Make(name, parent);
		go.AddComponent<Image>();
		ImageArray icon = go.AddComponent<ImageArray>();
		// The number of textures sets the number of frames the ImageArray can show.
		icon.textures = Blank(name, frames);
		return icon;
	}

	static UIDynamicTable Table(string name, GameObject parent, GameObject element, int number)
	{
		UIDynamicTable table = Make<UIDynamicTable>(name, parent);
		// The element becomes an inactive child of the table and serves only as the template.
		// refresh then adds active copies named element name plus index, for example "Star0" to
		// "Star2".
		element.transform.SetParent(table.transform, false);
		element.SetActive(false);
		// The template and count must be set before refresh, which reads both.
		table.element = element;
		table.number = number;
		// The copies are made now, as Unity's editor would have saved them with the scene.
		if (number > 0) table.refresh();
		return table;
	}

	static MeshRenderer Visual(GameObject go, string shader = "Standard")
	{
		MeshRenderer renderer = go.AddComponent<MeshRenderer>();
		renderer.sharedMaterial = new Material(Shader.Find(shader));
		return renderer;
	}

	/// <summary>
	/// The object is named after the type, for example "SoundManager". Each call creates a new root
	/// object.
	/// </summary>
	static T Manager<T>() where T : Component
	{
		return Make<T>(typeof(T).Name);
	}

	static T Persistent<T>() where T : Component
	{
		// Called inside click lambdas, so the instance is looked up when the button is pressed,
		// not when the scene is built.
		return PersistentLocalSingleton<T>.Instance;
	}

	// ------------------------------------------------------------ Preloader

	/// <summary>The managers every scene that starts the game needs: saved game, settings, sound and transitions.</summary>
	static void CoreManagers()
	{
		// Settings wake first: the saved game and the other managers ask for them while they wake.
		LocalDataManager local = Manager<LocalDataManager>();
		local.companyName = "Example Company";
		local.appName = "Parking Game";
		local.shortAppName = "ParkingGame";
		local.bundleId = "com.example.parking";
		local.bundleVersion = "1.0.0";
		local.bundleVersionCode = 1;
		local.bundleCompanyName = "example";
		// The path is Data/LocalDataStrings.json under the program's base directory.
		// File.ReadAllText throws if the file is missing, which stops the scene build.
		string settings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Data", "LocalDataStrings.json"));
		// The text must be a JSON array, or JArray.Parse throws. Each element is serialised again
		// without indentation into one string, so a three-sheet array gives three entries.
		local.localDataStrings = JArray.Parse(settings).Select(sheet => sheet.ToString(Newtonsoft.Json.Formatting.None)).ToList();
		Manager<DataManager>();
		Manager<SoundManager>();

		TransitionManager transitions = Manager<TransitionManager>();
		// The Transition is a child of the manager's object, and its backdrop, title and loading
		// label are children of the Transition. transitions.transition is assigned only after all
		// of them are set.
		Transition transition = Make<Transition>("Transition", transitions.gameObject);
		transition.backGameObject = Make("TransitionBackdrop", transition.gameObject);
		transition.titleGameObject = Label("TransitionTitle", transition.gameObject, "Parking Game").gameObject;
		transition.loadGameObject = Make("TransitionLoad", transition.gameObject);
		transition.loadLabel = Label("LoadingLabel", transition.loadGameObject, "Loading ");
		transitions.transition = transition;
	}

	static void Preloader()
	{
		CoreManagers();
		GlobalAdManager ads = Manager<GlobalAdManager>();
		// Three provider managers are made as separate root objects, and their GameObjects are
		// passed in this order.
		ads.adProviderObjects = new[] { Manager<AddAppterManager>().gameObject, Manager<ChartboostCustomManager>().gameObject, Manager<UnityAdsManager>().gameObject };
		Manager<StoreManager>();
		Manager<SocialManager>();
		Manager<MobileManager>();
		Manager<SeltetorGoogleAnalytics>();
		Manager<AnalyticsManager>();
		WebManager web = Manager<WebManager>();
		web.moreGamesUrl = "https://games.example.com/";
		web.gameName = "ParkingGame";
		web.cobrand = WebManager.Cobrands.y8;

		FramesAnimationUI frames = Make<FramesAnimationUI>("PreloaderAnimation");
		frames.gameObject.AddComponent<Image>();
		frames.frames = frames.gameObject.AddComponent<ImageArray>();
		// With FramesAnimationUI's default frameTime of 0.1 seconds, one play of these 8 frames
		// waits about 0.8 seconds before its callback.
		frames.frames.textures = Blank("PreloaderFrame", 8);
		// The preloader gets the frame animation as its animationObject.
		Make<SimpleAnimationPreloader>("Preloader").animationObject = frames;
	}

	// ------------------------------------------------------------ GameScene

	static void GameScene()
	{
		UserInterface ui = Make<UserInterface>("UserInterface");
		// The world starts inactive and is handed to the HUD as gameContainer in GameScreen.
		GameObject world = Make("GameWorld", null, false);
		GameHud hud = Make<GameHud>("GameScreen", ui.gameObject, false);
		// The HUD is made first because the title screen's reset button needs hud.resetProgress.
		// The title and level-select lambdas read ui.levelSelect and ui.storePanel when clicked,
		// so assigning those fields on the next lines is early enough.
		ui.titlescreen = TitleScreen(ui, hud);
		ui.levelSelect = LevelSelectPanel(ui);
		ui.garage = GarageScreen(ui);
		ui.storePanel = StorePanel(ui);
		ui.crosspromotionPanel = Make("CrossPromotionPanel", ui.gameObject, false);
		Label("CrossPromotionTitle", ui.crosspromotionPanel, "More games");
		Button("CloseCrossPromotionButton", ui.crosspromotionPanel, ui.closePanel);
		// The game screen is the HUD's object, so index ScreenName.Game of UserInterface.screens
		// is the HUD.
		ui.game = hud.gameObject;
		TransitionAnim transition = Make<TransitionAnim>("TransitionAnim", ui.gameObject, false);
		transition.backGameObject = Make("TransitionAnimBackdrop", transition.gameObject);
		transition.titleGameObject = Label("TransitionAnimTitle", transition.gameObject, "Parking Game").gameObject;
		ui.transitionAnim = transition;
		// Fills the HUD and the world; this runs last, after every UI screen is set on ui.
		GameScreen(hud, world);
	}

	static GameObject TitleScreen(UserInterface ui, GameHud hud)
	{
		GameObject title = Make("TitleScreen", ui.gameObject);
		Label("GameTitle", title, "Parking Game");
		Button("LevelSelectButton", title, () => ui.goToPanel(ui.levelSelect));
		Button("StoreButton", title, () => ui.goToPanel(ui.storePanel));
		// This button gets no listener here; it carries MoreGamesButton with the title-screen
		// zone.
		Button("MoreGamesButton", title).AddComponent<MoreGamesButton>().zone = MoreGamesButton.mZones.titleScreen;
		Button("CobrandButton", title, () => WebManager.Instance.cobrandClick());
		Button("LikeButton", title, () => Persistent<SocialManager>().likePage());
		Button("TwitterButton", title, () => Persistent<SocialManager>().shareOnTwitter());
		// The four sound buttons set the SoundManager flags directly, one to true and one to false
		// for each of music and sound.
		Button("MusicOnButton", title, () => SoundManager.Instance.musicEnabled = true);
		Button("MusicOffButton", title, () => SoundManager.Instance.musicEnabled = false);
		Button("SoundOnButton", title, () => SoundManager.Instance.soundEnabled = true);
		Button("SoundOffButton", title, () => SoundManager.Instance.soundEnabled = false);
		Button("ResetProgressButton", title, hud.resetProgress);
		CurrencyPanel currency = Make<CurrencyPanel>("CurrencyPanel", title);
		currency.coinsLabel = Label("DiamondsLabel", currency.gameObject);
		GameObject url = Button("WebsiteButton", title);
		url.AddComponent<ButtonSimpleUrl>().url = "https://www.example.com/";
		// The Button's click is sent as an "OnClick" message to the button's own object, which
		// reaches ButtonSimpleUrl by method name.
		url.GetComponent<Button>().onClick.AddListener(() => url.SendMessage("OnClick"));
		// Plays the audio with this ID whenever the title screen is enabled.
		Make<PlayMusicOnEnable>("TitleMusic", title).audioID = "TitleJingle";
		return title;
	}

	static GameObject LevelSelectPanel(UserInterface ui)
	{
		LevelSelect select = Make<LevelSelect>("LevelSelectPanel", ui.gameObject, false);
		select.packsObject = Make("Packs", select.gameObject);
		// The template has no parent; Table puts it under PacksTable. The Button is added to the
		// same object because PackButton.setButton looks it up with GetComponent.
		GameObject pack = Make<PackButton>("Pack").gameObject;
		pack.AddComponent<Button>();
		PackButton packButton = pack.GetComponent<PackButton>();
		packButton.title = Label("PackTitle", pack);
		packButton.locked = new[] { Label("PackLocked", pack, "locked").gameObject };
		packButton.free = new[] { Make("PackOpen", pack) };
		// Makes DataManager.globalMaxPacks active copies of the pack template.
		select.packsTable = Table("PacksTable", select.packsObject, pack, DataManager.globalMaxPacks);

		// The levels view starts inactive, so the packs view shows first; BackToPacksButton
		// returns to it.
		select.levelsObject = Make("Levels", select.gameObject, false);
		GameObject level = Make<LevelButton>("Level").gameObject;
		level.AddComponent<Button>();
		LevelButton levelButton = level.GetComponent<LevelButton>();
		levelButton.title = Label("LevelTitle", level);
		levelButton.locked = new[] { Label("LevelLocked", level, "locked").gameObject };
		levelButton.free = new[] { Make("LevelOpen", level) };
		CustomToggleElements star = Make<CustomToggleElements>("Star");
		star.onElements = new[] { Label("StarOn", star.gameObject, "*").gameObject };
		star.offElements = new[] { Label("StarOff", star.gameObject, "-").gameObject };
		// The three stars are built inside the level template before LevelsTable copies that
		// template two lines below.
		levelButton.stars = Table("Stars", level, star.gameObject, 3);
		levelButton.unlockButton = Label("UnlockWithVideo", level, "watch a video to unlock").gameObject;
		// Makes DataManager.levelsPerPack copies of the level template.
		select.levelsTable = Table("LevelsTable", select.levelsObject, level, DataManager.levelsPerPack);
		Button("BackToPacksButton", select.levelsObject, select.backToPanels);
		Button("CloseLevelSelectButton", select.gameObject, ui.closePanel);
		return select.gameObject;
	}

	static GameObject GarageScreen(UserInterface ui)
	{
		Garage garage = Make<Garage>("GarageScreen", ui.gameObject, false);
		garage.garageObject = Make("GarageWorld", garage.gameObject, false);
		GameObject turntable = Make("Turntable", garage.garageObject);
		// Cars inactive cars are children of the turntable, so turning the turntable turns them
		// all.
		garage.carsArray = Enumerable.Range(0, Cars).Select(i => Make("GarageCar" + i, turntable, false)).ToArray();
		// The rig follows the car; the camera in it moves up and down as RotateCameraButton orbits.
		VehicleCameraController camera = Make<VehicleCameraController>("GarageCamera", garage.garageObject);
		// The lens is a child of the rig, so the orbit below moves it relative to the rig.
		Camera lens = Make<Camera>("GarageCameraLens", camera.gameObject);
		garage.vehicleCamera = camera;

		garage.menuPanel = Make("GarageMenu", garage.gameObject, false);
		garage.leftButton = Button("LeftButton", garage.menuPanel);
		garage.rightButton = Button("RightButton", garage.menuPanel);
		garage.buyButton = Button("BuyButton", garage.menuPanel);
		garage.buyLabel = Label("BuyLabel", garage.buyButton);
		garage.playButton = Button("PlayButton", garage.menuPanel);
		garage.lockedCarPanel = Make("LockedCarPanel", garage.menuPanel);
		Label("LockedCarLabel", garage.lockedCarPanel, "Coming in the next update");
		CurrencyPanel currency = Make<CurrencyPanel>("GarageCurrencyPanel", garage.menuPanel);
		currency.coinsLabel = Label("GarageDiamondsLabel", currency.gameObject);
		RotateCameraButton orbit = Make<RotateCameraButton>("RotateCameraArea", garage.menuPanel);
		orbit.cameraTransform = lens.transform;
		// Limits the lens's height range from 0.5 to 6.
		orbit.targetYLimit = new Vector2(0.5f, 6f);
		// Dragging this area rotates the turntable, which carries all the garage cars.
		Make<RotateCarButton>("RotateCarArea", garage.menuPanel).carTransform = turntable.transform;
		return garage.gameObject;
	}

	static GameObject StorePanel(UserInterface ui)
	{
		StorePanel store = Make<StorePanel>("StorePanel", ui.gameObject, false);
		GameObject item = Make<ItemButtonStore>("StoreItem").gameObject;
		item.AddComponent<Button>();
		ItemButtonStore itemButton = item.GetComponent<ItemButtonStore>();
		itemButton.currencyLabel = Label("ItemAmount", item);
		itemButton.localPriceLabel = Label("ItemPrice", item);
		itemButton.icon = Icon("ItemIcon", item, 4);
		// A count of 0 skips refresh, so the store table starts with only its inactive template
		// and no copies.
		store.buttonsDiamondsTable = Table("DiamondButtons", store.gameObject, item, 0);
		store.removeAdsLabel = Label("RemoveAdsLabel", store.gameObject, "Any purchase removes the ads").gameObject;
		Button("RestorePurchasesButton", store.gameObject, store.resetTransactions);
		Button("CloseStoreButton", store.gameObject, ui.closePanel);
		return store.gameObject;
	}

	static void GameScreen(GameHud hud, GameObject world)
	{
		hud.gameContainer = world;
		hud.hudPanel = Make("HudPanel", hud.gameObject);
		hud.timeLabel = Label("TimeLabel", hud.hudPanel);
		// Three HUD stars and three hearts, each a text label.
		hud.starsObjects = Enumerable.Range(0, 3).Select(i => Label("HudStar" + i, hud.hudPanel, "*").gameObject).ToArray();
		hud.heartObjects = Enumerable.Range(0, 3).Select(i => Label("Heart" + i, hud.hudPanel, "<3").gameObject).ToArray();
		// The two pedals are handed to GameController at the end of this method; its throttle and
		// reverse read 1 while the pedal is held.
		IsPressedButton gas = Make<IsPressedButton>("GasPedal", hud.hudPanel);
		IsPressedButton reverse = Make<IsPressedButton>("ReversePedal", hud.hudPanel);
		Make<SteeringWheelScript>("SteeringWheel", hud.hudPanel);
		Button("RepairButton", hud.hudPanel).AddComponent<RepairBtn>();
		Button("RestartButton", hud.hudPanel, hud.restartClick);
		Button("LevelsButton", hud.hudPanel, hud.levelClick);
		Button("MenuButton", hud.hudPanel, hud.menuClick);
		Button("GarageButton", hud.hudPanel, hud.garageClick);
		// This label is passed to PlayerCar, and every car's LeavingAreaAlert gets the same
		// object.
		GameObject alert = Label("AlertImage", hud.hudPanel, "Return to the parking area!").gameObject;
		// SetAlpha is given half opacity for the shade image.
		Make<Image>("HudShade", hud.hudPanel).gameObject.AddComponent<SetAlpha>().alpha = 0.5f;

		hud.tutorialPanel = Make("TutorialPanel", hud.gameObject, false);
		HitContinuePanel hit = Make<HitContinuePanel>("HitContinuePanel", hud.gameObject, false);
		Label("HitContinueTitle", hit.gameObject, "Continue?");
		Button("ContinueDiamondButton", hit.gameObject, hud.clickContinueFor1);
		// Only the video continue button is kept on the panel, as adsButton.
		hit.adsButton = Button("ContinueVideoButton", hit.gameObject, hud.clickContinueForFree);
		Button("AbandonButton", hit.gameObject, hud.clickAbandonLevel);
		hud.hitContinuePanel = hit.gameObject;

		FailPanel fail = Make<FailPanel>("FailPanel", hud.gameObject, false);
		fail.titleLabel = Label("FailTitle", fail.gameObject);
		fail.timeTargetLabel = Label("FailTargetLabel", fail.gameObject);
		Button("FailRestartButton", fail.gameObject, hud.restartClick);
		Button("FailMenuButton", fail.gameObject, hud.menuClick);
		hud.failPanel = fail.gameObject;

		CompletePanel complete = Make<CompletePanel>("CompletePanel", hud.gameObject, false);
		complete.timeMissionLabel = Label("MissionTimeLabel", complete.gameObject);
		complete.timeTargetLabel = Label("TargetTimeLabel", complete.gameObject);
		complete.tweenStars = Enumerable.Range(0, 3).Select(i => Label("CompleteStar" + i, complete.gameObject, "*").gameObject).ToArray();
		complete.continueButton = Button("ContinueButton", complete.gameObject, hud.clickContinueFromWin);
		// Play Again gets two listeners, added in this order: resetProgress first, then menuClick.
		complete.resetButton = Button("PlayAgainButton", complete.gameObject, hud.resetProgress);
		complete.resetButton.GetComponent<Button>().onClick.AddListener(hud.menuClick);
		Button("CompleteRestartButton", complete.gameObject, hud.restartClick);
		Button("CompleteMenuButton", complete.gameObject, hud.menuClick);
		Button("CompleteLevelsButton", complete.gameObject, hud.levelClick);
		Button("CompleteGarageButton", complete.gameObject, hud.garageClick);
		hud.completePanel = complete.gameObject;

		ParkingBar bar = Make<ParkingBar>("ParkingBar", hud.gameObject, false);
		bar.progressBar = Make<Slider>("ParkingProgress", bar.gameObject);
		bar.timerLabel = Label("ParkingTimer", bar.gameObject);
		hud.parkingBar = bar;

		// The player car must exist before ParkingManager, which holds it on the next lines.
		hud.playercar = PlayerCar(world, alert);
		Levels(world);
		ParkingManager parking = Make<ParkingManager>("ParkingManager", world);
		parking.playerCar = hud.playercar;
		// The arrow is an inactive root object, not a child of the world.
		parking.arrowCarPrefab = Make("ParkingArrow", null, false);
		GameController controller = Make<GameController>("GameController", world);
		controller.gasPedal = gas;
		controller.reversePedal = reverse;
		WorldPieces(world);
	}

	static PlayerCar PlayerCar(GameObject world, GameObject alert)
	{
		PlayerCar player = Make<PlayerCar>("PlayerCar", world);
		// One short clip (1 sample, 1 channel, 44100 Hz) is shared as the alarm by every car.
		AudioClip alarm = AudioClip.Create("AlarmSound", 1, 1, 44100, false);
		player.cars = Enumerable.Range(0, Cars).Select(i =>
		{
			CarSkinElement car = Make<CarSkinElement>("Car" + i, player.gameObject);
			car.gameObject.AddComponent<Rigidbody>();
			car.gameObject.AddComponent<BoxCollider>();
			car.gameObject.AddComponent<CarCollider>();
			car.gameObject.AddComponent<VehicleDamage>();
			car.gameObject.AddComponent<RigidbodyPause>();
			car.gameObject.AddComponent<AudioSource>();
			LeavingAreaAlert leaving = car.gameObject.AddComponent<LeavingAreaAlert>();
			leaving.alertSound = alarm;
			leaving.alertImage = alert;
			// Each car gets one child with a WheelCollider.
			Make("Wheel", car.gameObject).AddComponent<WheelCollider>();
			return car;
		}).ToArray();
		VehicleCameraController camera = Make<VehicleCameraController>("GameCamera", world);
		camera.gameObject.AddComponent<Camera>();
		LayerCulling culling = camera.gameObject.AddComponent<LayerCulling>();
		// LayerCulling is given layer 8 and a distance of 150 on the game camera.
		culling.layer1Index = 8;
		culling.layer1Distance = 150;
		player.camera = camera;
		return player;
	}

	/// <summary>Four packs of nine levels; each has a start, checkpoints on the way and a parking place at the end.</summary>
	static void Levels(GameObject world)
	{
		LevelContainer container = Make<LevelContainer>("LevelContainer", world);
		// One inactive map object per pack; each level is a child of its pack's map.
		container.mapObjects = Enumerable.Range(0, DataManager.globalMaxPacks).Select(p => Make("Map" + p, container.gameObject, false)).ToArray();
		container.levelArray = new LevelClass[DataManager.globablTotalLevels];
		for (int i = 0; i < container.levelArray.Length; i++)
		{
			// If levelsPerPack is 9, index 13 gives pack 1 and number 4, so the level is named
			// "Level2-5".
			int pack = i / DataManager.levelsPerPack, number = i % DataManager.levelsPerPack;
			LevelClass level = Make<LevelClass>("Level" + (pack + 1) + "-" + (number + 1), container.mapObjects[pack], false);
			level.mapObject = container.mapObjects[pack];
			// For number 4, limit is 80, so timeLevel is about {26.7, 53.3, 80}. The limit grows
			// by 5 seconds per level within a pack.
			float limit = 60 + 5 * number;
			level.timeLevel = new[] { limit / 3, limit * 2 / 3, limit };
			level.startPoint = Make("StartPoint", level.gameObject);
			// Cycles 0, 1, 2 through the pack. For number 4 there is one checkpoint, giving
			// CheckPoint0 and then ParkingPlace.
			int checkpoints = number % 3;
			// Spots with an index below the checkpoint count are checkpoints, so the last spot in
			// parkingSpotArray is always the parking place.
			level.parkingSpotArray = Enumerable.Range(0, checkpoints + 1).Select(s => Spot(level.gameObject, s < checkpoints, s, number)).ToArray();
			container.levelArray[i] = level;
		}
	}

	static ParkingSpot Spot(GameObject level, bool checkpoint, int index, int number)
	{
		string name = checkpoint ? "CheckPoint" + index : "ParkingPlace";
		// For number 4, CheckPoint0 sits at (4, 0, 20) and the parking place (index 1) at (14, 0,
		// 40). Each spot is 20 units further along z than the one before.
		ParkingSpot spot = Make(name, level, true, 10 * index + number, 0, 20 * (index + 1)).AddComponent<ParkingSpot>();
		// Only the parking place is turned, 90 degrees about the Y axis.
		spot.transform.localEulerAngles = new Vector3(0, checkpoint ? 0 : 90, 0);
		spot.type = checkpoint ? ParkingSpot.ParkingSpotType.CheckPoint : ParkingSpot.ParkingSpotType.ParkingPlace;
		spot.focusGameObject = Make("Focus", spot.gameObject);
		Visual(spot.focusGameObject);
		spot.disabledGameObject = Make("Disabled", spot.gameObject);
		// The focus and disabled children get separate materials, Standard and Particles/Additive.
		Visual(spot.disabledGameObject, "Particles/Additive");
		TweenAlphaCollector fade = spot.gameObject.AddComponent<TweenAlphaCollector>();
		fade.from = 0;
		fade.to = 1;
		fade.duration = 0.5f;
		// The fade from 0 to 1 over half a second is built disabled.
		fade.enabled = false;
		return spot;
	}

	/// <summary>One of each world piece of the maps.</summary>
	static void WorldPieces(GameObject world)
	{
		// The police container holds two police cars and a cone.
		GameObject police = Make<PoliceCarContainer>("PoliceCars", world).gameObject;
		Make<PoliceCar>("PoliceCar0", police);
		Make<PoliceCar>("PoliceCar1", police);
		Make("TrafficCone", police);

		GameObject barrel = Make<ObjectResetPos>("Barrel", world).gameObject;
		// The barrel is moved to (5, 0, 5) after Make has placed it at the origin.
		barrel.transform.localPosition = new Vector3(5, 0, 5);
		barrel.AddComponent<Rigidbody>();
		barrel.AddComponent<BoxCollider>();

		MeshFilter building = Make<MeshFilter>("Building", world);
		// RandomMesh gets three named, empty meshes.
		building.gameObject.AddComponent<RandomMesh>().meshes = new[] { new Mesh { name = "Tower" }, new Mesh { name = "House" }, new Mesh { name = "Shop" } };

		MeshRenderer wall = Make<MeshRenderer>("PaintedWall", world);
		// RandomTexture gets three Standard materials named Brick, Concrete and Wood.
		wall.gameObject.AddComponent<RandomTexture>().materials = new[] { "Brick", "Concrete", "Wood" }.Select(n => new Material(Shader.Find("Standard")) { name = n }).ToArray();

		GameObject jet = Make<EllipsoidParticleEmitter>("JetEngine", world).gameObject;
		jet.AddComponent<JetEngine>();

		Make<RigidbodyImpulse>("JumpPad", world);

		SetDisabledChildren hidden = Make<SetDisabledChildren>("Decorations", world);
		hidden.childrenGameObjects = new[] { Make("Decoration0", hidden.gameObject), Make("Decoration1", hidden.gameObject) };

		GameObject zone = Make<BoxCollider>("OutOfBounds", world).gameObject;
		zone.GetComponent<BoxCollider>().isTrigger = true;
		// The out-of-bounds box is a trigger, not a solid collider, and is tagged "plane".
		zone.tag = "plane";

		// The cargo box carries FrailPackage.
		Make<BoxCollider>("Cargo", world).gameObject.AddComponent<FrailPackage>();
		Make<BoxCollider>("Wall", world, true);
	}

	// ------------------------------------------------------------ Debug scene

	static void DebugScene()
	{
		CoreManagers();
		// The debug scene adds one ad provider manager and no global ad manager.
		Manager<UnityAdsManager>();
		NextCar next = Make<NextCar>("NextCar");
		// NextCar gets three debug cars as children.
		next.cars = Enumerable.Range(0, 3).Select(i => Make("DebugCar" + i, next.gameObject)).ToArray();
		TestBaseScript test = Make<TestBaseScript>("TestBase");
		// The button calls TestBaseScript.showVideo.
		Button("ShowVideoButton", test.gameObject, test.showVideo);
	}
}
