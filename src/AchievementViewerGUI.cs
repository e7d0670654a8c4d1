/*
 * Shows an achievement panel with a picture, a heading and a description along the bottom of the
 * virtual screen, fading through its base class. Nothing is drawn until SetCurrentAchievement
 * supplies a non-empty id and a picture. The object survives scene loads.
 */
using UnityEngine;

public class AchievementViewerGUI : AbstractMenuFading
{
	string currentAchievementId;
	
	string currentDescription; 
	
	Texture currentPicture;
	
	public void SetCurrentAchievement(string id, string description, Texture picture)
	{
		currentAchievementId = id;
		
		currentDescription = description;
		
		currentPicture = picture;
	}
	
	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}
	
	public void OnGUI() 
	{ 
		// Depth -1 draws this above GUI with higher depth values.
		GUI.depth = -1;
		
		base.OnGUI();
		
		if (!string.IsNullOrEmpty(currentAchievementId) && currentPicture!=null)
		{
			//layout
			GUI.BeginGroup(new Rect((ScaledScreenWidth - 1200)/2, nativeVerticalResolution - 280, 1200, 300), string.Empty, "Box");
			
			GUI.DrawTexture(new Rect(20, 20, 256, 256), currentPicture);
			
			GUI.Label(new Rect(296, 20, 1200 - 296, 100), "Achievement Unlocked", "HeadlineLabel");

			GUI.Label(new Rect(316, 140, 1200 - 316, 160), currentDescription, "TutorialText");

			GUI.EndGroup();
		}
	}
}
