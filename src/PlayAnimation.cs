using UnityEngine;

[RequireComponent (typeof(Animation))]
public class PlayAnimation : MonoBehaviour {
	
	public string animationName = "idle";
		
	// Use this for initialization
	void Start () {
		Debug.Log ("Start Playing Animation " + animationName);
		// StopAll halts any other clip on this Animation before the named one starts.
		animation.Play(animationName, PlayMode.StopAll);
	}
	
	// Update is called once per frame
	void Update () {
		// Logs every frame for as long as any clip is playing.
		if(animation.isPlaying)
		{
			Debug.Log ("Playing Animation " + animationName);
		}
	}
}
