/*
 * Quit confirmation dialog: Yes saves the player and loads the main menu, and No closes the
 * dialog, brings back the in-game GUI and sets the game unpaused.
 */
using UnityEngine;

public class ConfirmQuitMenu : AbstractMenuFading {

    public Texture backgroundTexture;

	public void OnGUI () {
        base.OnGUI();
        GUI.DrawTexture(new Rect((ScaledScreenWidth - 768) / 2, (nativeVerticalResolution - 512) / 2, 768, 512), backgroundTexture);
        GUI.BeginGroup(new Rect((ScaledScreenWidth-628) / 2, (nativeVerticalResolution-372) / 2, 628, 372));

		GUI.Label(new Rect(0, 0, 628, 100), "Quitting", "HeadlineLabel");
        GUI.Label(new Rect(50, 110, 528, 50), "Do you really want to quit?");
        GUI.Label(new Rect(50, 160, 528, 50), "Your Level and Points will");
        GUI.Label(new Rect(50, 210, 528, 50), "be saved.");

        if (GUI.Button(new Rect(0,270, 256,100), "Yes", "BackgroundButton")) {
            // Points gained in the level being quit are taken off the score before saving, so the
            // saved score leaves them out.
            PlayerData temp = GameController.Instance().CurrentPlayer;
            temp.score -= GameController.Instance().GetReceivedPoints();
            PlayerPreferences.SavePlayerData(temp,false);
            Application.LoadLevel("MainMenu");
        }

        if (GUI.Button(new Rect(372, 270, 256, 100), "No", "BackgroundButton")) {
            GameGUIController.Instance().GameGUIStartFadeIn();
            GameGUIController.Instance().ConfirmQuitStartFadeOut();
            // Movement flags are reset before Paused is cleared and play resumes.
            TouristController.Instance().ResetMovementBools();
            GameController.Instance().Paused = false;
        }
		GUI.EndGroup();
	}
}
