/*
 * Drives a one-time monster encounter with the tourist. Start plays the idle clip, hides the
 * graphics and saves each clip's playback speed. Activate shows the graphics, plays the fly-down
 * clip and queues either the dazzled or the eating clip, depending on whether the current player
 * has flash batteries. It also starts the sound timer and forces the main camera onto this
 * monster's perspective. Update counts down the sound and hide timers. The Paused setter freezes
 * the clips by setting their speeds to zero and later restores the speeds saved in Start.
 */
using UnityEngine;

/// <summary>
/// A flying monster. When activated it flies down and then either eats the
/// tourist and flies away, or - if the player has flash batteries - gets
/// dazzled and flies away. The main camera is forced to a given perspective
/// while this happens.
/// </summary>
[RequireComponent(typeof(AudioSource), typeof(Collider))]
public class MonsterSnake : MonoBehaviour
{
    public AnimationClip airIdle, flyDown, eatAndFlyAway, dazzledAndFlyAway;
    public Transform playerAnimationPosition, lowerJawBone;
    public GameObject graphics;
    public Transform cameraPosition, cameraTarget;
    public AudioClip hissAndSnapSound;


    /// <summary>
    /// Set by the first Activate call; it stops any later call from replaying the encounter.
    /// </summary>
    private bool triggered = false;

    /// <summary>
    /// Only the dazzled branch sets this, to 7 seconds. In the eating branch the graphics are never
    /// hidden by Update.
    /// </summary>
    private float timeUntilDeactivate = 0f;

    /// <summary>
    /// Counts down to the hiss-and-snap sound, 2.05 seconds after Activate.
    /// </summary>
    private float timeUntilSound = 0f;

    // ==============================================================

    void Start()
    {
        if (!graphics)
            Debug.LogError(gameObject.name + ": MonsterSnake.Start: graphics reference is not set.");

        if (!graphics.animation)
            Debug.LogError(gameObject.name + ": MonsterSnake.Start: graphics has no animation component.");

        // The idle clip is started before the graphics are hidden, so it is the current clip when
        // they are shown again.
        graphics.animation.Play(airIdle.name);
        graphics.SetActiveRecursively(false);
        
        // remember all speeds
        airIdleSpeed = graphics.animation[airIdle.name].speed;
        flyDownSpeed = graphics.animation[flyDown.name].speed;
        eatAndFlyAwaySpeed = graphics.animation[eatAndFlyAway.name].speed;
        dazzledAndFlyAwaySpeed = graphics.animation[dazzledAndFlyAway.name].speed;
    }

    /// <summary>
    /// Playback speeds as found in Start. The Paused setter writes them back when pausing ends.
    /// </summary>
    private float airIdleSpeed, flyDownSpeed, eatAndFlyAwaySpeed, dazzledAndFlyAwaySpeed;

    // ==============================================================

    private bool paused = false;

    // ==============================================================

    void Update()
    {

        // While paused, both timers hold their values, so the sound and the hiding resume later,
        // at the same remaining delay.
        if (this.paused)
            return;

        if (timeUntilDeactivate > 0f)
        {
            timeUntilDeactivate -= Time.deltaTime;
            if (timeUntilDeactivate <= 0f)
            {
                graphics.SetActiveRecursively(false);
            }
        }

        if (timeUntilSound > 0f)
        {
            timeUntilSound -= Time.deltaTime;
            if (timeUntilSound <= 0f)
            {
                audio.clip = hissAndSnapSound;
                audio.Play();
            }
        }
    }

    // ==============================================================

    public bool Triggered
    {
        get { return triggered; }
    }

    // ==============================================================

    public void TurnTowardsTourist()
    {
        Transform playerTransform = TouristController.Instance().transform;

        // Turn me around just a little bit
        float angle = Vector3.Angle(transform.forward, (playerTransform.position - transform.position));
        Vector3 cross = Vector3.Cross(transform.forward, (playerTransform.position - transform.position));

        // Between 45 and 135 degrees the monster makes a quarter turn toward the tourist's side.
        // Above 135 it makes a half turn. At 45 degrees or less it stays as it is. For example, a
        // tourist 60 degrees to the right gives a positive cross.y, so the monster turns +PI/2,
        // with the angle given in radians.
        if (angle > 45.0f && angle < 135.0f)
        {
            if (cross.y > 0)
                transform.RotateAround(Vector3.up, Mathf.PI / 2.0f);
            else
                transform.RotateAround(Vector3.up, -Mathf.PI / 2.0f);
        }
        else if (angle > 135.0f)
        {
            transform.RotateAround(Vector3.up, Mathf.PI);
        }
    }

    // ==============================================================

    public void Activate()
    {
        if (!triggered)
        {
            graphics.SetActiveRecursively(true);
            graphics.animation.Play(flyDown.name);

            triggered = true;

            // Dazzle or eat player when coming too close.
            if (GameController.Instance().CurrentPlayer.numFlashBatteries > 0)
            {
                graphics.animation.PlayQueued(dazzledAndFlyAway.name);
                timeUntilDeactivate = 7f;
            }
            else
            {
                graphics.animation.PlayQueued(eatAndFlyAway.name);
            }


            timeUntilSound = 2.05f;

            MainCameraController.Instance().SetForcedPerspective(cameraPosition, cameraTarget);
        }
    }

    // ==============================================================

    public void KillSkeletons()
    {
        // Every collider within 5 units is checked, and each one carrying a Skeleton component
        // explodes.
        Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5.0f);
        foreach (Collider hitCollider in hitColliders)
        {
            Skeleton skeletonComponent = hitCollider.GetComponent<Skeleton>();
            if (skeletonComponent)
                skeletonComponent.Explode();
        }
    }

    public bool Paused
    {
        set
        {
            paused = value;
            if (this.paused)
            {
                // Zeroing all four clips freezes whichever one is playing or queued.
                graphics.animation[airIdle.name].speed = 0;
                graphics.animation[flyDown.name].speed = 0;
                graphics.animation[eatAndFlyAway.name].speed = 0;
                graphics.animation[dazzledAndFlyAway.name].speed = 0;
            }
            else
            {
                graphics.animation[airIdle.name].speed = airIdleSpeed;
                graphics.animation[flyDown.name].speed = flyDownSpeed;
                graphics.animation[eatAndFlyAway.name].speed = eatAndFlyAwaySpeed;
                graphics.animation[dazzledAndFlyAway.name].speed = dazzledAndFlyAwaySpeed;
            }
        }
    }
}
