/*
 * Slides an audio settings panel in from the left edge. A toggle button comes in first; when it is
 * toggled open, the music and sound volume sliders follow beside it. Update eases two pixel
 * offsets toward zero or toward their originals according to two direction flags, and OnGUI
 * subtracts both offsets from the panel's x position.
 */
using UnityEngine;

[RequireComponent (typeof(SoundRegister))]
[RequireComponent (typeof(AudioSource))]
public class GUIAudioSettings : AbstractMenuBase
{
	public float originalButtonOffset = 128;
	
	public float originalMenuOffset = 500;
	
	public float verticalOffset = 1022;
	
	public Texture2D soundsSymbol;
	
	public Texture2D musicSymbol;

	public AudioClip clickSound;
	
	public float fadeSpeed = 6;
	
	private float buttonOffset;
	
	private float menuOffset;
	
	/// <summary>
	/// 1 slides toward zero offset (in), -1 slides toward the original offset (out), and 0 stops.
	/// </summary>
	private int buttonFadeDir; 
	
	private int menuFadeDir; 
	
	private bool menuOpen;
	
	public void Start()
	{
		base.Start();
		
		buttonOffset = originalButtonOffset;
		
		menuOffset = originalMenuOffset;
		
		// The button starts sliding in as soon as the component starts.
		buttonFadeDir = 1;
	}
	
	private void Update()
	{
		if (buttonFadeDir == 1)
		{
			if (buttonOffset > 0)
			{
				// Moves by half the remaining offset times deltaTime*fadeSpeed; for example, 128
				// at deltaTime 0.02 and speed 6 drops by 7.68 to 120.32, so the motion slows as it
				// nears zero.
				buttonOffset -= (buttonOffset / 2) * Time.deltaTime * fadeSpeed;
				
				if (buttonOffset < 0)
				{
					buttonOffset = 0;
					
					buttonFadeDir = 0;
				}
			}
		}
		else if (buttonFadeDir == -1)
		{
			if (buttonOffset < originalButtonOffset)
			{
				buttonOffset += ((originalButtonOffset - buttonOffset) / 2) * Time.deltaTime * fadeSpeed;
				
				if (buttonOffset > originalButtonOffset)
				{
					buttonOffset = originalButtonOffset;
					
					buttonFadeDir = 0;
				}
			}
		}
		
		if (menuFadeDir == 1)
		{
			if (menuOffset > 0)
			{
				menuOffset -= (menuOffset / 2) * Time.deltaTime * fadeSpeed;
				
				if (menuOffset < 0)
				{
					menuOffset = 0;
					
					menuFadeDir = 0;
				}
			}
		}
		else if (menuFadeDir == -1)
		{
			if (menuOffset < originalMenuOffset)
			{
				menuOffset += ((originalMenuOffset - menuOffset) / 2) * Time.deltaTime * fadeSpeed;
				
				if (menuOffset > originalMenuOffset)
				{
					menuOffset = originalMenuOffset;
					
					menuFadeDir = 0;
				}
			}
		}
	}
	
	public void StartScrollIn()
	{
		buttonFadeDir = 1;
	}
	
	public void StartScrollOut()
	{
		buttonFadeDir = -1;
	}
	
	public void OnGUI()
	{
		base.OnGUI();
		
		// The panel is originalButtonOffset+originalMenuOffset wide. At full offsets x is -628 and
		// the panel is wholly off-screen; with only the button offset at zero, the rightmost 128
		// units, where the toggle sits, show; with both at zero, the sliders show too.
		GUILayout.BeginArea(new Rect(-buttonOffset - menuOffset, verticalOffset, originalButtonOffset + originalMenuOffset, originalButtonOffset));
		
		GUILayout.BeginHorizontal();

		GUILayout.Space(50);
		
		GUILayout.BeginVertical(GUILayout.Width(originalButtonOffset/2));
		
		GUILayout.Label(musicSymbol, GUILayout.Width(originalButtonOffset/2), GUILayout.Height(originalButtonOffset/2));
		
		GUILayout.Label(soundsSymbol, GUILayout.Width(originalButtonOffset/2), GUILayout.Height(originalButtonOffset/2));
		
		GUILayout.EndVertical();
		
		GUILayout.BeginVertical();
		
		float newMusicVolume = GUILayout.HorizontalSlider(MusicController.Instance().MusicMasterVolume, 0, 1, GUILayout.Height(originalButtonOffset/2));
		
		// Volumes are written back only when a slider actually moved.
		if (newMusicVolume != MusicController.Instance().MusicMasterVolume)
		{
			MusicController.Instance().SetMasterVolume(newMusicVolume);
		}
		
		float newSoundVolume = GUILayout.HorizontalSlider(SoundController.Instance().soundVolume, 0, 1, GUILayout.Height(originalButtonOffset/2));
		
		if (newSoundVolume != SoundController.Instance().soundVolume)
		{
			SoundController.Instance().SetSoundVolume(newSoundVolume);
		}
		
		GUILayout.EndVertical();
		
		GUILayout.Space(20);
		
		bool oldMenuOpen = menuOpen;
		
		menuOpen = GUILayout.Toggle(menuOpen, string.Empty, "settingsButton", GUILayout.Width(originalButtonOffset), GUILayout.Height(originalButtonOffset));
		
		// A change of the toggle plays the click on the required AudioSource and sends the slider
		// section in or out.
		if (oldMenuOpen != menuOpen)
		{
			audio.PlayOneShot(clickSound);
			
			if (menuOpen)
			{
				menuFadeDir = 1;
			}
			else
			{
				menuFadeDir = -1;
			}
		}
		
		GUILayout.EndHorizontal();
		
		GUILayout.EndArea();	
	}
}
