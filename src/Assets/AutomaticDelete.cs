using UnityEngine;

public class AutomaticDelete : MonoBehaviour {
	
	public float lifeTime = 0.8f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(lifeTime > 0){

			lifeTime -= Time.deltaTime;

			if(lifeTime <= 0){
				DeleteChildren(transform);
			}

		}

	}

	/// <summary>
	/// Destroys children depth-first before their parent; runs once, when lifeTime first reaches
	/// zero.
	/// </summary>
	private void DeleteChildren(Transform parent){
		foreach(Transform child in parent){
			DeleteChildren(child);
		}

		Destroy (parent.gameObject);
	}
}
