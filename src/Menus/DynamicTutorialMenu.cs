/*
 * Shows a modal tutorial box for whichever entry has been assigned through CurrentTutorialEntry.
 * Pressing OK clears the entry, unpauses the game and fades the game GUI back in. While no entry
 * is set, nothing is drawn, so callers must assign an entry before this menu is shown.
 */
using UnityEngine;

public class DynamicTutorialMenu : AbstractMenuFading {
	public Texture backgroundTexture;
	
	private DynamicTutorialEntry currentTutorialEntry;

	public void OnGUI () {
		// This returns before base.OnGUI, so none of the base drawing runs without an entry. The
		// log line repeats on every GUI pass for as long as the entry stays empty.
		if(currentTutorialEntry == null) {
			Debug.Log("There is no currentTutorialEntry");
			return;
		}
		
		base.OnGUI();
		
		GUI.DrawTexture(new Rect((ScaledScreenWidth-backgroundTexture.width)/2, (nativeVerticalResolution-backgroundTexture.height)/2, backgroundTexture.width, backgroundTexture.height), backgroundTexture);
		
		// The group is inset 64 pixels on each side of the background, so a 1024x768 texture gives
		// a 896x640 content area.
		GUI.BeginGroup(new Rect((ScaledScreenWidth-backgroundTexture.width+128)/2, (nativeVerticalResolution-backgroundTexture.height+128)/2, backgroundTexture.width-128, backgroundTexture.height-128));
		
		GUI.Label(new Rect(0,0,backgroundTexture.width-128,100),currentTutorialEntry.title, "HeadlineLabel");
		
		if(currentTutorialEntry.picture) {
			// With a picture, the text area shrinks by the picture's height. The picture is
			// centred horizontally and its bottom edge meets the row of controls at height-228.
			GUI.Label(new Rect(0,100,backgroundTexture.width-128,backgroundTexture.height-328-currentTutorialEntry.pictureSize.y),currentTutorialEntry.tutorialText,"TutorialText");
		
			GUI.DrawTexture(new Rect((backgroundTexture.width-128-currentTutorialEntry.pictureSize.x)/2,backgroundTexture.height-228-currentTutorialEntry.pictureSize.y, currentTutorialEntry.pictureSize.x, currentTutorialEntry.pictureSize.y), currentTutorialEntry.picture);
		}
		else {
			GUI.Label(new Rect(0,100,backgroundTexture.width-128,backgroundTexture.height-328),currentTutorialEntry.tutorialText,"TutorialText");
		}
		
		TutorialController.Instance().showingTutorial = GUI.Toggle(new Rect(0, backgroundTexture.height-228, 280, 100), TutorialController.Instance().showingTutorial, "Show Tutorial");
		
		if(GUI.Button(new Rect(backgroundTexture.width-128*3, backgroundTexture.height-228, 256, 100),"OK", "BackgroundButton")) {
			StartFadeOut();	
			// Clearing the entry makes the next pass take the early return, even while the
			// fade-out is still running.
			currentTutorialEntry = null;
			GameController.Instance().Paused = false;
			GameGUIController.Instance().GameGUIStartFadeIn();
		}
		GUI.EndGroup();
	}
	
	public DynamicTutorialEntry CurrentTutorialEntry {
		get { return this.currentTutorialEntry; }
		set { this.currentTutorialEntry = value; }
	}
}
