/*
 * Builds the in-game scene by creating the GameGUIController first and filling its menu fields
 * from small builder methods, each going through Menu<T> and so sharing the one skin held in a
 * static field. Several steps depend on earlier ones: the shop must exist before the game-over
 * screen that keeps it, the tourist before the camera rig and compass placed at his position, and
 * the mini-map and level display before the LevelBuilder that holds them. The scene ends by
 * handing the builder to LevelPrefabs.Setup.
 */
using UnityEngine;

// Scene 3, "GameMainScene": the level, the tourist, the cameras and the in-game menus.
// Every fading menu starts active and not faded in, so that its Start runs (it needs it before any StartFadeOut),
// fades it out and switches its object off until GameGUIController fades it in (OnLevelWasLoaded(3) shows the shop
// or the story). GameGUIController.Start switches off the point and gold counters and the photo cursor itself.
public static class GameScene
{
	/// <summary>
	/// Read by Menu&lt;T&gt; for every menu it builds, so all menus of one scene load share this
	/// one skin object.
	/// </summary>
	static GUISkin skin;

	public static void GameMainScene()
	{
		// Must be set before the first Menu<T> call below; otherwise the first load would hand the
		// menus a null skin and a later load the previous scene's skin.
		skin = Art.Skin();

		GameObject controllerObject = new GameObject("GameGUIController");
		GameGUIController controller = controllerObject.AddComponent<GameGUIController>();

		controller.preGameMenu = PreGame();
		controller.shopMenu = Shop();
		controller.afterGameMenu = AfterLevel();
		// Uses controller.shopMenu, so Shop() has to run on the line above first; the game-over
		// screen and the controller then hold the same ShopMenu.
		controller.gameOverScreen = GameOver(controller.shopMenu);
		// Menu<T> returns the typed component, so each menu's own fields can be set right after it
		// is created.
		controller.confirmQuit = Menu<ConfirmQuitMenu>("ConfirmQuitMenu");
		controller.confirmQuit.backgroundTexture = Art.Texture("confirmQuitBackground", 768, 512);
		controller.miniMap = Map();
		controller.gameGUI = Hud();
		controller.finalScoreMenu = Menu<FinalScoreMenu>("FinalScoreMenu");
		controller.finalScoreMenu.skullPicture = Art.Texture("goldenSkull", 512, 512);
		controller.photoMenu = Menu<PhotoMenu>("PhotoMenu");
		controller.photoMenu.white = Art.Texture("photoWhite", 16, 16);
		controller.photoMenu.reflectionEffect = Art.Texture("photoReflection", 256, 256);
		controller.skullMenu = Menu<FoundSkullMenu>("FoundSkullMenu");
		controller.skullMenu.backgroundBox = Art.Texture("foundSkullBackground", 768, 512);

		// Both counters share the digit layout from Digits and differ only in type, screen offset
		// (130 apart vertically) and texture name.
		controller.pointCounter = Counter("PointCounter", CounterType.Points, new Vector2(20, 20), "pointCounterNumbers");
		controller.goldCounter = Counter("GoldCounter", CounterType.Gold, new Vector2(20, 150), "goldCounterNumbers");
		// top to bottom in the order of TutorialMenu's inventory texts
		controller.hookCounter = Item("HookCounter", CounterType.GrappleHooks, 0, "hookIcon");
		controller.flashCounter = Item("FlashCounter", CounterType.FlashBatteries, 1, "flashIcon");
		controller.mapCounter = Item("MapCounter", CounterType.Maps, 2, "mapIcon");
		controller.compassCounter = Item("CompassCounter", CounterType.Compasses, 3, "compassIcon");
		controller.gemCounter = Item("GemCounter", CounterType.Gems, 4, "gemIcon");
		controller.potionCounter = Item("PotionCounter", CounterType.Potions, 5, "potionIcon");

		// The photo cursor is also built through Menu<T>, so it gets the shared skin and, if it
		// fades, the alpha effect.
		controller.photoCursor = Menu<PictureCursor>("PictureCursor");
		controller.photoCursor.photoCursor = Art.Texture("photoCursor", 64, 64);

		// This TutorialMenu is created but not assigned to any field here.
		Menu<TutorialMenu>("TutorialMenu");
		Tutorials();

		// The level display reads digits from one strip: digit d sits at x = 64 * d in the top 128
		// rows, for example seven at 448, and the word occupies the lower row.
		CurrentLevelDisplay levelDisplay = Menu<CurrentLevelDisplay>("CurrentLevelDisplay");
		levelDisplay.numbersTexture = Art.Texture("levelNumbers", 1024, 256);
		levelDisplay.zeroRect = new Rect(0, 0, 64, 128);
		levelDisplay.oneRect = new Rect(64, 0, 64, 128);
		levelDisplay.twoRect = new Rect(128, 0, 64, 128);
		levelDisplay.threeRect = new Rect(192, 0, 64, 128);
		levelDisplay.fourRect = new Rect(256, 0, 64, 128);
		levelDisplay.fiveRect = new Rect(320, 0, 64, 128);
		levelDisplay.sixRect = new Rect(384, 0, 64, 128);
		levelDisplay.sevenRect = new Rect(448, 0, 64, 128);
		levelDisplay.eightRect = new Rect(512, 0, 64, 128);
		levelDisplay.nineRect = new Rect(576, 0, 64, 128);
		// 320 wide is five digit widths, starting at the left edge below the digits.
		levelDisplay.levelRect = new Rect(0, 128, 320, 128);

		// The tourist, the camera rig and the compass all start at this point.
		Vector3 start = new Vector3(240, 0, 240);
		GameObject tourist = Tourist(start);
		// Must follow Tourist(), because the rig and the compass copy the tourist's position when
		// they are created.
		Cameras(tourist);

		GameObject builderObject = new GameObject("LevelBuilder");
		LevelBuilder builder = builderObject.AddComponent<LevelBuilder>();
		// Both references are set from objects created above, so LevelBuilder must be built after
		// the mini-map and the level display.
		builder.miniMapReference = controller.miniMap;
		builder.currentLevelDisplay = levelDisplay;
		LevelPrefabs.Setup(builder);
	}

