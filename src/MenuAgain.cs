using UnityEngine;

public class MenuAgain : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void OnGUI()
	{
		// Clears the static score before reloading scene 0 so the new run starts at zero.
		if(GUI.Button (new Rect(Screen.width - 200,Screen.height - 50,200,50), "Again?"))
		{
			PointCounterOld.ResetPoints();
			Application.LoadLevel(0);
		}
	}
}
