using System.Collections.Generic;
using UnityEngine;

// Scenes 0 to 2 of Temple Tour: the Kongregate loader (with the objects kept across scenes), the logo and the main menu.
public static class FrontEnd
{
	// Scene 0: waits for Kongregate, then loads the logo. The objects that live through every scene start here.
	public static void KongregateLoader()
	{
		GameController game = new GameObject("GameController").AddComponent<GameController>();
		game.backgroundTexture = Art.Texture("background", 64, 64);
		game.borderTexture = Art.Texture("border", 32, 64);

		new GameObject("KongregateAPI").AddComponent<KongregateAPI>();
		new GameObject("SoundController").AddComponent<SoundController>();

		GameObject music = new GameObject("MusicController");
		MusicController musicController = music.AddComponent<MusicController>();
		musicController.musicSourceA = music.GetComponent<AudioSource>();
		musicController.musicSourceB = music.AddComponent<AudioSource>();
		musicController.musicClips = new List<AudioClip>();
		musicController.fadingTime = 2;

		AchievementViewerGUI achievements = new GameObject("AchievementViewerGUI").AddComponent<AchievementViewerGUI>();
		achievements.skin = Art.Skin();
		achievements.startFadedIn = true;

		new GameObject("APILoader").AddComponent<APILoader>().levelToLoad = "Logo";
	}

	// Scene 1: the studio logo fades in and out (a key skips it), then the main menu.
	public static void Logo()
	{
		Logo logo = new GameObject("Logo").AddComponent<Logo>();
		logo.logoTexture = Art.Texture("logo", 512, 256);
		logo.levelNameToLoad = "MainMenu";
		logo.guiSkin = Art.Skin();
	}

	// Scene 2: the tourist at the temple's door, the menu, the credits and the sound settings.
	// The stand-in fires no animation events, so the menus that the intro would fade in start faded in.
	public static void MainMenu()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.transform.position = new Vector3(0, 2, -10);

		GameObject intro = new GameObject("Intro");
		Animation walkToDoor = Art.Animate(intro, "TouristWalkToDoor:6");
		GameObject tourist = Art.Child(intro, "Tourist", Vector3.zero);
		Art.Animate(tourist, "idleAtCeiling", "fallFromCeiling", "idle", "walk");

		TempleTourLogo logo = new GameObject("TempleTourLogo").AddComponent<TempleTourLogo>();
		logo.skin = Art.Skin();
		logo.logoTexture = Art.Texture("templeTourLogo", 800, 300);
		logo.startFadedIn = true;

		MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
		menu.skin = Art.Skin();
		menu.startFadedIn = true;
		menu.startAnimation = walkToDoor;
		menu.dialogueBox = Art.Texture("dialogueBox", 800, 600);
		menu.logo = logo;
		TextureReplacementInfo wall = new TextureReplacementInfo();
		wall.material = new Material();
		wall.Tier1Texture = Art.Texture("wallTier1", 4, 4);
		wall.Tier2Texture = Art.Texture("wallTier2", 4, 4);
		wall.Tier3Texture = Art.Texture("wallTier3", 4, 4);
		wall.Tier4Texture = Art.Texture("wallTier4", 4, 4);
		menu.textureReplacements = new TextureReplacementInfo[] { wall };

		CreditsMenu credits = new GameObject("CreditsMenu").AddComponent<CreditsMenu>();
		credits.skin = Art.Skin();
		credits.ttLogo = logo;
		credits.mainMenu = menu;
		menu.creditsMenu = credits;

		StartAnimationControl control = intro.AddComponent<StartAnimationControl>();
		control.tourist = tourist;
		control.logo = logo;
		control.mainMenu = menu;

		GUIAudioSettings audioSettings = new GameObject("GUIAudioSettings").AddComponent<GUIAudioSettings>();
		audioSettings.skin = Art.Skin();
		audioSettings.soundsSymbol = Art.Texture("soundsSymbol", 64, 64);
		audioSettings.musicSymbol = Art.Texture("musicSymbol", 64, 64);
		audioSettings.clickSound = Art.Sound("click");
	}
}
