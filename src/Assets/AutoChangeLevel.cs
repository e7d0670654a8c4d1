using UnityEngine;

public class AutoChangeLevel : MonoBehaviour {

	public string levelToLoad;

	// Use this for initialization
	void Start () {
		// Loads immediately on start unless a level load is already under way.
		if (!Application.isLoadingLevel){
			Application.LoadLevel(levelToLoad);			
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
