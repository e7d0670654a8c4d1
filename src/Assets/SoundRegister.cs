/*
 * Registers this object's AudioSource with the SoundController at Start so it takes the shared
 * volume, and unregisters it on destroy.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundRegister : MonoBehaviour {
	
	SoundController scInstance;
	
	// Use this for initialization
	public void Start () {
		SoundController.Instance().AddAudioSource( audio );
		scInstance = SoundController.Instance();
	}
	
	public void OnDestroy() {
		if (scInstance != null) scInstance.RemoveAudioSource( audio );
	}
}
