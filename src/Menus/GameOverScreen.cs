/*
 * Shows the game-over box with the score and the high score, and offers a restart together with
 * one of revive, potion or quit. Try Again resets the score to zero, resets the LevelBuilder and
 * fades to the shop. A revive is offered while any remain; otherwise a potion is offered if the
 * player owns one; otherwise Quit loads the main menu scene. Both revive paths restart the
 * tourist, fade the game GUI in, and save player data with this attempt's received points
 * subtracted.
 */
using UnityEngine;

[RequireComponent (typeof (AudioSource))]
public class GameOverScreen : AbstractMenuFading {
	public ShopMenu shopMenu;
	
	public Texture potionTexture;
	public Texture guardianAngelTexture;
	public Texture backgroundTexture;
	
	public AudioClip potionSound;
	
	public void Start (){
		base.Start();
		
		// This only logs the missing reference; Start carries on regardless.
		if(!shopMenu) {
			Debug.LogError(gameObject.name +": GameOverScreen.Start: shopMenu reference is not set.");
		}
	}

	public void OnGUI () {
		base.OnGUI();
		
		GUI.DrawTexture(new Rect((ScaledScreenWidth-768)/2,(nativeVerticalResolution-512)/2,768,512), backgroundTexture);
		
		GUI.BeginGroup(new Rect((ScaledScreenWidth-628)/2,(nativeVerticalResolution-372)/2,628,372));
		
		GUI.Label(new Rect(0,0,628,100),"Game Over", "HeadlineLabel");
		
		GUI.Label(new Rect(64,120,500,50),"Your Score: "+GameController.Instance().CurrentPlayer.score);
		GUI.Label(new Rect(64,190,500,50),"Highscore: "+GameController.Instance().CurrentPlayer.highScore);

		if(GUI.Button(new Rect(0,270,256,100),"Try Again", "BackgroundButton")) {
			if(!IsFading()) {
				if(GameController.Instance().compiledForKongregate) {
					// The score is submitted before it is reset to zero below, so the submitted
					// value is the one from the run that just ended.
					KongregateAPI.Instance().SubmitStat(KongregateAPI.HighScore, GameController.Instance().CurrentPlayer.score);
				}
				// The score is changed on a local PlayerData and then assigned back through
				// CurrentPlayer.
				PlayerData newData = GameController.Instance().CurrentPlayer;
				newData.score = 0;
				GameController.Instance().CurrentPlayer = newData;
				LevelBuilder.Instance().Reset();
				StartFadeOut();
				shopMenu.StartFadeIn();
			}
		}
		
		// Revives take priority over potions. The potion button appears only when RevivesLeft is 0
		// or less, and Quit only appears when there are no potions either.
		if(TouristController.Instance().RevivesLeft > 0) {
			if(GUI.Button(new Rect(328,270,300,100),new GUIContent("Revive", guardianAngelTexture, "("+TouristController.Instance().RevivesLeft+")"), "BackgroundButton")) {
				TouristController.Instance().ReduceRevives();
				audio.PlayOneShot(potionSound);
				TouristController.Instance().Revive();
				StartFadeOut();
				GameGUIController.Instance().GameGUIStartFadeIn();
				PlayerData newData = GameController.Instance().CurrentPlayer;
				newData.score -= GameController.Instance().GetReceivedPoints();
				PlayerPreferences.SavePlayerData(newData,false);
			}
		}
		else if(GameController.Instance().CurrentPlayer.numPotions > 0) {
			// The potion count is reduced and written back to CurrentPlayer before Revive runs.
			if(GUI.Button(new Rect(328,270,300,100),new GUIContent("Potion", potionTexture, "("+GameController.Instance().CurrentPlayer.numPotions+")"), "BackgroundButton")) {
				PlayerData newData = GameController.Instance().CurrentPlayer;
				newData.numPotions -= 1;
				if(GameController.Instance().compiledForKongregate) {
					KongregateAPI.Instance().SubmitStat(KongregateAPI.PotionsUsed, 1);
				}
				GameController.Instance().CurrentPlayer = newData;
				audio.PlayOneShot(potionSound);
				TouristController.Instance().Revive();
				StartFadeOut();
				GameGUIController.Instance().GameGUIStartFadeIn();
				// CurrentPlayer is read again after Revive, and the points received in this
				// attempt are subtracted before saving.
				newData = GameController.Instance().CurrentPlayer;
				newData.score -= GameController.Instance().GetReceivedPoints();
				PlayerPreferences.SavePlayerData(newData,false);
			}
		}
		else {
			if(GUI.Button(new Rect(372,270,256,100),"Quit", "BackgroundButton")) {
				Application.LoadLevel("MainMenu");
			}
		}
		
		GUI.EndGroup();
	}
}
