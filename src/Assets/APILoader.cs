/*
 * Shows a centered connecting label and loads levelToLoad as soon as KongregateAPI reports a
 * connection, or once the four-second countdown runs out without one; the isLoadingLevel checks
 * stop repeated loads.
 */
using UnityEngine;

public class APILoader : MonoBehaviour {

	public string levelToLoad;
	private float countDown = 4.0f;

	// Update is called once per frame
	void Update () {

		if(KongregateAPI.Instance().ConnectedToKongregate()) {
			if (!Application.isLoadingLevel){
				Application.LoadLevel(levelToLoad);			
			}
		} else {
			countDown -= Time.deltaTime;

			if (countDown < 0 && !Application.isLoadingLevel){	
				Application.LoadLevel(levelToLoad);
			}
		}

	}

	public void OnGUI(){
		GUI.Label(new Rect((Screen.width - 150)/2f, (Screen.height - 25)/2f, 150, 25), "Connecting to Kongregate");
	}
}
