using UnityEngine;

/// <summary>
/// This class implements the behaviour of all collectable items in the game.
/// The noteable collectables are the key, the bonusExitKey, and the gold coins.
/// They are all afected by gravity. When they have landed on the ground they 
/// have a spaceAboveGround in which you can still collect them.
/// </summary>
[RequireComponent(typeof(SphereCollider), typeof(AudioSource))]
public class Collectable : MonoBehaviour
{
    /// <summary>
    /// The audio clip to play when being collected
    /// </summary>
	public AudioClip collectSound;

    /// <summary>
    /// The graphics root object to destroy on collection
    /// </summary>
	public GameObject graphicsRoot;


    // The vertical speed when moving, fired by gravity
	private float speed = 0f;

    /// <summary>
    /// Fixed world height where falling stops, so the ground is taken to be at y = 0.
    /// </summary>
    private float spaceAboveGround = 0.5f;

    /// <summary>
    /// Seconds between Collect and destruction. This leaves time for the collect sound, which plays
    /// from this object.
    /// </summary>
    private float timeToDestroy = 1f;

    private bool aboutToBeDestroyed = false;

    // ==============================================================

    void Start()
	{
		// The AudioSource is only configured when a clip is assigned.
		if (collectSound)
		{
			audio.clip = collectSound;
			audio.playOnAwake = false;
			audio.loop = false;
		}
	}

    // ==============================================================

    void Update()
	{
        // Simple gravity implementation for when the collectable is not yet
        // on the ground.
		Vector3 pos = transform.position;
		// Falls only while above rest height. speed starts at 0 and grows downward by 9.81 per
		// second, applied after the move, so the first frame does not move.
		if (pos.y > spaceAboveGround)
		{
			transform.position = transform.position + new Vector3(0f, speed*Time.deltaTime, 0f);
			
			// don't move it through the floor
			pos = transform.position;
			// Clamp so one large step cannot sink the object below rest height.
			if (pos.y < spaceAboveGround)
				transform.position = new Vector3(transform.position.x, spaceAboveGround, transform.position.z);
			
			// update speed
			speed += -9.81f*Time.deltaTime;
		}

        // Destroy if we have collected it
        if (aboutToBeDestroyed)
        {
            // Counts down only after Collect. The object stays alive until the sound has had its
            // second.
            if (timeToDestroy > 0f)
                timeToDestroy -= Time.deltaTime;
            else
                Destroy(gameObject);
        }

	}

    // ==============================================================

    /// <summary>
    /// Use to collect the collectable. It destroys/hides its graphics and collider
    /// and centrally deletes the object after the clips time is over.
    /// </summary>
	public void Collect()
	{
        // play sound - if set
		if (collectSound)
		{
			// Plays here, so the graphics and collider are removed while the object lives on.
			audio.Play();
		}

        // deactivate collider
		collider.enabled = false;

        // get rid of graphics
		Destroy(graphicsRoot);

        // destruction of the collectable will be centrally managed here:
        aboutToBeDestroyed = true;	
	}

}
