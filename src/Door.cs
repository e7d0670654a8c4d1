using UnityEngine;

/// <summary>
/// This class is used for doors of the game.
/// When it is locked, it will not be possible to move trough it; trying to
/// open it plays a sound and shows a tutorial text.
/// When it is unlocked and opened, it moves away by the given distance and
/// disables its collider.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Door : MonoBehaviour
{
    /// <summary>
    /// Indicates how far away the door will be moved when opened.
    /// </summary>
    public Vector3 distance;

    /// <summary>
    /// The speed of the door transform when moving it in movement mode after unlocking.
    /// </summary>
    public float speed;

    /// <summary>
    /// is used to lock the door when instantiated.
    /// it will not be possible to move through it when locked
    /// </summary>
    public bool locked = false;
    
    /// <summary>
    /// the audio clip to be played when clicking on the door while it is locked.
    /// </summary>
	public AudioClip lockedSound;

    /// <summary>
    /// the audio clip to be played when unlocking the door.
    /// </summary>
	public AudioClip unlockSound;

    /// <summary>
    /// the audio clip to be played when unlocking and opening the door.
    /// </summary>
	public AudioClip openSound;

    /// <summary>
    /// the collider to be disabled on movement mode after unlocking.
    /// </summary>
	public Collider doorCollider;


    // Stores the position to start movement from when unlocking the door
    private Vector3 startPosition, targetPosition;

    // The normalised direction to move (defined by distance vector) 
    private Vector3 direction;

    // indicates whether currently in movement mode
    private bool moving = false;
    /// <summary>
    /// Paused only stops movement. Sounds already started keep playing.
    /// </summary>
    private bool paused = false;
    // ================================================================

    void Start()
	{
		// Fixed at Start, so moving the door afterwards does not move the target.
		startPosition = transform.position;
		targetPosition = startPosition + distance;
		// A zero distance gives a zero direction. sqrDistance is then 0, so the door stops at
		// once.
		direction = distance.normalized;
	}

    // ================================================================

    void Update()
	{
        if (paused)
            return;

        // if in movement mode, either move door or stop moving it
        if (moving)
        {
            // stop at the target once this frame's step would reach or pass it
            float step = speed * Time.deltaTime;
            float sqrDistance = Vector3.SqrMagnitude(transform.position - targetPosition);
            // Stops within 0.1 units (0.01 squared) or when this frame's step would reach the
            // target. Speed 2 at 0.02 s per frame gives a step of 0.04 and a squared step of
            // 0.0016.
            if (sqrDistance > 0.01 && sqrDistance > step * step)
            {
                transform.position += direction * speed * Time.deltaTime;
            }
            else
            {
                // Snaps to the target so the last step cannot overshoot. The collider is disabled
                // only once the target is reached.
                transform.position = targetPosition;
                moving = false;
                // doorCollider must be assigned.
                doorCollider.enabled = false;
            }
        }
	}

    // ================================================================

    /// <summary>
    /// unlocks the door
    /// </summary>
    public void Unlock()
    {
        // Unlocking an already unlocked door plays nothing.
        if (locked)
        {
            locked = false;

            if (unlockSound)
            {
                audio.PlayOneShot(unlockSound);
            }
        }
    }

    // ================================================================

    /// <summary>
    /// opens the door: If it is locked, it will play a sound. 
    /// If not, it will go into movement mode.
    /// </summary>
    public void StartOpen()
    {
        if (locked)
        {
            if (lockedSound)
            {
                // The tutorial text is shown only when a lockedSound is assigned.
                TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.LockedExit);
                audio.PlayOneShot(lockedSound);
            }
        }
        else
        {
            if (openSound)
            {
                audio.PlayOneShot(openSound);
            }
            // Each call plays openSound again. At the target, the next Update stops at once.
            moving = true;
        }
	}

    // ================================================================

    // On mouse over - down / over in ipad version - try opening the door
    public void OnMouseEnter()
	{
		// Merely hovering over the door tries to open it.
		StartOpen();
	}

    // ================================================================

    /// <summary>
    /// Use this to get or set the paused mode of the current door instance.
    /// </summary>
    public bool Paused
    {
        // Stops movement only. The door resumes where it was.
        set { paused = value; }
    }
}
