/*
 * Points a compass at the current objective while following the tourist. Reset must run first: it
 * finds the key, or the skull pillar if there is no key, and the exit, all by tag. Once the key
 * and the pillar no longer exist, Update switches the target to the exit, once per Reset.
 */
using UnityEngine;

public class CompassController : MonoBehaviour {

    public Camera compassControllerCamera;

    public float zoom = 5.0f;
    Collectable key;
    SkullPillar skullPillar;
    Transform exitTransform;
	Vector3 currentTarget;

    private static CompassController instance = null;

    /// <summary>
    /// Keeps the exit target from being reassigned every frame after the switch.
    /// </summary>
    bool switched;

	void Start () {
        compassControllerCamera.enabled = false;
        // Pulls the compass camera forward along its view by zoom units.
        compassControllerCamera.transform.position += compassControllerCamera.transform.forward * zoom;
	}
	
    public void Reset() {
        GameObject keyObject = GameObject.FindGameObjectWithTag("Key");
        
        if (keyObject)
            key = keyObject.GetComponent<Collectable>();
        else {
            GameObject skullPillarObject = GameObject.FindGameObjectWithTag("SkullPillar");
            if (skullPillarObject)
                skullPillar = skullPillarObject.GetComponent<SkullPillar>();
        }

        GameObject exit = GameObject.FindGameObjectWithTag("Exit");
        // Reset requires an object tagged Exit to exist.
        exitTransform = exit.transform;


        if(key)
            currentTarget = key.transform.position;
        else if(skullPillar)
            currentTarget = skullPillar.transform.position;
        // The key and pillar targets are set to height 0. The exit target instead uses the
        // compass's own height, so the compass points level toward the exit.
        currentTarget.y = 0;
        switched = false;
    }
    void Update () {

        // A destroyed key or pillar compares as false here. For example, the key becomes false
        // once Collectable.Collect's delayed Destroy has run.
        if (!key && !skullPillar && exitTransform && !switched)
        {
            currentTarget = exitTransform.position;
            currentTarget.y = transform.position.y;
            switched = true;
        }
        transform.position = TouristController.Instance().transform.position;


        transform.LookAt(currentTarget);
	}

    /// <summary>
    /// Caches the first CompassController found. If there is none, it creates a new GameObject
    /// carrying one.
    /// </summary>
    public static CompassController Instance()
    {
        if (!instance)
            instance = FindObjectOfType(typeof(CompassController)) as CompassController;

        if (!instance)
        {
            GameObject controllerObject = new GameObject("CompassController");
            instance = controllerObject.AddComponent(typeof(CompassController)) as CompassController;
        }

        return instance;
    }
}