	// a GUI-only object with the menu script, its skin set and, for a fading menu, a plain alpha fade
	static T Menu<T>(string name) where T : AbstractMenuBase
	{
		T menu = new GameObject(name).AddComponent<T>();
		menu.skin = skin;
		// The as cast gives null for menus that do not fade, so only AbstractMenuFading menus get
		// the alpha effect; Tutorials overrides it again for its menu.
		AbstractMenuFading fading = menu as AbstractMenuFading;
		if (fading != null) fading.effectType = GUIFadeEffectType.alpha;
		return menu;
	}

	static PreGameMenu PreGame()
	{
		PreGameMenu menu = Menu<PreGameMenu>("PreGameMenu");
		menu.skeletonReliefTexture = Art.Texture("skeletonRelief", 256, 256);
		return menu;
	}

	static ShopMenu Shop()
	{
		ShopMenu shop = Menu<ShopMenu>("ShopMenu");
		shop.smallDialogueBox = Art.Texture("smallDialogueBox", 768, 512);
		shop.bigDialogueBox = Art.Texture("bigDialogueBox", 1024, 768);
		shop.hookIcon = Art.Texture("shopHook", 128, 128);
		shop.flashIcon = Art.Texture("shopFlash", 128, 128);
		shop.mapIcon = Art.Texture("shopMap", 128, 128);
		shop.gemIcon = Art.Texture("shopGem", 128, 128);
		shop.potionIcon = Art.Texture("shopPotion", 128, 128);
		shop.compassIcon = Art.Texture("shopCompass", 128, 128);
		shop.goldUpgradeIcon = Art.Texture("shopGoldUpgrade", 128, 128);
		shop.goldenCompassIcon = Art.Texture("shopGoldenCompass", 128, 128);
		shop.goldenMapIcon = Art.Texture("shopGoldenMap", 128, 128);
		shop.blueGemIcon = Art.Texture("shopBlueGem", 128, 128);
		shop.guardianAngleIcon = Art.Texture("shopGuardianAngel", 128, 128);
		shop.trenner = Art.Texture("shopDivider", 900, 16);
		shop.coinTexture = Art.Texture("coin", 64, 64);
		shop.upgradeLevelGraphicInactive = Art.Texture("upgradeInactive", 64, 64);
		shop.upgradeLevelGraphicActive = Art.Texture("upgradeActive", 64, 64);
		shop.kongregateCoinIcon = Art.Texture("kongregateCoin", 64, 64);
		shop.kongregateCoinPileIcon = Art.Texture("kongregateCoinPile", 64, 64);
		return shop;
	}

