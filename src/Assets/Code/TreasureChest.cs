/*
 * Runs a one-time chest opening. Open plays the sound and animation, rolls one uniform number to
 * pick a reward, grants it through GameController and shows a matching tutorial text. When built
 * for Kongregate, it also submits a stat. Map, compass and gem rewards turn into gold if the
 * player already has the golden map, the golden compass or the blue gem. Update animates the glow
 * material's alpha on its own: it fades in after a one-second delay, holds for four seconds, then
 * fades out.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(AudioSource))]
public class TreasureChest : MonoBehaviour
{
	public AudioClip openSound;
	
	public Animation chestAnimation;
	public string openAnimationName = "open";
	public string idleAnimationName = "idle";
	
	public GameObject glowObject;
	private Material glowMaterial;
	/// <summary>
	/// Alpha change per second. At 3, a full fade from 0 to 1 takes about a third of a second.
	/// </summary>
	private float fadeSpeed = 3f;
	
	bool open;
	
	/// <summary>
	/// 1 means fading in, -1 fading out and 0 idle. Reaching full alpha switches this to -1, and
	/// reaching zero sets it back to 0.
	/// </summary>
	int fadeDirection;
	
	/// <summary>
	/// Delay in seconds before the current fade begins: 1 before the fade-in, and 4 as the hold at
	/// full glow before the fade-out.
	/// </summary>
	float timeUntilFade;
	
	private void Start()
	{
		// Alpha starts at 0 so the glow stays invisible until Open starts the fade-in.
		glowMaterial = glowObject.renderer.material;
		Color newColor = glowMaterial.color;
		newColor.a = 0f;
		glowMaterial.color = newColor;
		
		chestAnimation.Play( idleAnimationName );
	}
	
	public void Update()
	{
		if (fadeDirection != 0)
		{
			if (timeUntilFade > 0) 
			{
				timeUntilFade -= Time.deltaTime;
			} 
			else 
			{
				switch( fadeDirection ) 
				{
					case -1:
						if( glowMaterial.color.a > 0.0f )
						{
							Color color = glowMaterial.color;
							color.a = color.a - (Time.deltaTime * fadeSpeed);
							if (color.a <= 0.0f)
							{
								color.a = 0.0f;
								fadeDirection = 0;
							}
							glowMaterial.color = color;
						}
						break;
					case 1:
						if (glowMaterial.color.a < 1.0f) 
						{
							Color color = glowMaterial.color;
							color.a = color.a + (Time.deltaTime * fadeSpeed);
							if (color.a >= 1.0f)
							{
								color.a = 1.0f;
								// Full glow queues the fade-out, and the 4-second timer makes the
								// glow hold before it starts.
								fadeDirection = -1;
								timeUntilFade = 4f;
							}
							glowMaterial.color = color;
						}
						break;
				}
			}
		}
	}
	
	public void Open()
	{
		if( !open )
		{
			if(GameController.Instance().compiledForKongregate)
			{
				KongregateAPI.Instance().SubmitStat( KongregateAPI.TreasureChestsFound, 1 );
			}
			
			open = true;
			
			fadeDirection = 1;
			timeUntilFade = 1f;
			
			audio.PlayOneShot( openSound );
			
			chestAnimation.Play( openAnimationName );
			
			// The float Random.Range can return 1, which is why the last band includes 1. Each
			// band's width is its chance: 0.5 to 0.5152439 is roughly 1.5% for a grapple hook, and
			// a roll of 0.7 lands in the compass band.
			float random = Random.Range(0, 1f);
			
			if (random >= 0 && random < 0.5f)
			{
				AddRandomGold();
				TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Gold);
			}
			else if (random >= 0.5f && random < 0.5152439f)
			{
				TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Hook);
				GameController.Instance().AddItem(ItemType.GrappleHook);
				if(GameController.Instance().compiledForKongregate)
				{
					KongregateAPI.Instance().SubmitStat( KongregateAPI.GrapplingHooksFound, 1 );
				}
			}
			else if (random >= 0.5152439f  && random < 0.5381098f )
			{
				TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.FlashBattery);
				GameController.Instance().AddItem(ItemType.FlashBattery);
				if(GameController.Instance().compiledForKongregate)
				{
					KongregateAPI.Instance().SubmitStat( KongregateAPI.FlashBatteriesFound, 1 );
				}
			}
			else if (random >= 0.5381098f  && random < 0.62957317f )
			{
				PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
				// A player who already has the golden map gets gold instead. The compass and gem
				// bands below follow the same pattern with their own flags.
				if(currentPlayer.hasGoldenMap == true)
				{
					AddRandomGold();
					Debug.Log("Add Random Gold instead of a Map");
				}
				else
				{
					TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Map);
					GameController.Instance().AddItem(ItemType.Map);
					if(GameController.Instance().compiledForKongregate)
					{
						KongregateAPI.Instance().SubmitStat( KongregateAPI.MapPartsFound, 1 );
					}
				}
			}
			else if (random >= 0.62957317f  && random < 0.8125f )
			{
				PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
				if(currentPlayer.hasGoldenCompass == true)
				{
					AddRandomGold();
					Debug.Log("Add Random Gold instead of a Compass");
				}
				else
				{
					TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Compass);
					GameController.Instance().AddItem(ItemType.Compass);
					if(GameController.Instance().compiledForKongregate)
					{
						KongregateAPI.Instance().SubmitStat( KongregateAPI.CompassesFound, 1 );
					}
				}
			}
			else if (random >= 0.8125f  && random <= 0.99542683f )
			{
				PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
				if(currentPlayer.hasBlueMagicGem == true)
				{
					AddRandomGold();
					Debug.Log("Add Random Gold instead of a Magic Gem");
				}
				else
				{
					TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Gem);
					GameController.Instance().AddItem(ItemType.Gem);
					if(GameController.Instance().compiledForKongregate)
					{
						KongregateAPI.Instance().SubmitStat( KongregateAPI.MagicGemsFound, 1 );
					}
				}
			}
			else if (random >= 0.99542683f  && random <= 1 )
			{
				TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Potion);
				GameController.Instance().AddItem(ItemType.Potion);
				if(GameController.Instance().compiledForKongregate)
				{
					KongregateAPI.Instance().SubmitStat( KongregateAPI.PotionsFound, 1 );
				}
			}
		}
	}
	
	private void AddRandomGold()
	{
		// Base range for upgrade level 0 or any level outside 1 to 3. Higher levels raise both
		// bounds.
		int goldMinimum = 30;
		int goldMaximum = 70;
		
		PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
		switch( currentPlayer.goldUpgradeLevel )
		{
			case 1:
			{
				goldMinimum = 36;
				goldMaximum = 84;
				break;
			}
			case 2:
			{
				goldMinimum = 45;
				goldMaximum = 105;
				break;
			}
			case 3:
			{
				goldMinimum = 60;
				goldMaximum = 140;
				break;
			}
		}
		
		// The integer Random.Range excludes the maximum, so the base range gives 30 to 69 gold.
		int goldAmount = Random.Range(goldMinimum, goldMaximum);
		GameController.Instance().AddGold(goldAmount);
		
		if(GameController.Instance().compiledForKongregate == true)
		{
			KongregateAPI.Instance().SubmitStat( KongregateAPI.CoinsFound, goldAmount );
		}
	}
	
	/// <summary>
	/// Reports the opened state. Nothing resets open, so an opened chest stays triggered.
	/// </summary>
	public bool Triggered
	{
		get { return open; }
	}
}
