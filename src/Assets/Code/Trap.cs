/*
 * Drives a pair of animated trap doors. ActivateTrap plays both door clips forward, and Update
 * then counts down the delay set by CloseIn and replays the clips in reverse to close the doors.
 * The triggered flag lets activation happen only once, while open only controls the countdown.
 * KillSkeletons works on its own and explodes every Skeleton within a 5-unit sphere around the
 * trap.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[RequireComponent(typeof(AudioSource))]
public class Trap : MonoBehaviour
{
	public BoxCollider floorCollider;
	
	public Transform rightTrapDoor;
	public Transform leftTrapDoor;
	
	public AudioClip trapOpenSound;
	
	/// <summary>
	/// Seconds left before the doors close. If CloseIn is never called this stays 0, so the doors
	/// start closing on the first Update after they open.
	/// </summary>
	private float timeUntilClose;
	
	private bool triggered;
	private bool open;
	
	private void Start()
	{
		if(!rightTrapDoor.animation)
		{
			Debug.LogError( gameObject.name + ": " + GetType() + ".Start: " + rightTrapDoor.name + " has no animation." );
		}
		
		if(!leftTrapDoor.animation)
		{
			Debug.LogError( gameObject.name + ": " + GetType() + ".Start: " + leftTrapDoor.name + " has no animation." );
		}
	}
	
	private void Update()
	{
		if( open )
		{
			timeUntilClose -= Time.deltaTime;
			
			if( timeUntilClose <= 0 )
			{
				open = false;
				
				// ClampForever holds the last frame instead of snapping back. A speed of -1 plays
				// the clip from end to start, which reverses the opening motion.
				rightTrapDoor.animation.clip.wrapMode = WrapMode.ClampForever;
				leftTrapDoor.animation.clip.wrapMode = WrapMode.ClampForever;
				
				rightTrapDoor.animation[ rightTrapDoor.animation.clip.name ].speed = -1;
				leftTrapDoor.animation[ leftTrapDoor.animation.clip.name ].speed = -1;
				
				rightTrapDoor.animation.Play();
				leftTrapDoor.animation.Play();
			}
		}
	}
	
	public void CloseIn( float timeUntilClose )
	{
		this.timeUntilClose = timeUntilClose;
	}
	
	public void ActivateTrap()
	{
		if(!triggered)
		{
			rightTrapDoor.animation.clip.wrapMode = WrapMode.ClampForever;
			leftTrapDoor.animation.clip.wrapMode = WrapMode.ClampForever;
			
			rightTrapDoor.animation.Play();
			leftTrapDoor.animation.Play();
			
			audio.PlayOneShot( trapOpenSound );
			
			triggered = true;
			open = true;
		}
	}
	
	public void KillSkeletons()
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5.0f);
		foreach( Collider nearbyObject in hitColliders  )
		{
			Skeleton skeleton = nearbyObject.GetComponent<Skeleton>();
			
			if( skeleton )
			{
				skeleton.Explode();
			}
		}
	}
	
	public bool Triggered
	{
		get { return triggered; }
	}
}
