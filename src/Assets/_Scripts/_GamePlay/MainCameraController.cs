using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This class manages the main camera position and movement.
/// The camera will move to a new position defined in a CameraArea
/// script component. There are default camera positions and default points
/// to look at if no CameraArea has been defined.
/// Default camera area positions have the same influence. The more distant
/// the Tourist is from a CameraArea the smaller is its influence on the
/// main camera.
/// </summary>
public class MainCameraController : MonoBehaviour
{
    /// <summary>
    /// The default camera position and rotation. The main camera is positioned as a child to this transform
    /// </summary>
	public Transform defaultTarget;
    /// <summary>
    /// The default point the camera will be looking at when not influenced by an area.
    /// </summary>
	public Transform defaultLookAtTarget;



    // Member variables

    private static MainCameraController instance = null;

    // List of all CameraPositionInfluence instances. As soon as the Tourist
    // is not within the SphereCollider of an area anymore, it is removed from 
    // this list again.
	private List<CameraPositionInfluence> cameraPositionInfluences;
	
    // Averaged positions - plus average transform for the camera
	private Vector3 averageCameraPosition;
    private Vector3 averageTargetPosition;

    // Velocities for SmoothDamp
    private Vector3 cameraPositionVelocity = Vector3.zero;
    private Vector3 cameraTargetVelocity = Vector3.zero;

    // Current look-at position which is smoothed.
    private Vector3 currentLookAtPosition;

    /// <summary>
    /// A forced perspective is used only while both targets are set.
    /// </summary>
    private Transform forcedTarget = null;
    private Transform forcedLookAtTarget = null;

    // Defines if the MainCameraController is paused, the game is
    // in pause mode and the transforms are not kept up to date.
    private bool paused = false;

    // ==============================================================

    void Start()
	{
        if (!defaultTarget)
            Debug.LogError(gameObject.name + ", " + GetType() + ".Start: the defaultTarget is null!");

        // store the position for smoothing it ower damping
        averageCameraPosition = defaultTarget.position;
        // The initial look-at is the tourist, so the first SmoothDamp starts from there.
        averageTargetPosition = TouristController.Instance().transform.position;

        currentLookAtPosition = averageTargetPosition;

		cameraPositionInfluences = new List<CameraPositionInfluence>();

		// FindObjectOfType returns a single instance, so a duplicate is only reported when that
		// instance is not this one.
		MainCameraController mainCameraController = (MainCameraController)FindObjectOfType(typeof(MainCameraController));
		if (mainCameraController && mainCameraController != this)
			Debug.LogError(gameObject.name + ".Start: there should be only one MainCameraController in the scene! other: " + mainCameraController.gameObject.name);
	}
	

    // ==============================================================

	public void Update()
	{
        // nothing to do if in pause mode
        if (paused)
            return;

        // reset average positions to defaults
        averageCameraPosition = defaultTarget.position;
		// Defaults are reset every frame. Influences are recomputed from scratch rather than
		// accumulated.
		averageTargetPosition = defaultLookAtTarget.position;

		// if there is a forced target - use it
		if (forcedTarget && forcedLookAtTarget)
		{
			averageCameraPosition = forcedTarget.position;
			averageTargetPosition = forcedLookAtTarget.position;
		}
		// else calculate camera position based on camera areas
		else
        {
            Vector3 localCameraPositionSum = Vector3.zero;
            Vector3 localTargetPositionSum = Vector3.zero;

            // The defaults count as one extra sample in the plain average below.
            averageCameraPosition = defaultTarget.position;
            averageTargetPosition = defaultLookAtTarget.position;

            int count = 0;
            foreach (CameraPositionInfluence vci in cameraPositionInfluences)
            {
                // Destroyed colliders compare equal to null and are skipped, even while they are
                // still in the list.
                if (vci.cameraArea != null)
                {
                    count++;
                    averageCameraPosition += vci.cameraPositionTarget.position;
                    averageTargetPosition += vci.cameraLookAtTarget.position;
                }
            }

            // move back to default it there is no valid camera position
            if (count > 0)
            {
                // count + 1 because the default position is part of the sum. Default (0,0,0) with
                // areas at (3,0,0) and (6,0,0) gives (9,0,0) / 3 = (3,0,0).
                averageCameraPosition /= count + 1;
                averageTargetPosition /= count + 1;

                float totalWeight = 0f;
                // Second pass: weighted offsets of each area from the plain average.
                foreach (CameraPositionInfluence vci in cameraPositionInfluences)
                {
                    if (vci.cameraArea != null)
                    {
                        Vector3 distanceVector = vci.cameraArea.transform.position - TouristController.Instance().transform.position;
                        // Squared distance against squared radius avoids a square root. With
                        // radius 10 and distance 5, weight = (100 - 25) / 100 = 0.75. Weight is 1
                        // at the centre.
                        float magnitude = distanceVector.sqrMagnitude;
                        float weight = 0f;
                        if (magnitude > 0f)
                        {
                            float magnitudeMax = (vci.cameraArea.radius * vci.cameraArea.radius);
                            weight = (magnitudeMax - magnitude) / magnitudeMax;
                        }
                        else
                        {
                            weight = 1f;
                        }
                        totalWeight += weight;
                        localCameraPositionSum += (vci.cameraPositionTarget.position - averageCameraPosition) * weight;
                        localTargetPositionSum += (vci.cameraLookAtTarget.position - averageTargetPosition) * weight;
                    }
                }

                // With zero total weight, the plain average stays unchanged.
                if (totalWeight > 0f)
                {
                    // Final value is the plain average plus the weighted mean of the offsets.
                    averageCameraPosition += localCameraPositionSum / totalWeight;
                    averageTargetPosition += localTargetPositionSum / totalWeight;
                }
            }
            else
            {
                averageCameraPosition = defaultTarget.position;
                averageTargetPosition = defaultLookAtTarget.position;
            }
        }

        // smooth movement
        Camera.main.transform.position = Vector3.SmoothDamp(Camera.main.transform.position, averageCameraPosition, ref cameraPositionVelocity, 0.1f);
        // SmoothDamp with a 0.1 s smooth time. The velocities must persist across frames, which is
        // why they are fields.
        currentLookAtPosition = Vector3.SmoothDamp(currentLookAtPosition, averageTargetPosition, ref cameraTargetVelocity, 0.1f);
		Camera.main.transform.LookAt(currentLookAtPosition);
	}

