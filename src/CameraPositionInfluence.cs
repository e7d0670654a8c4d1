/*
 * Groups a camera position target, a look-at target and a spherical area.
 */
using UnityEngine;

public struct CameraPositionInfluence
{
	public Transform cameraPositionTarget;
	public Transform cameraLookAtTarget;
	
	public SphereCollider cameraArea;
}
