using UnityEngine;

/// <summary>
/// This class implements the behaviour of the ArrowTrapArrow.
/// It is getting instantiated by the ArrowTrap ever X seconds. (see class ArrowTrap)
/// When it is active, it flies a user given direction in a user given speed.
/// It checks for collisions with the tourist. If the tourist gets hit by an
/// arrow, he starts to die. (see Tourist.cs)
/// </summary>
public class ArrowTrapArrow : MonoBehaviour
{

    // Which speed the arrows will fly at
	public float speed = 20f;

	/// <summary>
	/// Used until SetDirection is called. ArrowTrap calls it right after Instantiate.
	/// </summary>
	private Vector3 flyingDirection = Vector3.forward;

	// After how long this arrow will get destroyed
	private float lifeTime = 0f;

	// For hit detection
	private int playerLayerMask;

    // For pausing
    private bool paused = false;

    // ================================================================

    void Start()
	{
		// Time needed to travel 10 units. Speed 20 gives 0.5 seconds. A speed of 0 gives an
		// infinite lifetime.
		lifeTime = 10/speed;
        // Bit mask, so OverlapSphere only reports colliders on the Player layer.
        playerLayerMask = 1 << LayerMask.NameToLayer("Player");
	}

    // ================================================================

    void Update()
	{
        if (paused)
            return;

		// move forward
		transform.position = transform.position + flyingDirection * speed * Time.deltaTime;

        // check for hits against player
        Collider[] collidingObjects = Physics.OverlapSphere(transform.position, 0.0124459f * 10, playerLayerMask);
        // Destroy is deferred to the end of the frame, so the rest of this Update still runs.
        if (collidingObjects.Length > 0)
        {
            // destroy self!
            Destroy(gameObject);
            
            // is collider part of the player?
            TouristController touristController = collidingObjects[0].transform.GetComponent<TouristController>();
            // A tourist who is already dying is not killed a second time.
            if (touristController && !touristController.IsDead())
            {
                touristController.StartDying();
            }
        }
		
		// deactivate after lifeTime (because it got away)
		lifeTime -= Time.deltaTime;
		if (lifeTime < 0f)
			Destroy(gameObject);
	}

    // ================================================================

    public void SetDirection(Vector3 flyingDirection)
    {
        this.flyingDirection = flyingDirection;
    }

    /// <summary>
    /// Indicates whether the current ArrowTrapArrow is puased (because the game is in pause mode) or not
    /// </summary>
    public bool Paused
    {
        set { paused = value; }
    }
}