	static AfterLevelMenu AfterLevel()
	{
		AfterLevelMenu menu = Menu<AfterLevelMenu>("AfterLevelMenu");
		// Single texts for particular levels and lists of texts for the upper and lower levels,
		// one set going down and one going back up; AfterLevelMenu chooses which of them to show.
		menu.level1Text = "The tourist finds stairs leading down into the dark.";
		menu.upperLevelWayDownTexts = new string[] {
			"The air gets colder as the tourist goes down.",
			"Somewhere below, something rattles.",
			"The walls are covered in strange carvings.",
		};
		menu.lowerLevelWayDownTexts = new string[] {
			"Deep in the temple the gold shines brighter.",
			"The tourist hears the hiss of snakes below.",
		};
		menu.level24Text = "The Golden Skull must be close now.";
		menu.level25Text = "With the Golden Skull in his bag, the tourist heads back up.";
		menu.lowerLevelWayUpTexts = new string[] {
			"The way up is long, but the skull is worth it.",
			"The skeletons seem to want their skull back.",
		};
		menu.upperLevelWayUpTexts = new string[] {
			"Daylight cannot be far now.",
			"The tourist already plans his holiday slides.",
		};
		return menu;
	}

	static GameOverScreen GameOver(ShopMenu shop)
	{
		GameOverScreen menu = Menu<GameOverScreen>("GameOverScreen");
		// The same ShopMenu object as controller.shopMenu, passed in by GameMainScene.
		menu.shopMenu = shop;
		menu.potionTexture = Art.Texture("potion", 64, 64);
		menu.guardianAngelTexture = Art.Texture("guardianAngel", 64, 64);
		menu.backgroundTexture = Art.Texture("gameOverBackground", 768, 512);
		menu.potionSound = Art.Sound("potionSound");
		return menu;
	}

	static MiniMap Map()
	{
		MiniMap map = Menu<MiniMap>("MiniMap");
		map.roomTexture = Art.Texture("miniMapRoom", 64, 64);
		map.pillarTexture = Art.Texture("miniMapPillar", 8, 8);
		// The north-south and west-east door textures (like the chest ones below) are the same
		// shape turned a quarter: 32 by 16 against 16 by 32.
		map.doorTextureNS = Art.Texture("miniMapDoorNS", 32, 16);
		map.doorTextureWE = Art.Texture("miniMapDoorWE", 16, 32);
		map.reliefTexture = Art.Texture("miniMapRelief", 32, 32);
		map.chestTextureNS = Art.Texture("miniMapChestNS", 16, 8);
		map.chestTextureWE = Art.Texture("miniMapChestWE", 8, 16);
		map.keyTexture = Art.Texture("miniMapKey", 32, 32);
		map.arrowTextureN = Art.Texture("miniMapArrowN", 16, 16);
		map.arrowTextureS = Art.Texture("miniMapArrowS", 16, 16);
		map.arrowTextureW = Art.Texture("miniMapArrowW", 16, 16);
		map.arrowTextureE = Art.Texture("miniMapArrowE", 16, 16);
		map.characterTexture = Art.Texture("miniMapTourist", 16, 16);
		map.gemIcon = Art.Texture("miniMapGem", 50, 50);
		map.mapIcon = Art.Texture("miniMapMapPart", 50, 50);
		return map;
	}

