/*
 * Runs the title screen. On wake it picks textures for the scene materials from the player's
 * current level. The first Explore click plays a walk-to-door animation and starts a 6-second
 * countdown that Update ticks down; a second click skips the wait. When compiledForKongregate is
 * set, the end of the countdown or the skip starts fetching user items, Update loads GameMainScene
 * once that fetch stops running, and OnGUI shows connection and guest notices. Otherwise the scene
 * loads only from a second Explore click.
 */
using UnityEngine;

public class MainMenu : AbstractMenuFading {

	public Animation startAnimation;
	public TextureReplacementInfo[] textureReplacements;
	
	public Texture dialogueBox;
	public CreditsMenu creditsMenu;
	public TempleTourLogo logo;

	/// <summary>
	/// animating, timeTillGameStart and startedGettingUserItems together track the steps: idle,
	/// then the walk animation, then waiting for items.
	/// </summary>
	private bool animating = false;
	private float timeTillGameStart;
	
	private bool loadingLevel = false;
	/// <summary>
	/// Both dialogue flags are set only in Start, and only when compiledForKongregate is set.
	/// Pressing OK on either dialogue clears both flags.
	/// </summary>
	private bool showingNotConnectedToCongregateDialogue = false;
	private bool showingGuestDialogue = false;
	private bool startedGettingUserItems = false;

	public void Awake () {
		PlayerData currentData = GameController.Instance().CurrentPlayer;
		int currentLevel = currentData.currentLevel;
		
		// The tier depends on the level band and on whether the level is even or odd. Levels 0-9
		// and 40-49 use Tier1 on even levels and Tier2 on odd ones. Levels 10-19 and 30-39 use
		// Tier2 on even levels and Tier3 on odd ones. Levels 20-29 always use Tier4. For example,
		// level 13 gives Tier3 and level 44 gives Tier1, while a negative level or any level from
		// 50 up falls through to the warning branch and uses Tier1.
		foreach (TextureReplacementInfo info in textureReplacements) {
			if((currentLevel >= 0 && currentLevel < 10) || (currentLevel >= 40 && currentLevel < 50)) {
				if(currentLevel % 2 == 0) {
					info.material.mainTexture = info.Tier1Texture;
				} 
				else {
					info.material.mainTexture = info.Tier2Texture;
				}
			} 
			else if((currentLevel >= 10 && currentLevel < 20) || (currentLevel >= 30 && currentLevel < 40)) {
				if(currentLevel % 2 == 0) {
					info.material.mainTexture = info.Tier2Texture;
				} 
				else {
					info.material.mainTexture = info.Tier3Texture;
				}
			} 
			else if(currentLevel >= 20 && currentLevel < 30) {
					info.material.mainTexture = info.Tier4Texture;
			}
			else {
				Debug.LogWarning("LevelBuilder.CreateNextLevel: texture setting failsafe!");
				info.material.mainTexture = info.Tier1Texture;
			}
		}
		
		if(GameController.Instance().compiledForKongregate) {
			KongregateAPI.Instance().SubmitStat("initialized",1);
		}
	}
	
	
	public void Start () {
		base.Start();
		
		if(GameController.Instance().compiledForKongregate) {
			// Connection and guest state are read once here and never checked again.
			showingNotConnectedToCongregateDialogue = !KongregateAPI.Instance().ConnectedToKongregate();
			Debug.Log ("MainMenu.Start: Connected to Kongregate: "+!showingNotConnectedToCongregateDialogue);
			showingGuestDialogue = KongregateAPI.Instance().IsGuest();
			Debug.Log ("MainMenu.Start: Logged In: "+!showingGuestDialogue);
		}
	}
	
	public void Update () {
		base.Update();
		
		if(animating) {
			if(timeTillGameStart > 0) {
				timeTillGameStart = timeTillGameStart - Time.deltaTime;
				// This check sits inside the countdown branch, so the fetch starts only on the
				// frame where the timer crosses zero. Once it is at or below zero, the outer test
				// fails on every later frame.
				if(timeTillGameStart <= 0 && GameController.Instance().compiledForKongregate) {
					KongregateAPI.Instance().GetUserItems();
					startedGettingUserItems = true;
				}
			}
		}
		
		if(GameController.Instance().compiledForKongregate && startedGettingUserItems) {
			if(!KongregateAPI.Instance().GettingUserItems) { //wait until items are loaded
				loadingLevel = true;
				Application.LoadLevel("GameMainScene");	
			}
		}
	}

