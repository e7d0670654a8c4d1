/*
 * Counts down deactivatingTime seconds after Deactivate is called, then deactivates its object and
 * all children; calling Deactivate again restarts the countdown.
 */
using UnityEngine;

public class AutomaticDeactivate : MonoBehaviour {

	public float deactivatingTime = 4.0f;
	private bool deactivating = false;

	private float timeleft = 0.0f;
	
	// Update is called once per frame
	void Update ()
	{
		if(deactivating)
		{
			if(timeleft > 0){
				timeleft  -= Time.deltaTime;
			}else{
				gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	public void Deactivate()
	{
		deactivating = true;
		timeleft = deactivatingTime;
	}
}
