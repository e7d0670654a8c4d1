/*
 * Drives a skeleton enemy with a set of flags that Update checks in a fixed priority: dying,
 * stunned, attacking, post-attack cooldown, then free behaviour. In the free state it walks back
 * to its start position if the player is dead. It chases if the player is within 5 units with no
 * wall in between, and it idles if the player is trapped. Getting within about 1.41 units starts
 * an attack; after a timed delay a small sphere check can kill the player. Stun and Kill are
 * called from outside, and Kill's dying flag outranks everything else. The Paused setter freezes
 * the skeleton by skipping Update and zeroing animation speeds, then restores the saved speeds.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class Skeleton : MonoBehaviour
{
	public AnimationClip idleAnim;
	public AnimationClip walkAnim;
	public AnimationClip attackAnim;
	public AnimationClip stunnedAnim;
	public AnimationClip dieAnim;
	
	public float stunnedTime = 6.0f;
	public float dieTime = 3.0f;
	public float timeUntilActivateAttackTrigger = 0.566667f; // 17/30 = #frames/fps = 0.56666...
	public float attackDelayTime = 1.5f;
	public float movementSpeed = 1.8f;

	public AudioClip skeletonRattle;
	public Transform attackTriggerPosition;
	public GameObject smokePuffPrefab;

	private bool dying = false;
	private bool stunned = false;
	private bool attacking = false;
	/// <summary>
	/// Cooldown phase after an attack, lasting attackDelayTime, in which the skeleton does nothing.
	/// </summary>
	private bool attackStupor = false;
	private bool pursuing = false;
	
	private float stunnedTimeLeft;
	private float dieTimeLeft;
	private float timeUntilActivateAttackTriggerLeft;
	private float attackDelayTimeLeft;
	
	private Vector3 target;
	private Vector3 startPosition;

	private CharacterController characterController;
	
	private int playerLayer;
	/// <summary>
	/// Layer bitmask used by the sight raycast, so a wall hit before the player blocks the chase.
	/// </summary>
	private int wallAndPlayerLayer;
	
	private float idleAnimSpeed;
	private float walkAnimSpeed;
	private float attackAnimSpeed;
	private float stunnedAnimSpeed;
	private float dieAnimSpeed;
	
	private bool paused = false;
	
	// Use this for initialization
	void Start ()
	{
		characterController = GetComponent<CharacterController>();
		
		if (!idleAnim)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: idleAnim is not set.");	}
		if (!walkAnim)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: walkAnim is not set.");	}
		if (!attackAnim)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: attackAnim is not set.");	}
		if (!stunnedAnim)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: stunnedAnim is not set.");	}
		if (!dieAnim)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: dieAnim is not set.");		}
		if (!attackTriggerPosition)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: attackTrigger is not set.");	}
		if (!smokePuffPrefab)
		{	Debug.LogError(gameObject.name + ": " + GetType() + ".Start: smokePuffPrefab is not set.");	}

		// NameToLayer returns a layer index; shifting 1 by it builds the one-bit mask that Physics
		// queries expect.
		playerLayer = 1 << LayerMask.NameToLayer("Player");
		int wallLayer = 1 << LayerMask.NameToLayer("Wall");
		wallAndPlayerLayer = playerLayer | wallLayer;
		
		animation.Play(idleAnim.name);
		
		startPosition = transform.position;
		
		// Records the starting speeds so unpausing has values to restore even if no pause happened
		// before.
		idleAnimSpeed = animation[idleAnim.name].speed;
		walkAnimSpeed = animation[walkAnim.name].speed;
		attackAnimSpeed = animation[attackAnim.name].speed;
		stunnedAnimSpeed = animation[stunnedAnim.name].speed;
		dieAnimSpeed = animation[dieAnim.name].speed;
		
		// Shortens stun on later levels; with CurrentLevel 2 and 5 entries in levelData, the
		// factor is 1 - 2/10 = 0.8, so 6 s becomes 4.8 s.
		stunnedTime *= (1.0f - (LevelBuilder.Instance().CurrentLevel * 1.0f / (LevelBuilder.Instance().levelData.Length * 2.0f)));
	}
	
	// Update is called once per frame
	void Update ()
	{
		// While paused, no timer counts down and no movement happens.
		if (paused)
		{	return;	}
			
		if (dying)
		{
			if (dieTimeLeft > 0)
			{	
				dieTimeLeft -= Time.deltaTime;
				if (dieTimeLeft <= 0)
				{
					dying = false;
					if (smokePuffPrefab)
					{	Instantiate(smokePuffPrefab, transform.position, Quaternion.identity);	}
					Destroy(gameObject);
				}
			}
		}
		else if (stunned)
		{
			if (stunnedTimeLeft > 0)
			{	
				stunnedTimeLeft -= Time.deltaTime;
				if (stunnedTimeLeft <= 0)
				{
					stunned = false;
					animation.Play(idleAnim.name);
				}
			}
		}
		else if (attacking)
		{
			// The hit test runs once, on the frame the timer crosses zero. It checks a 0.5 radius
			// sphere at attackTriggerPosition against the player layer only and uses the first
			// collider found.
			if (timeUntilActivateAttackTriggerLeft > 0)
			{
				timeUntilActivateAttackTriggerLeft -= Time.deltaTime;
				if (timeUntilActivateAttackTriggerLeft <= 0)
				{
					Collider[] colliders = Physics.OverlapSphere(attackTriggerPosition.position, 0.5f, playerLayer);
					if (colliders.Length > 0)
					{
						TouristController tc = colliders[0].GetComponent<TouristController>();
						if (tc)
						{	tc.StartDying();	}
					}
				}	
					
				
			}
			
			// The attack ends when the attack animation stops, whether or not the player was hit,
			// and the cooldown begins.
			if (!animation.isPlaying)
			{
				attacking = false;
				attackStupor = true;
				attackDelayTimeLeft = attackDelayTime;
				animation.Play(idleAnim.name);
			}
		}
		else if (attackStupor)
		{
			if (attackDelayTimeLeft > 0)
			{
				attackDelayTimeLeft -= Time.deltaTime;
				if (attackDelayTimeLeft <= 0)
				{
					attackStupor = false;
				}
			}
		}
		else
		{
			if (TouristController.Instance().IsDead())
			{
				if (pursuing)
				{	pursuing = false;	}
				
				target = startPosition;
				Vector3 moveVec = target - transform.position;
				
				// More than 1 unit (squared distance 1) from home keeps walking; closer than that
				// it idles.
				if (moveVec.sqrMagnitude > 1)
				{
					if (!animation.IsPlaying(walkAnim.name))
					{	animation.Play(walkAnim.name);	}
					transform.LookAt(target);
					characterController.Move(transform.forward * movementSpeed * Time.deltaTime);	
				}
				else if (!animation.IsPlaying(idleAnim.name))
				{	animation.Play(idleAnim.name);	}
			}
			else if (!TouristController.Instance().IsTrapped())
			{
				RaycastHit hitInfo = new RaycastHit();
				Vector3 playerVectorDistance = TouristController.Instance().transform.position - transform.position;
				// A squared distance of 25 means within 5 units. The ray starts half a unit up and
				// tests against both walls and the player, so sight counts only if the first thing
				// hit is tagged Player.
				if (playerVectorDistance.sqrMagnitude <= 25 &&
					Physics.Raycast(transform.position + (Vector3.up * 0.5f),
									TouristController.Instance().transform.position - transform.position, 
									out hitInfo, 
									5.0f,
									wallAndPlayerLayer
									)
					&& hitInfo.transform.tag == "Player")
				{
					// The rattle and tutorial fire when a pursuit begins; pursuit is cleared when
					// an attack starts or sight is lost, so they can fire again on the next
					// sighting.
					if (!pursuing)
					{
						TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Skeleton);
						pursuing = true;
						audio.PlayOneShot(skeletonRattle);
					}
					
					if (!animation.IsPlaying(walkAnim.name))
					{	animation.Play(walkAnim.name);	}
					
					target = TouristController.Instance().transform.position;	
					transform.LookAt(target);
					characterController.Move(transform.forward * movementSpeed * Time.deltaTime);	
					
					Vector3 tempTargetDistance = TouristController.Instance().transform.position - this.transform.position;
					// A squared distance of 2 or less, about 1.41 units, switches from chasing to
					// attacking.
					if (tempTargetDistance.sqrMagnitude <= 2)
					{
						pursuing = false;
						attacking = true;
						timeUntilActivateAttackTriggerLeft = timeUntilActivateAttackTrigger;
						animation.Play(attackAnim.name);
					}
				}
				else
				{
					if (pursuing)
					{	pursuing = false;	}
					
					target = startPosition;
					Vector3 moveVec = target - transform.position;
					
					if (moveVec.sqrMagnitude > 1)
					{
						if (!animation.IsPlaying(walkAnim.name))
						{	animation.Play(walkAnim.name);	}
						transform.LookAt(target);
						characterController.Move(transform.forward * movementSpeed * Time.deltaTime);	
					}
					else if (!animation.IsPlaying(idleAnim.name))
					{	animation.Play(idleAnim.name);	}
				}
			}
			else
			{
				// A trapped player is ignored; the skeleton stands idle where it is.
				if (!animation.IsPlaying(idleAnim.name))
				{
					pursuing = false;
					animation.Play(idleAnim.name);
				}
			}
		}
	}
	
	/// <summary>
	/// Cancels pursuit and any attack under way; it has no effect once dying.
	/// </summary>
	public void Stun()
	{
		if (!dying)
		{
			pursuing = false;
			stunned = true;
			attacking = false;
			stunnedTimeLeft = stunnedTime;
			animation.Play(stunnedAnim.name);	
		}
	}
	
	/// <summary>
	/// Clears stun and attack so Update runs only the death countdown, which ends in a smoke puff
	/// and destruction.
	/// </summary>
	public void Kill()
	{
		dying = true;
		stunned = false;
		attacking = false;
		dieTimeLeft = dieTime;
		animation.Play(dieAnim.name);	
	}
	
	/// <summary>
	/// Removes the skeleton at once, with no death animation or countdown.
	/// </summary>
	public void Explode()
	{
		Instantiate(smokePuffPrefab, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}
	
	public bool HasBeenPhotographedOnce{ get; set; }

	public bool Paused
	{
		set
		{
			// Acting only on a change stops a repeated pause from overwriting the saved speeds
			// with zeros.
			if (paused != value)
			{
				paused = value;
				if (paused)
				{
					idleAnimSpeed = animation[idleAnim.name].speed;
					walkAnimSpeed = animation[walkAnim.name].speed;
					attackAnimSpeed = animation[attackAnim.name].speed;
					stunnedAnimSpeed = animation[stunnedAnim.name].speed;
					dieAnimSpeed = animation[dieAnim.name].speed;
					
					animation[idleAnim.name].speed = 0.0f;
					animation[walkAnim.name].speed = 0.0f;
					animation[attackAnim.name].speed = 0.0f;
					animation[stunnedAnim.name].speed = 0.0f;
					animation[dieAnim.name].speed = 0.0f;
				}
				else
				{
					animation[idleAnim.name].speed = idleAnimSpeed;
					animation[walkAnim.name].speed = walkAnimSpeed;
					animation[attackAnim.name].speed = attackAnimSpeed;
					animation[stunnedAnim.name].speed = stunnedAnimSpeed;
					animation[dieAnim.name].speed = dieAnimSpeed;
				}
			}
		}
	}
}