	public void OnGUI () {
		base.OnGUI();
		
		if(GameController.Instance().compiledForKongregate) {
			// Once the fetch has started, a waiting label replaces the buttons and dialogues.
			if(startedGettingUserItems) {
				GUI.Label(new Rect((ScaledScreenWidth-200)/2, (nativeVerticalResolution-50)/2, 200, 50),"Preparing...");
			}
			else {			
				if(GUI.Button(new Rect((ScaledScreenWidth-300)/2, nativeVerticalResolution-150, 300, 100),"Explore", "BackgroundButton")) {
					if(!animating) {
						startAnimation.Play("TouristWalkToDoor");
						animating = true;
						timeTillGameStart = 6;
					}
					else {
						// A second click during the walk skips the rest of the countdown. Clearing
						// animating stops Update from starting the fetch a second time.
						animating = false;
						KongregateAPI.Instance().GetUserItems();
						startedGettingUserItems = true;
					}
				}
				
				if(GUI.Button(new Rect(ScaledScreenWidth-180, nativeVerticalResolution-50,180,50),"Credits")) {
					// Credits swaps screens by fading the credits in and fading this menu and the
					// logo out. Back on CreditsMenu reverses this.
					creditsMenu.StartFadeIn();
					StartFadeOut();
					logo.StartFadeOut();
				}
				
				// The not-connected dialogue is checked first, so it is drawn in preference to the
				// guest dialogue. Both are drawn after the buttons, so they appear on top of them.
				if(showingNotConnectedToCongregateDialogue) {
					GUI.BeginGroup(new Rect((ScaledScreenWidth-dialogueBox.width)/2,(nativeVerticalResolution-dialogueBox.height)/2,dialogueBox.width,dialogueBox.height));
					GUI.DrawTexture(new Rect(0,0, dialogueBox.width, dialogueBox.height), dialogueBox);
					
					GUI.Label(new Rect(64,64,dialogueBox.width-128,100),"Not Connected", "HeadlineLabel");
					GUI.Label(new Rect(64,164,dialogueBox.width-128,dialogueBox.height-328), "You are not connected to Kongregate. You can't earn badges or buy virtual goods.", "TutorialText");
					
					if(GUI.Button(new Rect((dialogueBox.width-200)/2f, dialogueBox.height-164, 200, 100),"OK", "BackgroundButton")) {
						showingNotConnectedToCongregateDialogue = false;
						showingGuestDialogue = false;
					}
					GUI.EndGroup();
				}
				else if(showingGuestDialogue) {
					GUI.BeginGroup(new Rect((ScaledScreenWidth-dialogueBox.width)/2,(nativeVerticalResolution-dialogueBox.height)/2,dialogueBox.width,dialogueBox.height));
					GUI.DrawTexture(new Rect(0,0, dialogueBox.width, dialogueBox.height), dialogueBox);
					
					GUI.Label(new Rect(64,64,dialogueBox.width-128,100),"Not Logged In", "HeadlineLabel");
					GUI.Label(new Rect(64,164,dialogueBox.width-128,dialogueBox.height-328), "You are not logged in. You won't be able to earn badges or buy virtual goods.", "TutorialText");
					
					if(GUI.Button(new Rect((dialogueBox.width-200)/2f, dialogueBox.height-164, 200, 100),"OK", "BackgroundButton")) {
						showingNotConnectedToCongregateDialogue = false;
						showingGuestDialogue = false;
					}
					GUI.EndGroup();
				}
			}
		} 
		else {
			// loadingLevel only changes what this branch draws; the other branch never reads it.
			if(loadingLevel) {
				GUI.Label(new Rect((ScaledScreenWidth-500)/2, nativeVerticalResolution-150, 500, 100),"Loading...", "HeadlineLabel");
			}
			else {
				if(GUI.Button(new Rect((ScaledScreenWidth-300)/2, nativeVerticalResolution-150, 300, 100),"Explore", "BackgroundButton")) {
					if(!animating) {
						startAnimation.Play("TouristWalkToDoor");
						animating = true;
						timeTillGameStart = 6;
					}
					else {
						animating = false;
						loadingLevel = true;
						Application.LoadLevel("GameMainScene");		
					}
				}
				
				if(GUI.Button(new Rect(ScaledScreenWidth-180, nativeVerticalResolution-50,180,50),"Credits")) {
					creditsMenu.StartFadeIn();
					StartFadeOut();
					logo.StartFadeOut();
				}
			}
		}
	}
}
