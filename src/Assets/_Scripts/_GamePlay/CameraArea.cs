using UnityEngine;

/// <summary>
/// This class is used to define camera areas for the game.
/// The MainCameraController weights the camera areas by the tourist's distance to them
/// and moves the camera and its look-at position accordingly.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class CameraArea : MonoBehaviour
{
    /// <summary>
    /// A transform that defines which one camera position will have the most influence
    /// when standing in this camera areas collider.
    /// </summary>
	public Transform cameraPosition;

    /// <summary>
    /// A transform that defines which one look-at position of the camera will have the most influence
    /// when standing in this camera areas collider.
    /// </summary>
    public Transform cameraTarget;
	
    /// <summary>
    /// Initialise all transforms if not already done.
    /// </summary>
	public void Start()
	{
		// Without a separate camera position, the area's own transform is used.
		if (!cameraPosition)
			cameraPosition = transform;

        // Without a look-at target, the camera looks at the tourist. A TouristController must
        // exist when this runs.
        if (!cameraTarget)
            cameraTarget = TouristController.Instance().transform;
	}
}
