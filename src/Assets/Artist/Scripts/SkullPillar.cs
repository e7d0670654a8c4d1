/*
 * Runs the skull pickup on a pillar in two phases. Collect works only once. It forces the camera
 * to a fixed view, fades out the game GUI and pauses the game for 6 seconds, then releases the
 * camera, fades the GUI back in and unpauses. After that, Update moves the skull toward the player
 * each frame at collectingSpeed. Once the skull is close enough, it is hidden, 1000 points and the
 * key are granted, the skull menu fades in and the game pauses again.
 */
using UnityEngine;

[RequireComponent(typeof(SphereCollider))]
public class SkullPillar : MonoBehaviour
{
	public float collectingSpeed = 6.0f;
	public GameObject skullObject;
	public Transform animationCameraPosition;
	public Transform animationCameraTarget;
	
	/// <summary>
	/// Collect sets this to 6 again when the sequence starts.
	/// </summary>
	float timeAnimatingLeft = 6.0f;
	
	bool triggered = false;
	bool collected = false;
	bool animating = false; // character animation & unlocking
	
	// Use this for initialization
	void Start ()
	{
		if (!skullObject)
		{	Debug.LogError(gameObject.name + ": " + GetType() +".Start: skullObject reference is not set.");	}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (triggered)
		{
			if (animating)
			{
				if (timeAnimatingLeft > 0)
				{
					timeAnimatingLeft -= Time.deltaTime;
					if (timeAnimatingLeft <= 0)
					{
						MainCameraController.Instance().SetForcedPerspective(null, null);
						GameGUIController.Instance().GameGUIStartFadeIn();
						GameController.Instance().Paused = false;
						animating = false;
						skullObject.animation.Stop();
					}	
				}
			}
			else if (!collected)
			{
				Vector3 playerVector = TouristController.Instance().transform.position - skullObject.transform.position;
				// A squared distance of 0.1 means within about 0.32 units of the player.
				if (playerVector.sqrMagnitude <= 0.1f)
				{
					skullObject.SetActiveRecursively(false);
					GameController.Instance().AddPoints(1000);
					TouristController.Instance().HasKey = true;
					collected = true;
					GameGUIController.Instance().GameGUIStartFadeOut();
					GameGUIController.Instance().SkullMenuStartFadeIn();
					GameController.Instance().Paused = true;
				}
				else
				{
					skullObject.transform.LookAt(TouristController.Instance().transform);
					// Moves in world space along the direction to the player; the LookAt above
					// only turns the skull to face the player.
					skullObject.transform.Translate(playerVector.normalized * collectingSpeed * Time.deltaTime, Space.World);
				}
			}
		}
	}
	
	public void Collect()
	{
		if (!triggered)
		{
			triggered = true;
			animating = true;
			timeAnimatingLeft = 6.0f;
			MainCameraController.Instance().SetForcedPerspective(animationCameraPosition, animationCameraTarget);
			GameGUIController.Instance().GameGUIStartFadeOut();
			GameController.Instance().Paused = true;
		}
	}
}
