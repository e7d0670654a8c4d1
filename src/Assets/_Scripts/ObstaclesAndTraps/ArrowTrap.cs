using UnityEngine;

/// <summary>
/// This class realises the behaviour of the arrow trap.
/// When it is set to be shooting (SetActive(true)), it will shoot arrows with a varying
/// time delay in between. the time delay is varying according to the LevelBuilder
/// ratio - the further in along the levels the more likely it gets that there
/// will be lots of fast arrows.
/// 
/// When set inactive, this class stops spawning new arrows, shooting stops.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class ArrowTrap : MonoBehaviour
{
    /// <summary>
    /// Used to set the lower bound of possible time spans in between
    /// one arrow being spawned and the next spawning.
    /// </summary>
	public float minShootingDelay = 1f;
    /// <summary>
    /// Used to set the upper bound of possible time spans in between
    /// one arrow being spawned and the next spawning.
    /// </summary>
	public float maxShootingDelay = 2f;



    // Stored to store a reference to the actual prefab in the game
	// And to be able to instantiate new arrows from it.
    /// <summary>
    /// This is a reference to the arrow prefab - which is used for instantiating new arrows
    /// </summary>
	public GameObject arrowPrefab;

    /// <summary>
    /// this is the clip to play when an arrow is shot.
    /// </summary>
	public AudioClip shootSound;

    /// <summary>
    /// this is the position where the arrows will spawn
    /// </summary>
	public Transform startPosition;
	
    /// <summary>
    /// this is the position that the arrows will fly to, to given the direction they fly in
    /// </summary>
	public Transform endPosition;



    // Internal variables for managing arrow spawning
    private bool shooting = false;
    /// <summary>
    /// Picked once in Start and then repeated in order as a fixed rhythm.
    /// </summary>
    private float[] currentShootingDelays;
    private int currentShootinDelay = 0;
    private float timeTillNextShot;
    private Vector3 shootingDirection;

    private bool paused = false;

    // =============================================================

    /// <summary>
    /// Calculates the shooting delays based on the current level number and 
    /// stores them in the array named currentShootingDelays
    /// </summary>
    void Start()
    {
        // Calculate shooting time delay from LevelBuilder information
        float shootingTimeDelay = maxShootingDelay -
                                    ((float)LevelBuilder.Instance().CurrentLevel / (float)LevelBuilder.Instance().levelData.Length)
                                *   (maxShootingDelay - minShootingDelay);
        // shootingTimeDelay above falls linearly from max at level 0 toward min at the last level.
        // At level 5 of 10 with min 1 and max 2 it is 2 - 0.5 * 1 = 1.5. The int Random.Range
        // below excludes its upper bound. At level 25 the maximum is 3 + 2 = 5, so 1 to 4 delays
        // are drawn.
        int maximumNumberOfDifferentShootingDelays = 3 + LevelBuilder.Instance().CurrentLevel / 10;
        int currentMaximumShootingDelays = Random.Range(1, maximumNumberOfDifferentShootingDelays);
        // Init array
        currentShootingDelays = new float[currentMaximumShootingDelays];
        // Calculate positions and delays
        bool hasPositiveDelay = false;
        // The last slot gets the full delay if no earlier slot did, so every cycle holds at least
        // one full-length pause.
        for (int i = 0; i < currentMaximumShootingDelays; ++i)
        {
            // if the last one of the array has not been init to
            // anything else, then set it to full shootingTimeDelay.
            if (i == currentMaximumShootingDelays - 1 && !hasPositiveDelay)
            {
                currentShootingDelays[i] = shootingTimeDelay;
                hasPositiveDelay = true;
            }
            // else use the full, half or quarter delay
            else
            {
                // Integer range: 0, 1 or 2 with equal chance, meaning full, half or quarter delay.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        {
                            currentShootingDelays[i] = shootingTimeDelay;
                            hasPositiveDelay = true;
                            break;
                        }
                    case 1:
                        {
                            currentShootingDelays[i] = shootingTimeDelay / 2;
                            break;
                        }
                    case 2:
                        {
                            currentShootingDelays[i] = shootingTimeDelay / 4;
                            break;
                        }
                }
            }
        }

        // Overwritten by SetActive, which sets it to zero.
        timeTillNextShot = currentShootingDelays[0];

        // init audio clip
        audio.clip = shootSound;

        // Recomputed in SetActive, so the direction follows the start and end transforms at
        // activation time.
        shootingDirection = (endPosition.position - startPosition.position).normalized;
    }


    // =============================================================

    void Update()
    {
        if (paused)
            return;

        if (shooting && timeTillNextShot >= 0f)
        {
            // count down
            timeTillNextShot -= Time.deltaTime;
            if (timeTillNextShot <= 0f)
            {
                // reset time till next shot
                currentShootinDelay++;
                // Wraps around, so the delays repeat as a cycle. The first shot moves the index to
                // 1, or back to 0 when there is only one delay.
                if (currentShootinDelay >= currentShootingDelays.Length)
                    currentShootinDelay = 0;
                timeTillNextShot = currentShootingDelays[currentShootinDelay];
                // play sound
                audio.Play();
                // time has passed now, shoot a new arrow
                GameObject newArrow = Instantiate(arrowPrefab, startPosition.position, transform.rotation) as GameObject;
                ArrowTrapArrow arrow = newArrow.GetComponent<ArrowTrapArrow>();
                // A prefab without ArrowTrapArrow is still spawned, but no direction is set.
                if (arrow)
                {
                    arrow.SetDirection(shootingDirection);
                }
            }
        }
    }

    // =============================================================

    public void SetActive(bool active)
    {
        // Zero makes the first arrow fire on the next unpaused Update after activation.
        timeTillNextShot = 0;
        shootingDirection = (endPosition.position - startPosition.position).normalized;
        shooting = active;
    }

    /// <summary>
    /// Only stops this trap's countdown. Arrows already in flight have their own Paused.
    /// </summary>
    public bool Paused
    {
        set {
            paused = value;
        }
    }
}
