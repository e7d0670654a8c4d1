/*
 * Draws the intro screen: a 1200-wide tiled background column with border strips, a headline,
 * story text around a relief image, and a START button. Pressing START fades this menu out, fades
 * in the in-game GUI and asks LevelBuilder to build the next level. The tiled textures are read
 * from the GameController instance in Awake, so that instance must exist before this menu wakes.
 */
using UnityEngine;

public class PreGameMenu : AbstractMenuFading {
	public Texture skeletonReliefTexture;
	
	private Texture2D backgroundTiledTexture;
	private Texture2D borderTiledTexture;

	public void Awake () {
		backgroundTiledTexture = GameController.Instance().backgroundTiledTexture;
		borderTiledTexture = GameController.Instance().borderTiledTexture;
	}

	public void OnGUI () {
		base.OnGUI();
		
		GUI.DrawTexture(new Rect((ScaledScreenWidth - 1200) / 2, 0,1200, nativeVerticalResolution), backgroundTiledTexture);
		// Each border strip's x subtracts its own width before halving, which centres the strip on
		// the column's left edge; the next line does the same for the right edge.
		GUI.DrawTexture(new Rect((ScaledScreenWidth - 1200 - borderTiledTexture.width) / 2, 0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
		GUI.DrawTexture(new Rect((ScaledScreenWidth + 1200 - borderTiledTexture.width) / 2, 0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
		
		GUI.Label(new Rect((ScaledScreenWidth - 600) / 2, 20, 600, 100), "Welcome to the Temple", "HeadlineLabel");
		
		// The story is laid out inside a 1000 by 1000 group centred on screen, so the coordinates
		// below are relative to that square. The 256 px image at x 372 is centred in it, since
		// (1000 - 256) / 2 = 372.
		GUI.BeginGroup(new Rect((ScaledScreenWidth - 1000) / 2, (nativeVerticalResolution - 1000) / 2, 1000, 1000));
		
		GUI.Label(new Rect(0, 20, 1000, 50), "The tourist wipes the dust from his ridiculous aloha");
		GUI.Label(new Rect(0, 65, 1000, 50), "shirt. It was clearly the tour guide's fault, that he fell");
		GUI.Label(new Rect(0, 115, 1000, 50), "down this hole! He would definitely sue them!");
		GUI.Label(new Rect(0, 165, 1000, 50), "But wait, what is that? Pictures of a golden skull.");
		
		GUI.DrawTexture(new Rect(372, 215, 256, 256), skeletonReliefTexture);
		
		GUI.Label(new Rect(0, 471, 1000, 50), "That would make a hell of a souvenir! And on the");
		GUI.Label(new Rect(0, 516, 1000, 50), "way down he could make some snapshots to show his");
		GUI.Label(new Rect(0, 561, 1000, 50), "friends back home. They will be mad with envy!");
		GUI.Label(new Rect(0, 606, 1000, 50), "Wait, what is that sparkling?");
		GUI.Label(new Rect(0, 646, 1000, 100), "Gold!", "HeadlineLabel");
		GUI.Label(new Rect(0, 746, 1000, 50), "Driven by greed and blissful ignorance, the tourist");
		GUI.Label(new Rect(0, 791, 1000, 50), "makes his way deeper into the perilous temple... ");
		GUI.Label(new Rect(0, 836, 1000, 100), "Find the Golden Skull!", "HeadlineLabel");
		
		GUI.EndGroup();
		
		// The button sits 20 px above the bottom of the native vertical resolution, centred
		// horizontally.
		if(GUI.Button(new Rect((ScaledScreenWidth - 256) / 2, nativeVerticalResolution - 120, 256, 100), "START", "BackgroundButton")) {
			StartFadeOut();
			GameGUIController.Instance().GameGUIStartFadeIn();
			LevelBuilder.Instance().StartCreatingNextLevel();
		}
	}
}
