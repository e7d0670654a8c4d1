/*
 * Draws the end-of-run screen using the same tiled backdrop as the credits. It shows the player's
 * score under a heading that says whether the score beats the stored high score. Continue is
 * accepted only when no fade is running. It jumps back to level 0, and GameGUIController then
 * fades the game GUI in and this screen out.
 */
using UnityEngine;

public class FinalScoreMenu : AbstractMenuFading {
	public Texture skullPicture;
	
	private Texture2D backgroundTiledTexture;
	private Texture2D borderTiledTexture;
	
	/// <summary>
	/// The shared textures are cached in Awake, so they are in place before the first OnGUI pass.
	/// </summary>
	public void Awake() {
		backgroundTiledTexture = GameController.Instance().backgroundTiledTexture;
		borderTiledTexture = GameController.Instance().borderTiledTexture;
	}
	
	public void OnGUI () {
		base.OnGUI();
		
		GUI.DrawTexture(new Rect((ScaledScreenWidth-1200)/2,0,1200,nativeVerticalResolution), backgroundTiledTexture);
		GUI.DrawTexture(new Rect((ScaledScreenWidth-1200-borderTiledTexture.width)/2,0,borderTiledTexture.width,nativeVerticalResolution), borderTiledTexture);
		GUI.DrawTexture(new Rect((ScaledScreenWidth+1200-borderTiledTexture.width)/2,0,borderTiledTexture.width,nativeVerticalResolution), borderTiledTexture);
		
		GUI.Label(new Rect((ScaledScreenWidth-150)/2, 20, 150, 50),"You Made It!", "HeadlineLabel");
		
		GUI.BeginGroup(new Rect((ScaledScreenWidth-1000)/2,(nativeVerticalResolution-1000)/2,1000,1000));
		
		GUI.DrawTexture(new Rect((1000-skullPicture.width)/2f,0,skullPicture.width,skullPicture.height), skullPicture);
		
		GUI.Label(new Rect(0,skullPicture.height + 50,1000,50),"You explored the ancient temple, stole its treasures");
		GUI.Label(new Rect(0,skullPicture.height +100,1000,50),"and made a huge amount of pointless holiday pictures.");
		
		// A score equal to the high score does not count as a new record. For example, score 500
		// with highScore 500 shows "Your Score", while 501 shows "New High Score".
		if(GameController.Instance().CurrentPlayer.score <= GameController.Instance().CurrentPlayer.highScore) {
			GUI.Label(new Rect(0,skullPicture.height + 190,1000,50),"Your Score","HeadlineLabel");
		}
		else {
			GUI.Label(new Rect(0,skullPicture.height + 190,1000,50),"New High Score","HeadlineLabel");
		}
		GUI.Label(new Rect(0,skullPicture.height + 260,1000,50),GameController.Instance().CurrentPlayer.score.ToString(),"HeadlineLabel");
		
		GUI.Label(new Rect(0,skullPicture.height + 340,1000,50),"You can continue to explore with your current items, ");
		GUI.Label(new Rect(0,skullPicture.height + 390,1000,50),"gold and score. Try to get an even greater High Score!");
		GUI.EndGroup();
		
		if(GUI.Button(new Rect((ScaledScreenWidth-256)/2, nativeVerticalResolution-120, 256, 100),"Continue", "BackgroundButton")) {
			// Clicks are ignored while IsFading reports that a fade is in progress.
			if(!IsFading()) {
				LevelBuilder.Instance().JumpToLevel(0);
				GameGUIController.Instance().GameGUIStartFadeIn();
				// This screen is faded out through GameGUIController rather than through its own
				// StartFadeOut.
				GameGUIController.Instance().FinalScoreStartFadeOut();
			}
		}
	}
}