	static GameGUI Hud()
	{
		GameGUI hud = Menu<GameGUI>("GameGUI");
		hud.compassIcon = Art.Texture("hudCompass", 64, 64);
		hud.compassBackground = Art.Texture("compassBackground", 340, 340);
		hud.flashButtonDisabled = Art.Texture("flashButtonDisabled", 128, 128);
		hud.keySymbol = Art.Texture("keySymbol", 128, 64);
		return hud;
	}

	// the numbers texture of a counter: the digits 0-9 side by side, then the decimal point and the counter's word
	static void Digits(PointCounter counter, string texture)
	{
		// Worked layout on the 1024 wide texture: each digit d is 64 wide at x = 64 * d (five at
		// 320, nine at 576), the decimal point takes 640 to 672, and the word runs from 704 to the
		// right edge at 1024.
		counter.counterNumbersTexture = Art.Texture(texture, 1024, 128);
		counter.zeroTextureRect = new Rect(0, 0, 64, 104);
		counter.oneTextureRect = new Rect(64, 0, 64, 104);
		counter.twoTextureRect = new Rect(128, 0, 64, 104);
		counter.threeTextureRect = new Rect(192, 0, 64, 104);
		counter.fourTextureRect = new Rect(256, 0, 64, 104);
		counter.fiveTextureRect = new Rect(320, 0, 64, 104);
		counter.sixTextureRect = new Rect(384, 0, 64, 104);
		counter.sevenTextureRect = new Rect(448, 0, 64, 104);
		counter.eightTextureRect = new Rect(512, 0, 64, 104);
		counter.nineTextureRect = new Rect(576, 0, 64, 104);
		counter.decimalPointRect = new Rect(640, 0, 32, 104);
		counter.pointsTextRect = new Rect(704, 0, 320, 104);
		// Every counter built through Digits gets its own count sound of the same name.
		counter.countSound = Art.Sound("countSound");
	}

	static PointCounter Counter(string name, CounterType type, Vector2 offset, string texture)
	{
		// Menu<T> creates the counter with the shared skin before the type, offset and digit
		// rectangles are filled in.
		PointCounter counter = Menu<PointCounter>(name);
		counter.counterType = type;
		counter.offSet = offset;
		Digits(counter, texture);
		return counter;
	}

	// an inventory counter at the right edge: hidden beyond it when closed, slid in by 250 when open
	static ItemCounter Item(string name, CounterType type, int row, string icon)
	{
		ItemCounter counter = Menu<ItemCounter>(name);
		counter.counterType = type;
		// Rows are 130 apart starting at 25: row 0 (hooks) at 25, row 2 (maps) at 285, row 5
		// (potions) at 675.
		counter.offSet = new Vector2(0, 25 + 130 * row);
		counter.closedOffset = new Vector2(60, 0);
		counter.openOffset = new Vector2(-250, 0);
		counter.itemSymbolTexture = Art.Texture(icon, 64, 64);
		Digits(counter, "itemCounterNumbers");
		// Must come after Digits, which sets pointsTextRect to the word's area; this empty rect
		// replaces it, so an item counter uses no part of the texture for the word.
		counter.pointsTextRect = new Rect(0, 0, 0, 0);
		return counter;
	}

