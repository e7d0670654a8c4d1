/*
 * Keeps a registry of sound-effect AudioSources and applies one clamped volume to all of them. The
 * object persists across scenes, loads the volume from PlayerPreferences in Awake and saves it on
 * quit.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundController : MonoBehaviour {
	
	public float soundVolume = 1.0f;
	
	private List<AudioSource> audioSources;

	public void Awake(){
		audioSources = new List<AudioSource>();
		DontDestroyOnLoad(gameObject);

		soundVolume = PlayerPreferences.GetSoundVolume();
	}

	public void SetSoundVolume(float volume){
	
		// Clamps the volume to 0–1; for example, 1.4 becomes 1.0.
		if(volume > 1.0f)
		{
			volume = 1.0f;
		}
	
		if(volume < 0.0f)
		{
			volume = 0.0f;
		}

		soundVolume = volume; 

		// Sources destroyed since they registered compare equal to null and are skipped.
		foreach(AudioSource source in audioSources){
			if (source != null){
				source.volume = soundVolume;
			}
		}
	}

	/// <summary>
	/// Drops entries for sources destroyed by the scene change.
	/// </summary>
	public void OnLevelWasLoaded(int level) {
		CleanUpSources();
	}
	
	public void AddAudioSource(AudioSource source){
		source.volume = soundVolume;
		audioSources.Add(source);
	}
	
	public void RemoveAudioSource(AudioSource source){
		audioSources.Remove(source);
	}
	
	public void CleanUpSources(){
		int removedCount = audioSources.RemoveAll (IsNull);
		Debug.Log (GetType() + "CleanUpSources: removed " + removedCount + " sources that were null.");
	}
	
	private static bool IsNull(AudioSource source){
		return (source == null);
	}

	private static SoundController instance;

	/// <summary>
	/// Returns the cached controller, else one found in the scene, else one added to a new
	/// GameObject.
	/// </summary>
	public static SoundController Instance(){
		
		if (!instance){
			Debug.Log("Trying to find SoundController Instance");
			instance = FindObjectOfType(typeof(SoundController)) as SoundController;
		}
		
		if (!instance){
			Debug.LogWarning("Creating new SoundController Object");
			// create new Controller
			GameObject controllerObject = new GameObject("SoundController");
			instance = controllerObject.AddComponent<SoundController>();
		}
		
		return instance;
	}

	public void OnApplicationQuit() {

		PlayerPreferences.SetSoundVolume(soundVolume);
	
	}
}
