/*
 * Draws the in-game HUD inside the fading menu transform. It shows a key icon, then inventory,
 * flash, map and save-and-quit buttons down the right side, and a compass panel at the bottom
 * left. Presses are forwarded to the TouristController, GameGUIController and GameController
 * singletons, and map and quit clicks are ignored while the HUD is fading.
 */
using UnityEngine;

public class GameGUI : AbstractMenuFading
{
	public Texture compassIcon;

	public Texture compassBackground;
	
	public Texture flashButtonDisabled;

	public Texture keySymbol;
	
	public float keySymbolHorizontalOffset = 590;

	public float keySymbolVerticalOffset = 0;
	
	public float keySymbolWidth = 128;
	
	public float keySymbolHeight = 64;	
	
	private bool flashButtonDown;
	
	private void Start()
	{
		base.Start();
	}
	
	public void OnGUI() 
	{ 
		base.OnGUI();
		
		if (TouristController.Instance().HasKey)
		{
			GUI.DrawTexture(new Rect(keySymbolHorizontalOffset, keySymbolVerticalOffset, keySymbolWidth, keySymbolHeight), keySymbol);
		}
		
		// The right-column buttons share x = ScaledScreenWidth-148 and stack 138 units apart above
		// the bottom.
		if (GUI.Button(new Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 524, 128, 128), string.Empty, "InventoryButton")) 
		{
			TouristController.Instance().StopMovement();
			
			GameGUIController.Instance().ShowInventory(!GameGUIController.Instance().ShowingInventory);
		}
		
		// During the cooldown only a disabled image is drawn, so the button cannot be pressed.
		if (TouristController.Instance().PhotoCoolingDown())
		{
			GUI.DrawTexture(new Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 386, 128, 128), flashButtonDisabled);
		}
		else if (GUI.RepeatButton(new Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 386, 128, 128), string.Empty, "FlashButton")) 
		{
			// RepeatButton is true on every event while it is held, and flashButtonDown makes the
			// press act once. It starts a charge when the player has flash batteries and otherwise
			// starts a photograph directly.
			if (!flashButtonDown)
			{
				Debug.Log("Setting Button to pressed");
				
				flashButtonDown = true;
				
				PlayerData player = GameController.Instance().CurrentPlayer;
				
				if (player.numFlashBatteries > 0)
				{
					TouristController.Instance().StartChargingFlash();
				}
				else
				{
					TouristController.Instance().StartPhotoGraphing(false);
				}
			} 
		}
		else if (Event.current.type == EventType.Repaint && flashButtonDown)
		{
			// Release is detected on the first Repaint after the button stops being held. Unless a
			// photograph is already in progress, charging stops and a photograph starts.
			Debug.Log("Setting Button to unpressed");
			
			flashButtonDown = false;
				
			if (!TouristController.Instance().IsPhotographing())
			{
				TouristController.Instance().StopChargingFlash();
				
				TouristController.Instance().StartPhotoGraphing(false);
			}
		}
		
		// The button is evaluated first, so it is still drawn during a fade even though its click
		// is ignored.
		if (GUI.Button(new Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 662, 128, 128), string.Empty, "MapButton") && !IsFading()) 
		{
			TouristController.Instance().StopMovement();
			
			GameGUIController.Instance().ToggleMiniMap();
		}
		
		if (GUI.Button(new Rect(ScaledScreenWidth - 366, nativeVerticalResolution - 110, 356, 100), "Save & Quit", "BackgroundButton") && !IsFading()) 
		{
			// Pauses the game, then fades the HUD out and the quit confirmation in.
			GameController.Instance().Paused = true;
			
			GameGUIController.Instance().GameGUIStartFadeOut();
			
			GameGUIController.Instance().ConfirmQuitStartFadeIn();
		}

		GUI.DrawTexture(new Rect(0, nativeVerticalResolution - 340, 340, 340), compassBackground);
		
		PlayerData p = GameController.Instance().CurrentPlayer;
		
		if (p.numCompasses > 0 && !TouristController.Instance().CompassActive)
		{
			if (GUI.Button(new Rect(10, nativeVerticalResolution - 110, 256, 100), "Activate", "BackgroundButton"))
			{
				// Spends one compass, reports it as a stat when built for Kongregate, and assigns
				// the changed player record back through CurrentPlayer.
				TouristController.Instance().StopMovement();
				
				TouristController.Instance().CompassActive = true;
				
				PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
				
				currentPlayer.numCompasses= currentPlayer.numCompasses - 1;
				
				if (GameController.Instance().compiledForKongregate)
				{
					KongregateAPI.Instance().SubmitStat(KongregateAPI.CompassesUsed, 1);
				}
				
				GameController.Instance().CurrentPlayer = currentPlayer;
				
			}
			
			GUI.DrawTexture(new Rect(70, nativeVerticalResolution - 170, 64, 64), compassIcon);
			
			GUI.Label(new Rect(154, nativeVerticalResolution - 170, 100, 50), "(" + GameController.Instance().CurrentPlayer.numCompasses + ")");
		}
		else if (TouristController.Instance().CompassActive)
		{
			// An active compass is rendered by its camera on each GUI event, unless the HUD is
			// fading.
			if (!IsFading())
				CompassController.Instance().compassControllerCamera.Render();
		}
		else
		{
			GUI.Label(new Rect(35, nativeVerticalResolution - 205, 300, 100), "You need a");
			GUI.Label(new Rect(35, nativeVerticalResolution - 155, 300, 100), "Compass to");
			GUI.Label(new Rect(35, nativeVerticalResolution - 105, 300, 100), "activate.");
		}
	}
}