    // ==============================================================

    /// <summary>
    /// Adds a CameraArea to the list of active CameraArea instances, so
    /// that the camera position can get calculated.
    /// </summary>
    /// <param name="cameraAreaComponent">The CameraArea component to register at this MainCameraController instance.</param>
	public void AddCameraPositionInfluence(CameraArea cameraAreaComponent)
	{
        // Adding the same area twice creates two entries, and each remove call takes only one out.
        cameraPositionInfluences.Add(new CameraPositionInfluence()
        {
            cameraArea = (cameraAreaComponent.collider as SphereCollider),
            cameraPositionTarget = cameraAreaComponent.cameraPosition,
            cameraLookAtTarget = cameraAreaComponent.cameraTarget
        });
	}

    // ==============================================================

    /// <summary>
    /// Removes a CameraArea from the list of active CameraArea instances, so
    /// that the camera position will not get attracted by it anymore.
    /// </summary>
    /// <param name="cameraAreaComponent">The CameraArea component to unregister.</param>
    public void RemoveCameraPosition(CameraArea cameraAreaComponent)
    {
        // Only the last matching entry is removed.
        int indexToRemove = -1;
        for (int i = 0; i < cameraPositionInfluences.Count; i++)
        {
            if (cameraPositionInfluences[i].cameraArea == (cameraAreaComponent.collider as SphereCollider))
                indexToRemove = i;
        }

        // An area that was never added is ignored.
        if (indexToRemove > -1)
            cameraPositionInfluences.RemoveAt(indexToRemove);
    }

    // ==============================================================

    /// <summary>
    /// resets all cameras to defaults - is called from TouristController
    /// </summary>
    public void Reset()
    {
        // no more pausing
        paused = false;

        // forget all camera positions
        cameraPositionInfluences = new List<CameraPositionInfluence>();
        // Clearing these lets the camera areas drive the position again.
        forcedTarget = null;
        forcedLookAtTarget = null;
    }

    /// <summary>
    /// Used to force the main camera to this position and orientation.
    /// </summary>
    /// <param name="target">The target for the main camera position.</param>
    /// <param name="lookAtTarget">The look-at position for the camera.</param>
    public void SetForcedPerspective(Transform target, Transform lookAtTarget)
    {
        forcedTarget = target;
        forcedLookAtTarget = lookAtTarget;
    }

    /// <summary>
    /// Resets the main camera position in case of an emergency -
    /// is used by TouristController.
    /// </summary>
    public void ResetPosition()
    {
        // Moves defaultTarget's parent, so defaultTarget must have a parent.
        Debug.Log("Resetting Main Camera Position");
       
        // move parent of camera below tourist and point at him to reset to default pos
        defaultTarget.parent.position = TouristController.Instance().transform.position;
        Camera.main.transform.position = defaultTarget.position;
        averageCameraPosition = Camera.main.transform.position;

        Camera.main.transform.LookAt(TouristController.Instance().transform);
        // The look-at smoothing restarts from the default target instead of the previous position.
        averageTargetPosition = defaultLookAtTarget.position;
        currentLookAtPosition = averageTargetPosition;
    }

    // ==============================================================

    /// <summary>
    /// The static instance access function for singleton purposes.
    /// </summary>
    /// <returns>The currently active main camera controller instance</returns>
    public static MainCameraController Instance()
    {
        // Cached after the first lookup.
        if (!instance)
            instance = FindObjectOfType(typeof(MainCameraController)) as MainCameraController;

        if (!instance)
        {
            // A controller created here has no inspector fields set.
            GameObject controllerObject = new GameObject("MainCameraController");
            instance = controllerObject.AddComponent(typeof(MainCameraController)) as MainCameraController;
        }

        return instance;
    }

    /// <summary>
    /// Indicates whether the current MainCameraController instance is paused (because the game is in pause mode) or not
    /// </summary>
    public bool Paused
    {
        // While paused, Update leaves the camera where it is.
        set { paused = value; }
    }

}
