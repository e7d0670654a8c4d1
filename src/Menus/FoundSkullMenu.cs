/*
 * Shows a fixed message box for the found skull. OK fades the box out, fades the game GUI back in
 * and unpauses the game.
 */
using UnityEngine;

public class FoundSkullMenu : AbstractMenuFading {
	public Texture backgroundBox;

	public void OnGUI () {
		base.OnGUI();
		GUI.DrawTexture(new Rect((ScaledScreenWidth-768)/2,(nativeVerticalResolution-512)/2,768,512), backgroundBox);
		
		// The 628x372 group is the 768x512 box inset by 70 pixels on each side, which keeps the
		// content inside the box's frame.
		GUI.BeginGroup(new Rect((ScaledScreenWidth-628)/2,(nativeVerticalResolution-372)/2,628,372));
		
		GUI.Label(new Rect(0,0,628,100),"The Golden Skull", "HeadlineLabel");
		
		GUI.Label(new Rect(14,100,600,50),"You found the Golden Skull!");
		GUI.Label(new Rect(14,150,600,50),"But you are not done yet.");
		GUI.Label(new Rect(14,200,600,50),"Make your way out again.");
		
		if(GUI.Button(new Rect(164,270,300,100),"OK", "BackgroundButton")) {
			StartFadeOut();
			GameGUIController.Instance().GameGUIStartFadeIn();
			GameController.Instance().Paused = false;
		}
		GUI.EndGroup();
	}
}
