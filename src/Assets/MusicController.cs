/*
 * Plays a shuffled playlist through two audio sources, crossfading into the next clip near the end
 * of each. musicSourceA holds the current clip and musicSourceB the queued one; when a fade ends
 * they swap and B takes the following clip. The object survives scene loads, restarts A at its
 * saved position after each load, and follows the current AudioListener.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent (typeof (AudioSource))]
public class MusicController : MonoBehaviour {

	public List<AudioClip> musicClips = null;

	public AudioSource musicSourceA = null;
	public AudioSource musicSourceB = null;

		
	public float fadingTime;	
	
	private List<AudioClip> currentPlayList;

	/// <summary>
	/// Index in currentPlayList of the clip held by musicSourceA.
	/// </summary>
	private int  currentClipId 	= 0;
	/// <summary>
	/// Recorded every frame so OnLevelWasLoaded can restart A where it was.
	/// </summary>
	private float currentClipPosition = 0f;
	private float fadingTimeLeft;	
	private bool fading = false;	
 	private float musicMasterVolume = 0.5f;
	private AudioListener currentAudioListener = null;

	public float MusicMasterVolume{
		get {
			return musicMasterVolume;
		}
	}

	public void Start () {

		musicMasterVolume = PlayerPreferences.GetMusicVolume();

		if(musicSourceA == null || musicSourceB == null)
		{
			Debug.LogError(GetType() + ".Start: The music controller needs " +
			               "two AudioSource components!");
		}

		SetMasterVolume (musicMasterVolume);

		DontDestroyOnLoad(gameObject);

		CreatePlaylist();

		musicSourceA.clip = CurrentClip();
		musicSourceB.clip = NextClip();
	}

	void Update()
	{
		currentClipPosition = musicSourceA.time;

		if (musicSourceA.isPlaying && !fading)
		{
			float timeLeft = musicSourceA.clip.length - musicSourceA.time;
			// The fade starts once the remaining time is within fadingTime; for example, a 120 s
			// clip with fadingTime 3 starts B at 117 s.
			if(timeLeft <= fadingTime)
			{
				musicSourceB.Play();
				musicSourceB.volume = 0;
				fading = true;
				fadingTimeLeft = fadingTime;
			}
		}

		if(fading)
		{
			fadingTimeLeft -= Time.deltaTime; 

			if(fadingTimeLeft > 0)
			{
				// Linear crossfade: with fadingTime 2 and 0.5 s left, A plays at 0.25 and B at
				// 0.75 of the master volume.
				musicSourceA.volume = (fadingTimeLeft/fadingTime) * musicMasterVolume;
				musicSourceB.volume = (1 - (fadingTimeLeft/fadingTime)) * musicMasterVolume;
			}
			else
			{
				AudioSource tmp 	= musicSourceA;
				musicSourceA 		= musicSourceB;
				musicSourceB 		= tmp;

				// Advanced after the swap so that NextClip looks past the clip now in A.
				currentClipId++;
				
				musicSourceB.clip 	= NextClip();
				fading = false;	

			}

		}

		if (currentAudioListener != null) {
			transform.position = currentAudioListener.transform.position;
		}
		else{
			// Looked up again whenever the cached listener is gone, as after a scene change.
			currentAudioListener = FindObjectOfType (typeof(AudioListener)) as AudioListener;
		}
	}

	public void OnLevelWasLoaded()
	{
		musicSourceA.Play();
		musicSourceA.time = currentClipPosition;

		if(fading)
		{
			musicSourceB.Play ();
		}
	}

	/// <summary>
	/// Draws clips at random from a copy of musicClips and removes each one drawn, so every clip
	/// appears exactly once in the new order.
	/// </summary>
	public void CreatePlaylist(){

		int numberOfClips = musicClips.Count;
        List<AudioClip> remainingClips = musicClips.GetRange(0, numberOfClips);
        currentPlayList = new List<AudioClip>();

        while (remainingClips.Count > 0)
        {
            int index = Random.Range(0, remainingClips.Count);
            currentPlayList.Add(remainingClips[index]);
            remainingClips.RemoveAt(index);
        }

	}

	public AudioClip CurrentClip()
	{
	
		if(currentClipId < currentPlayList.Count)
		{			
			return currentPlayList[currentClipId];	
		}
		else
		{
			return null;
		}

	}
	
	/// <summary>
	/// When currentClipId is the last index, this reshuffles the playlist, resets currentClipId to
	/// 0 and returns the new list's first clip.
	/// </summary>
	public AudioClip NextClip()
	{
        if (currentClipId + 1 < currentPlayList.Count)
		{			
            return currentPlayList[currentClipId + 1];	
		}
		else
		{
			CreatePlaylist();
			currentClipId = 0;

			if(currentPlayList.Count > 0) 
			{
				return currentPlayList[currentClipId];	
			}
			else
			{
				return null;
			}

		}
		
	}

	public void SetMasterVolume(float volume)
	{
		musicMasterVolume = volume;
		musicSourceA.volume = musicMasterVolume;
		musicSourceB.volume = musicMasterVolume;
	}

	static MusicController instance;
	
	public static MusicController Instance()
	{
		if(instance == null)
		{
			Debug.Log("Trying to find MusicController Instance");
			instance = FindObjectOfType(typeof(MusicController)) as MusicController;
		}

		if(instance == null)
		{
			Debug.LogWarning("Creating new MusicController Object");
			// create new Controller
			var controllerObject = new GameObject("MusicController");
			instance = controllerObject.AddComponent<MusicController>();
		}
		
		return instance;
	}

	public void OnApplicationQuit() {
		
		PlayerPreferences.SetMusicVolume (musicMasterVolume);
		
	}
}