	static void Tutorials()
	{
		// The controller gets the menu to show and the full list of entries below.
		TutorialController tutorials = new GameObject("TutorialController").AddComponent<TutorialController>();
		DynamicTutorialMenu menu = Menu<DynamicTutorialMenu>("DynamicTutorialMenu");
		// shown and hidden at once: while fading out without an entry its OnGUI would log every frame
		menu.effectType = GUIFadeEffectType.none;
		menu.backgroundTexture = Art.Texture("tutorialBackground", 1024, 768);
		tutorials.tutorialMenu = menu;
		// Each entry carries its TutorialIndex and a key built from it in Entry, so the array
		// needs no particular order.
		tutorials.tutorialEntries = new DynamicTutorialEntry[] {
			Entry(TutorialIndex.MoveAround, "Moving Around", "Click on the floor to walk there. Find the key, then the exit."),
			Entry(TutorialIndex.Skeleton, "Skeletons", "A skeleton has seen you! Take a photo to stun it."),
			Entry(TutorialIndex.ArrowTrap, "Arrow Trap", "Arrows shoot across this room. Time your steps."),
			Entry(TutorialIndex.Treasure, "Treasure", "A treasure chest is near. Walk up to it to open it."),
			Entry(TutorialIndex.Artefact, "Artefact", "Click on an artefact to take a photo of it for points."),
			Entry(TutorialIndex.Monster, "Snake Monster", "A snake monster lurks near. A flash battery scares it away."),
			Entry(TutorialIndex.PitTrap, "Pit Trap", "A pit trap is near. A grappling hook saves you from it."),
			Entry(TutorialIndex.Plant, "Rare Plant", "Click on the plant to take a photo of it for points."),
			Entry(TutorialIndex.FlashBattery, "Flash Battery", "Hold the flash button to unleash a deadly flash."),
			Entry(TutorialIndex.Hook, "Grappling Hook", "It pulls you out of one pit trap."),
			Entry(TutorialIndex.Map, "Map Part", "Press M to use it and show the mini-map of this level."),
			Entry(TutorialIndex.Gem, "Magic Gem", "Click a room on the mini-map to teleport there."),
			Entry(TutorialIndex.Potion, "Potion", "It brings you back to life once."),
			Entry(TutorialIndex.Compass, "Compass", "Activate it to point to the key, then to the exit."),
			Entry(TutorialIndex.FloorVines, "Vines", "Walk over the vines to search them for gold."),
			Entry(TutorialIndex.MagicWell, "Magic Well", "The well sells you a potion for gold."),
			Entry(TutorialIndex.Vases, "Vases", "Walk into the vases to break them. Some hold gold."),
			Entry(TutorialIndex.Key, "Key", "You found the key! Now find the exit."),
			Entry(TutorialIndex.LockedExit, "Locked Exit", "The exit is locked. Find the key first."),
			Entry(TutorialIndex.Gold, "Gold", "Collect gold to buy items in the shop."),
			Entry(TutorialIndex.Intersection, "Intersection", "The path splits here. Other ways may hold treasure."),
		};
	}

	static DynamicTutorialEntry Entry(TutorialIndex index, string title, string text)
	{
		DynamicTutorialEntry entry = new DynamicTutorialEntry();
		entry.index = index;
		// The key is the enum member's name, for example TutorialIndex.MoveAround gives
		// "MoveAround".
		entry.tutorialEntryKey = index.ToString();
		entry.title = title;
		entry.tutorialText = text;
		return entry;
	}

