/*
 * Shows a pausing menu for a one-time magic well that trades gold for a potion. Activate does
 * nothing once the well is depleted; otherwise it pauses the game, fades out the game GUI and
 * fades in this menu. OnGUI draws a centred box each frame. The box shows either the offer with a
 * Pay button, when actualGold covers the price, or a not-enough-gold message, with a Leave button
 * in both cases. Paying deducts the price from both gold fields, adds a potion and marks the well
 * depleted. Paying or leaving then fades the menu out, restores the game GUI, unpauses the game
 * and resets the player's movement flags.
 */
using UnityEngine;

public class SpringWell : AbstractMenuFading
{
	public GameObject[] particleEffects;
	public AudioSource springAudio;
	public Texture potionTexture;
	public Texture coinTexture;
	public Texture backgroundBox;
	
	private bool depleted = false;
	/// <summary>
	/// The 1000 default is replaced in Start by a random price from 500 to 700 inclusive, since the
	/// integer Random.Range excludes 701.
	/// </summary>
	private int price = 1000;
	
	public int Price
	{ get { return price; } }
	
	public bool Depleted
	{ get { return depleted; } }
	
	void Start()
	{
		base.Start();
		
		price = Random.Range(500, 701);
	}
	
	public new void OnGUI()
	{
		base.OnGUI();
		// Centres a 768x512 box horizontally in the scaled width and vertically in the native
		// height; a width of 1024 puts its left edge at 128.
		GUI.DrawTexture(new Rect((ScaledScreenWidth - 768) / 2, (nativeVerticalResolution - 512) / 2, 768, 512), backgroundBox);
		
		GUI.BeginGroup(new Rect((ScaledScreenWidth - 628) / 2, (nativeVerticalResolution - 372) / 2, 628, 372));
		
		GUI.Label(new Rect(0, 0, 628, 100), "Magic Well", "HeadlineLabel");
		
		if (GameController.Instance().CurrentPlayer.actualGold >= price)
		{
			GUI.Label(new Rect(14, 100, 600, 50), "It will give you strength,");
			GUI.Label(new Rect(14, 150, 600, 50), "but demands an offering.");
			GUI.Label(new Rect(14, 220, 160, 50), "Pay " + price);
			GUI.DrawTexture(new Rect(174, 220, 50, 50), coinTexture);
			GUI.Label(new Rect(234, 220, 90, 50), "for 1");
			GUI.DrawTexture(new Rect(324, 220, 50, 50), potionTexture);
			GUI.Label(new Rect(374, 220, 50, 50), "?");	
			
			// A click while the menu is fading is ignored, so a purchase cannot happen during the
			// fade.
			if (GUI.Button(new Rect(0, 270, 256, 100), "Pay " + price, "BackgroundButton") && !IsFading())
			{
				Debug.Log("Paying the Price");
				
				PlayerData player = GameController.Instance().CurrentPlayer;
				player.gold -= price;
				player.actualGold -= price;
				player.numPotions++;
				GameController.Instance().CurrentPlayer = player;
				
				// Makes later Activate calls do nothing, and the effects and sound below are
				// turned off to match.
				depleted = true;
				foreach (GameObject effect in particleEffects)
				{
					effect.SetActiveRecursively(false);
				}
				springAudio.Stop();
				StartFadeOut();
				GameGUIController.Instance().GameGUIStartFadeIn();
				GameController.Instance().Paused = false;
				TouristController.Instance().ResetMovementBools();
			}
		}
		else
		{
			GUI.Label(new Rect(14, 100, 600, 50), "It would give you strength,");
			GUI.Label(new Rect(14, 150, 600, 50), "but you don't have enough gold.");
			GUI.Label(new Rect(14, 220, 80, 50), "" + price);
			GUI.DrawTexture(new Rect(94, 220, 50, 50), coinTexture);
			GUI.Label(new Rect(164, 220, 90, 50), "for 1");
			GUI.DrawTexture(new Rect(254, 220, 50, 50), potionTexture);
		}
		
		// Leave Button.
		if (GUI.Button(new Rect(328, 270, 300, 100), "Leave", "BackgroundButton"))
		{
			StartFadeOut();
			GameGUIController.Instance().GameGUIStartFadeIn();
			GameController.Instance().Paused = false;
			TouristController.Instance().ResetMovementBools();
		}
		
		GUI.EndGroup();
	}
	
	public override void Activate()
	{
		Debug.Log("Activating Spring Well");
		if (!depleted)
		{
			Debug.Log("Spring Well not depleted, showing GUI");
			GameController.Instance().Paused = true;
			GameGUIController.Instance().GameGUIStartFadeOut();
			StartFadeIn();
		}
	}
}
