using UnityEngine;

public class FPS : MonoBehaviour {

	private float fps;
	
	// Update is called once per frame
	void Update () {
		// Rate from a single frame, so it jumps every frame; a 0.02 s frame shows 50.
		fps = 1.0f / Time.deltaTime;
	}
	
	public void OnGUI()
	{
		GUI.Label( new Rect(0.0f,0.0f,300.0f,80.0f), fps.ToString());
	}
}