	static GameObject Tourist(Vector3 position)
	{
		GameObject tourist = new GameObject("Tourist");
		// Both the tag and the layer are named Player.
		tourist.tag = "Player";
		tourist.layerName = "Player";
		tourist.transform.position = position;
		TouristController tc = tourist.AddComponent<TouristController>();
		// an upright box from just above the floor to head height
		CharacterController body = tourist.GetComponent<CharacterController>();
		// Centred 1 above the object's origin with height 1.8, the capsule spans y = 0.1 to 1.9.
		body.center = new Vector3(0, 1, 0);
		body.height = 1.8f;
		body.radius = 0.4f;

		GameObject graphics = Art.Child(tourist, "TouristGraphics", Vector3.zero);
		Animation anim = graphics.AddComponent<Animation>();
		// Each clip is added to the graphics child's Animation under its own name and also kept in
		// a TouristController field; the lengths are in seconds.
		tc.idle = Art.AddClip(anim, "idle", 2f);
		tc.idleScratch = Art.AddClip(anim, "idleScratch", 2f);
		tc.walk = Art.AddClip(anim, "walk", 1f);
		tc.fallInTrap = Art.AddClip(anim, "fallInTrap", 1f);
		tc.riseFromTrap = Art.AddClip(anim, "riseFromTrap", 1.15f);
		tc.faceMonsterGetEaten = Art.AddClip(anim, "faceMonsterGetEaten", 3.1f);
		tc.faceMonsterFotographing = Art.AddClip(anim, "faceMonsterFotographing", 3.4f);
		tc.wiggleFeetWhileEaten = Art.AddClip(anim, "wiggleFeetWhileEaten", 3f);
		tc.photoGraphAnim = Art.AddClip(anim, "photoGraphAnim", 0.6f);
		tc.dieFall = Art.AddClip(anim, "dieFall", 2.5f);
		// The visible body sits 1 above the graphics object, matching the collider's centre.
		Art.Child(graphics, "TouristBody", new Vector3(0, 1, 0)).AddComponent<MeshRenderer>();
		tc.graphics = graphics.transform;

		tc.dieSound = Art.Sound("dieSound");
		tc.photoGraphSound = Art.Sound("photoSound");
		tc.chargingSound = Art.Sound("chargingSound");
		tc.photoReadyClick = Art.Sound("photoReadyClick");

		// the ring shown where the tourist walks to
		tc.targetCursor = new GameObject("TargetCursor");
		tc.targetCursor.transform.position = position;
		// "targetCursorPulse:0.5" goes through Art.Animate's name:seconds form, giving a
		// half-second clip.
		Art.Animate(tc.targetCursor, "targetCursorPulse:0.5");

		Camera photoCamera = Art.Child(tourist, "PhotoCamera", new Vector3(0, 1.5f, 0)).AddComponent<Camera>();
		// Placed 1.5 above the tourist and switched off here; only TouristController holds it.
		photoCamera.enabled = false;
		tc.photoCamera = photoCamera;

		tc.flashEffect = new GameObject("FlashEffect").AddComponent<FlashFullscreenEffect>();

		// The hook comes from Engine.Prefab like the level pieces and is kept in the controller's
		// field with its renderer and a two-second throw clip.
		GameObject hook = Engine.Prefab("GrapplingHook");
		hook.AddComponent<MeshRenderer>();
		Art.Animate(hook, "throwHook:2");
		tc.grapplingHookPrefab = hook;
		return tourist;
	}

	static void Cameras(GameObject tourist)
	{
		// the camera's default place and look-at point ride along with the tourist (position only)
		GameObject rig = new GameObject("CameraRig");
		rig.transform.position = tourist.transform.position;
		rig.AddComponent<Follow>().followTarget = tourist.transform;
		// Art.Child adds the offset to the parent's world position without rotating it: with the
		// rig at (240, 0, 240) the camera point lands at (240, 12, 233) and the look-at point on
		// the tourist.
		GameObject cameraPosition = Art.Child(rig, "CameraPosition", new Vector3(0, 12, -7));
		GameObject lookAt = Art.Child(rig, "CameraLookAt", new Vector3(0, 0, 0));

		GameObject main = new GameObject("Main Camera");
		main.tag = "MainCamera";
		main.transform.position = cameraPosition.transform.position;
		// The camera starts where its default target is and already faces the look-at point.
		main.transform.LookAt(lookAt.transform);
		main.AddComponent<Camera>();
		main.AddComponent<AudioListener>();
		MainCameraController cameraController = main.AddComponent<MainCameraController>();
		// Both defaults are children of the rig, so they move with the Follow on the rig while the
		// camera itself stays a separate object.
		cameraController.defaultTarget = cameraPosition.transform;
		cameraController.defaultLookAtTarget = lookAt.transform;

		// the compass follows the tourist and turns towards the key (then the exit); its camera films the needle
		GameObject compass = new GameObject("Compass");
		compass.transform.position = tourist.transform.position;
		CompassController compassController = compass.AddComponent<CompassController>();
		// The needle sits 1 ahead of the compass along z.
		Art.Child(compass, "CompassNeedle", new Vector3(0, 0, 1));
		GameObject compassCamera = Art.Child(compass, "CompassCamera", new Vector3(0, 8, 0));
		// A 90 degree turn about x points the camera's forward straight down, so from 8 above it
		// looks down on the needle.
		compassCamera.transform.rotation = Quaternion.Euler(90, 0, 0);
		compassController.compassControllerCamera = compassCamera.AddComponent<Camera>();
	}
}
