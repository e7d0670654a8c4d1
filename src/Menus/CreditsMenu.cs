/*
 * Draws a credits screen over a centred tiled backdrop and lets the player switch to a full list
 * of sound sources and back to the main menu. Start caches the two shared tiled textures from
 * GameController, and OnGUI needs them in place. OnGUI draws one of two pages inside a centred
 * 1100-wide group, chosen by showingSoundSources. The Details button sets that flag. The Back
 * button clears it, fades this menu out, and fades the logo and the main menu back in.
 */
using UnityEngine;

public class CreditsMenu : AbstractMenuFading {
	public TempleTourLogo ttLogo;
	public MainMenu mainMenu;

	private Texture2D backgroundTiledTexture;
	private Texture2D borderTiledTexture;

	/// <summary>
	/// Chooses which page OnGUI draws: false shows the credits page, true shows the single block
	/// listing the sound sources.
	/// </summary>
	private bool showingSoundSources = false;

	public void Start (){
		base.Start ();
		// The textures are fetched once here rather than every frame. OnGUI reads
		// borderTiledTexture.width on every pass, so it depends on this having run.
		backgroundTiledTexture = GameController.Instance().backgroundTiledTexture;
		borderTiledTexture = GameController.Instance().borderTiledTexture;
	}

	public void OnGUI () {
		base.OnGUI();

		// The 1200-wide panel is centred, so at a scaled width of 1920 it starts at x = 360. With
		// a 64-wide border, the left border starts at (1920-1200-64)/2 = 328 and the right one at
		// (1920+1200-64)/2 = 1528. Each border therefore straddles a panel edge by half its width.
		GUI.DrawTexture(new Rect((ScaledScreenWidth-1200)/2,0,1200,nativeVerticalResolution), backgroundTiledTexture);
		GUI.DrawTexture(new Rect((ScaledScreenWidth-1200-borderTiledTexture.width)/2,0,borderTiledTexture.width,nativeVerticalResolution), borderTiledTexture);
		GUI.DrawTexture(new Rect((ScaledScreenWidth+1200-borderTiledTexture.width)/2,0,borderTiledTexture.width,nativeVerticalResolution), borderTiledTexture);
		
		// The content group is 1100 wide, which leaves 50 pixels of the background visible on each
		// side. Every label position below is relative to this group.
		GUI.BeginGroup(new Rect((ScaledScreenWidth-1100)/2,0,1100,nativeVerticalResolution));
		if(!showingSoundSources){
			GUI.Label(new Rect(0,0,1100,100),"Credits", "HeadlineLabel");
			GUI.Label(new Rect(0,120,1100,100),"Graphics", "HeadlineLabel");
			GUI.Label(new Rect(0,200,1100,100),"Programming", "HeadlineLabel");
			GUI.Label(new Rect(0,280,1100,100),"Game Design","HeadlineLabel");
			GUI.Label(new Rect(400,360,300,50),"John Doe","TutorialText");
			GUI.Label(new Rect(0,430,1100,100),"Raw Sounds", "HeadlineLabel");
			GUI.Label(new Rect(350,510,400,50),"www.freesound.org","TutorialText");
			// The new value only takes effect on the next OnGUI pass. The sources page has no
			// button of its own to return; only Back clears the flag.
			if(GUI.Button(new Rect(900,505,200,100),"Details")){
				showingSoundSources = true;
			}
			GUI.Label(new Rect(0,580,1100,100),"Music","HeadlineLabel");
			GUI.Label(new Rect(225,660,650,50),"www.freesoundtrackmusic.com","TutorialText");
			GUI.Label(new Rect(0,730,1100,100),"Tester","HeadlineLabel");
			GUI.Label(new Rect(0,810,1100,50),"Tester One, Tester Two, Tester Three", "TutorialText");
			GUI.Label(new Rect(0,880,1100,100),"Special Thanks","HeadlineLabel");
			GUI.Label(new Rect(300,960,700,50), "Jane Doe, Tester One", "TutorialText");
		} 
		else {
			GUI.Label(new Rect(0,0,1100,nativeVerticalResolution-64),"camera click_NIKON.wav by artist01 -- http://www.freesound.org/people/artist01/sounds/178186/\n\rsmall-mountain-spring1.wav by artist02 -- http://www.freesound.org/people/artist02/sounds/137069/\n\rbow02.wav by artist03 -- http://www.freesound.org/people/artist03/sounds/65734/\n\rless-artifacts-remix-#2-of-121864-timbre-before-after-remix-3-of-97151-franq-flash-charging.flac by artist04 -- http://www.freesound.org/people/artist04/sounds/171574/\n\rcamera_snap1.wav by artist05 -- http://www.freesound.org/people/artist05/sounds/51360/\n\rPotionDrinkLONG.wav by artist06 -- http://www.freesound.org/people/artist06/sounds/41529/\n\rbody-fall-5.wav by artist07 -- http://www.freesound.org/people/artist07/sounds/160742/\n\rVientofuerte.wav by artist08 -- http://www.freesound.org/people/artist08/sounds/3980/\n\rKeyPickup.wav by artist09 -- http://www.freesound.org/people/artist09/sounds/39026/\n\rSnakeAttackVerbPuls.wav by artist06 -- http://www.freesound.org/people/artist06/sounds/41531/\n\rCounting Me Shillings.mp3 by artist10 -- http://www.freesound.org/people/artist10/sounds/161315/\n\rMan getting hit by artist11 -- http://www.freesound.org/people/artist11/sounds/163441/\n\rBreakingVase01.wav by artist12 -- http://www.freesound.org/people/artist12/sounds/194685/\n\rBreakingVase02.wav by artist12 -- http://www.freesound.org/people/artist12/sounds/194684/\n\rBreakingVase03.wav by artist12 -- http://www.freesound.org/people/artist12/sounds/194683/\n\rlock:unlock.wav by artist13 -- http://www.freesound.org/people/artist13/sounds/120337/\n\rlocked door2.wav by artist14 -- http://www.freesound.org/people/artist14/sounds/12740/\n\rPorte pierre.wav by artist15 -- http://www.freesound.org/people/artist15/sounds/31770/\n\rlooking_in_bushes.wav by artist16 -- http://www.freesound.org/people/artist16/sounds/59315/\n\rCoins by artist17 -- http://www.freesound.org/people/artist17/sounds/174629/","SmallText");
		}
		GUI.Label(new Rect(0,nativeVerticalResolution-60,1100,50),"Copyright (c) 2013 Example Studio","TutorialText");
		GUI.EndGroup();
		
		// Back is drawn after EndGroup, so it uses screen coordinates and sits near the
		// bottom-right corner.
		if(GUI.Button(new Rect(ScaledScreenWidth-250, nativeVerticalResolution-120,200,100),"Back")){
			ttLogo.StartFadeIn();
			mainMenu.StartFadeIn();
			// Clearing the flag here makes the next visit open on the credits page rather than the
			// sources list.
			showingSoundSources = false;
			StartFadeOut();
		}
	}
}
