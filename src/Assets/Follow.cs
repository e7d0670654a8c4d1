/*
 * Keeps this object on followTarget's position from Awake and every frame; followTarget must be
 * assigned beforehand.
 */
using UnityEngine;

public class Follow : MonoBehaviour {

	public Transform followTarget;

	void Awake(){
		transform.position = followTarget.transform.position;
	}

	void Update(){
		transform.position = followTarget.transform.position;
	}

}
