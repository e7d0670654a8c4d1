/*
 * Drives the player's tourist character. Mouse input picks floor points to walk to or artefacts to
 * photograph, and Update steps through boolean flags and countdown timers that sequence walking,
 * idling, photo flashes, charged flashes, pit traps, snake encounters, dying and invulnerability.
 * Trigger callbacks dispatch on the tag of the collider entered, mostly by setting flags and a
 * movement target that Update acts on once the tourist stops walking. Equipment and score live in
 * GameController's CurrentPlayer record, which the code reads, changes and writes back through the
 * setter. Photos are rendered by a separate camera into a square texture handed to the game GUI,
 * and a static lazily found instance lets other scripts reach the tourist.
 */
using UnityEngine;

/// <summary>
/// Both required components are used directly: the CharacterController moves the tourist, and the
/// AudioSource plays the charging, flash, ready-click and death sounds.
/// </summary>
[RequireComponent(typeof(CharacterController))]
[RequireComponent(typeof(AudioSource))]
public class TouristController : MonoBehaviour
{
    /// <summary>
    /// Scales both the walk clip's playback speed (set to speed * 10 in Start) and the distance
    /// moved (speed * 10 * deltaTime in Update), so the default of 2 gives 20 units per second.
    /// </summary>
    public float speed = 2;

    /// <summary>
    /// Seconds of idling left before one scratch animation plays; set to a random 10 to 15 seconds
    /// whenever idle restarts or a scratch is played.
    /// </summary>
    public float scratchCountDown;
    public AnimationClip idle;
    public AnimationClip idleScratch;
    public AnimationClip walk;
    public AnimationClip fallInTrap;
    public AnimationClip riseFromTrap;
    public AnimationClip faceMonsterGetEaten;
    public AnimationClip faceMonsterFotographing;
    public AnimationClip wiggleFeetWhileEaten;
    public AnimationClip dieFall;
    public AnimationClip photoGraphAnim;
    public AudioClip dieSound;
    public AudioClip photoGraphSound;
    public AudioClip chargingSound;
    public AudioClip photoReadyClick;
    public FlashFullscreenEffect flashEffect;
    public Transform graphics;
    public GameObject grapplingHookPrefab;
    public GameObject targetCursor;
    public Camera photoCamera;

    /// <summary>
    /// World point the tourist walks toward. Setting it to the current position stops the walk,
    /// because Update only moves while the target is more than about 0.32 units away.
    /// </summary>
    private Vector3 target;
    /// <summary>
    /// When false, Update skips movement and runs the state branch even if the target is far away;
    /// photographing, charging, dying and being pulled into the jaw clear it.
    /// </summary>
    private bool updateMovement = true;
    /// <summary>
    /// Seconds between StartDying and the switch to dead with the game over screen.
    /// </summary>
    private float timeDying = 2.5f;
    /// <summary>
    /// Seconds from the start of the photo animation to the flash and the capture.
    /// </summary>
    private float timeUntilFlash = 0.266666668f;
    /// <summary>
    /// Seconds a charge must be held before Update starts a deadly photo.
    /// </summary>
    private float chargingTime = 1.5f;
    /// <summary>
    /// Seconds of invulnerability after MakeInvulnerable, during which StartDying returns at once
    /// and the renderers stay tinted white.
    /// </summary>
    private float invulnerableTime = 3f;
    /// <summary>
    /// Seconds after a flash before another photo or charge may start; a click plays when it runs
    /// out.
    /// </summary>
    private float photoCooldownTime = 2f;
    /// <summary>
    /// These hold bit masks (1 shifted by the layer index) for raycasts, not layer indices.
    /// </summary>
    private int FloorLayer;
    private int artefactLayerMask;
    private int wallAndSkeletonMask;
    private CharacterController characterController;
    private bool hasKey;
    private bool paused;
    private bool ignoreInput;
    /// <summary>
    /// The trap and snake flags form small state machines that Update advances. Pits go from
    /// trapped to untrapping. Snakes go from againstSnakeMonster to either afterAgainstMonster or
    /// afterGettingEaten, with parentingToJaw as a side timer on the eaten path.
    /// </summary>
    private bool trapped;
    private bool untrapping;
    private bool againstSnakeMonster;
    private bool afterGettingEaten;
    private bool afterAgainstMonster;
    private bool parentingToJaw;
    private bool dying;
    private bool dead;
    private bool photographing;
    private bool deadlyPhoto;
    private bool charging;
    /// <summary>
    /// Set when a finished charge has started its own deadly photo. The next StartPhotoGraphing
    /// call only clears it, so that call cannot start a second photo.
    /// </summary>
    private bool afterCharging;
    private bool invulnerable;
    private bool showedSnakePhotoEffect;
    private static TouristController instance;
    /// <summary>
    /// Restore values for the clip speeds. Start and every pause capture them, and unpausing writes
    /// them back.
    /// </summary>
    private float idleAnimationSpeed;
    private float idleScratchAnimationSpeed;
    private float walkAnimationSpeed;
    private float fallInTrapAnimationSpeed;
    private float riseFromTrapAnimationSpeed;
    private float getEatenAnimationSpeed;
    private float fotographingAnimationSpeed;
    private float wiggleFeetAnimationSpeed;
    /// <summary>
    /// Trap being resolved. It is cleared when the tourist climbs out and on the game-over path,
    /// and clearing it stops Update's trap branch from repeating.
    /// </summary>
    private Trap currentTriggeredTrap;
    private MonsterSnake currentMonsterSnake;
    private float timeUntilUntrapping;
    private float timeUntilAfterSnake;
    private float timeUntilParentToJaw;
    private float timeDyingLeft;
    private float timeUntilFlashLeft;
    private float chargingTimeLeft;
    private float invulnerableTimeLeft;
    private float photoCooldownTimeLeft;
    private bool hasMiniMap;
    private bool miniMapRevealed;
    private bool compassActive;
    private RoomController currentRoom;
    private RoomController lastRoom;
    /// <summary>
    /// Tint of the first child renderer found at Start. When invulnerability ends, this one colour
    /// is written back to every child renderer.
    /// </summary>
    private Color oldMaterialColor;
    private bool mouseDown;
    /// <summary>
    /// tempArtefact is the artefact under the mouse, shown with the highlight shader.
    /// currentArtefact is the one picked on mouse-down; it becomes the photo subject and blocks
    /// floor movement while set.
    /// </summary>
    private Artefact tempArtefact;
    private Artefact currentArtefact;
    private Shader oldArtefactShader;
    /// <summary>
    /// Remaining revives. ResetRevives seeds it from guardianAngelLevel and ReduceRevives lowers it
    /// by one.
    /// </summary>
    private int revivesLeft;

    void Start()
    {
        // Starting with the target at the current position keeps Update from walking anywhere
        // before the first click.
        target = transform.position;

        graphics.animation.clip = idle;
        graphics.animation.Play(AnimationPlayMode.Stop);
        // Schedules the first scratch 10 to 15 seconds after start.
        scratchCountDown = Random.Range(10f, 15f);

        // The floor mask limits click raycasts, the artefact mask limits hover raycasts, and walls
        // plus skeletons together decide line of sight to skeletons.
        FloorLayer = 1 << LayerMask.NameToLayer ("Floor");
        artefactLayerMask = 1 << LayerMask.NameToLayer ("Artefact");
        wallAndSkeletonMask = (1 << LayerMask.NameToLayer ("Wall")) | (1 << LayerMask.NameToLayer ("Skeleton"));

        // This must run before the clip speeds are captured below, so the saved walk speed already
        // includes the speed factor; with speed 2 the walk clip plays at 20.
        graphics.animation[walk.name].speed = speed * 10;

        // Only the first renderer's colour is kept; MakeInvulnerable overwrites every renderer's
        // colour with white.
        oldMaterialColor = graphics.GetComponentInChildren<Renderer>().material.color;

        characterController = GetComponent<CharacterController> ();

        if (!characterController)
        {
            Debug.LogError("Object " + gameObject.name + ", " + this.GetType() + ".Start: This object needs a characterController component.");
        }

        // FindObjectOfType may return this very component, so only a different instance is
        // reported.
        TouristController otherObject = FindObjectOfType(typeof(TouristController))as TouristController;

        if(otherObject && otherObject != this)
        {
            Debug.LogError(gameObject.name + ".Start: there should be only one TouristController in the scene! other: " + otherObject.gameObject.name);
        }


        #region Debug statements

        if (!graphics)
        {
            Debug.LogError(gameObject.name + ".Start: the graphics object reference is not set.");
        }

        if (!graphics.animation)
        {
            Debug.LogError(gameObject.name + ".Start: the graphics object has no animation component.");
        }

        if (!idle)
        {
            Debug.LogError(gameObject.name + ".Start: the idle AnimationClip is not set!");
        }
        
        if (!idleScratch)
        {
            Debug.LogError(gameObject.name + ".Start: the idleScratch AnimationClip is not set!");
        }

        if (!walk)
        {
            Debug.LogError(gameObject.name + ".Start: the walk AnimationClip is not set!");
        }

        if (!fallInTrap)
        {
            Debug.LogError(gameObject.name + ".Start: the fallInTrap AnimationClip is not set!");
        }

        if (!riseFromTrap)
        {
            Debug.LogError(gameObject.name + ".Start: the riseFromTrap AnimationClip is not set!");
        }

        if (!faceMonsterGetEaten)
        {
            Debug.LogError(gameObject.name + ".Start: the faceMonsterGetEaten AnimationClip is not set!");
        }

        if (!faceMonsterFotographing)
        {
            Debug.LogError(gameObject.name + ".Start: the faceMonsterFotographing AnimationClip is not set!");
        }
        
        if (!wiggleFeetWhileEaten)
        {
            Debug.LogError(gameObject.name + ".Start: the wiggleFeetWhileEaten AnimationClip is not set!");
        }

        #endregion

        #region Set movement variables

        paused = false;
        // Input starts ignored, so nothing reacts to the mouse until Reset, ResetMovementBools or
        // the IgnoreInput setter clears the flag.
        ignoreInput = true;

        // These are the restore values Paused uses. Pausing captures them again before it zeroes
        // the speeds.
        idleAnimationSpeed = graphics.animation[idle.name].speed;
        idleScratchAnimationSpeed = graphics.animation[idleScratch.name].speed;
        walkAnimationSpeed = graphics.animation[walk.name].speed;
        fallInTrapAnimationSpeed = graphics.animation[fallInTrap.name].speed;
        riseFromTrapAnimationSpeed = graphics.animation[riseFromTrap.name].speed;
        getEatenAnimationSpeed = graphics.animation[faceMonsterGetEaten.name].speed;
        fotographingAnimationSpeed = graphics.animation[faceMonsterFotographing.name].speed;
        wiggleFeetAnimationSpeed = graphics.animation[wiggleFeetWhileEaten.name].speed;

        #endregion

        // The golden compass and golden map come from the saved player record; Reset reloads both.
        compassActive = GameController.Instance().CurrentPlayer.hasGoldenCompass;

        // The click marker stays hidden until the first floor click places it.
        targetCursor.SetActiveRecursively(false);
        targetCursor.animation.Stop();

        hasMiniMap = GameController.Instance().CurrentPlayer.hasGoldenMap;
    }

    #region Position and Reset

    /// <summary>
    /// Sets the tourists position directly.
    /// </summary>
    /// <param name="newPosition"></param>
    public void SetPosition(Vector3 newPosition)
    {
        // The target is reset together with the position so Update does not walk back toward the
        // old target. The rotation returns to the world's default facing.
        transform.rotation = Quaternion.identity;
        transform.position = newPosition;
        target = newPosition;
    }

    /// <summary>
    /// Returns the tourist to a fresh, controllable state. It unpauses the tourist and the main
    /// camera, clears every trap, snake, photo, charge and death flag, restarts idle, and reloads
    /// the golden map and compass from the player record. Unlike ResetMovementBools, it also clears
    /// the trap and snake flags and the camera's forced perspective.
    /// </summary>
    public void Reset()
    {
        // Going through the Paused property rather than the field restores the saved animation
        // speeds if the tourist was paused.
        Paused = false;
        ignoreInput = false;
        trapped = false;
        untrapping = false;
        againstSnakeMonster = false;
        afterAgainstMonster = false;
        afterGettingEaten = false;
        parentingToJaw = false;
        updateMovement = true;
        MainCameraController.Instance().Paused = false;
        graphics.animation.clip = idle;
        graphics.animation.Play(AnimationPlayMode.Stop);
        scratchCountDown = Random.Range(10f, 15f);
        dying = false;
        dead = false;
        photographing = false;
        charging = false;
        showedSnakePhotoEffect = false;
        hasMiniMap = GameController.Instance().CurrentPlayer.hasGoldenMap;
        miniMapRevealed = false;
        compassActive = GameController.Instance().CurrentPlayer.hasGoldenCompass;
        // Releases any GUI control that owns the mouse, because the movement code in Update only
        // reacts to clicks while hotControl is 0.
        GUIUtility.hotControl = 0;
        
        MainCameraController.Instance().SetForcedPerspective(null, null);
    }

    /// <summary>
    /// A lighter reset. It restores input, movement and the idle clip, and clears the photo, charge
    /// and death flags, but leaves the trap, snake, pause and invulnerability states as they are.
    /// </summary>
    public void ResetMovementBools()
    {
        mouseDown = false;
        updateMovement = true;
        ignoreInput = false;
        photographing = false;
        graphics.animation.clip = idle;
        graphics.animation.Play(AnimationPlayMode.Stop);
        dying = false;
        dead = false;
        charging = false;
        GUIUtility.hotControl = 0;
    }

    #endregion

    #region Photographing

    /// <summary>
    /// Starts a photo. The tourist turns toward the selected artefact, or else toward the nearest
    /// skeleton in sight, then movement and input freeze and the photo animation plays. Update's
    /// photographing branch fires the flash after timeUntilFlash. setDeadlyFlash marks a charged
    /// photo that, if a battery is left at flash time, kills skeletons instead of stunning them.
    /// </summary>
    public void StartPhotoGraphing(bool setDeadlyFlash = false)
    {
        // Swallows exactly one call after a finished charge has already started its own photo.
        if (afterCharging)
        {
            afterCharging = false;
            return;
        }

        // Refused while a photo is running or its animation still plays, while dying or dead, and
        // during the cooldown.
        if (photographing || graphics.animation.IsPlaying(photoGraphAnim.name) || IsDead() || photoCooldownTimeLeft > 0)
        {
            return;
        }

        if (currentArtefact)
        {
            transform.LookAt(currentArtefact.transform);
        }
        else
        {
            // Finds the closest skeleton within 5 units (squared distance 25) that is in line of
            // sight. A candidate is skipped unless it is nearer than the current best. It is taken
            // only if a ray from half a unit above the tourist first hits something tagged
            // Skeleton rather than a wall. Example: a skeleton 4 units away (16) is tested, one 6
            // units away (36) is skipped.
            Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
            Skeleton closestSkeleton = null;

            foreach (Skeleton skeleton in skeletons)
            {
                float skeletonSqrDist = (skeleton.transform.position - transform.position).sqrMagnitude;
                RaycastHit hit = new RaycastHit();

                if ((closestSkeleton != null && skeletonSqrDist >= (closestSkeleton.transform.position - transform.position).sqrMagnitude) || skeletonSqrDist > 25f)
                {
                    continue;
                }
                if (Physics.Raycast(transform.position + Vector3.up*0.5f, skeleton.transform.position - transform.position, out hit, 5f, wallAndSkeletonMask) && hit.transform.tag == "Skeleton")
                {
                    closestSkeleton = skeleton;
                }
            }

            // With no artefact and no skeleton in sight, the tourist keeps its current facing.
            if (closestSkeleton)
            {
                transform.LookAt(closestSkeleton.transform);
            }
        }

        if (setDeadlyFlash)
        {
            Debug.Log("Photo is Deadly!");
        }

        // Clearing the target stops any walk in progress, so the tourist stands still after the
        // flash instead of resuming.
        target = transform.position;
        ignoreInput = true;
        updateMovement = false;
        photographing = true;
        deadlyPhoto = setDeadlyFlash;
        timeUntilFlashLeft = timeUntilFlash;
        // The flash timer starts with this animation. Update counts it down in the photographing
        // branch, which only runs because updateMovement was just cleared.
        graphics.animation.Play(photoGraphAnim.name);
    }

    /// <summary>
    /// Turns toward the nearest skeleton in sight, by the same rule as StartPhotoGraphing, plays
    /// the charging sound and locks input and movement. Update's charging branch counts
    /// chargingTime down and then starts a deadly photo if a battery remains. StopChargingFlash
    /// cancels the charge.
    /// </summary>
    public void StartChargingFlash()
    {
        // Charging is refused while dying or dead and during the photo cooldown, but it does not
        // check whether a photo is already running.
        if (IsDead() || photoCooldownTimeLeft > 0)
        {
            return;
        }

        Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
        Skeleton closestSkeleton = null;
        
        foreach (Skeleton skeleton in skeletons)
        {
            float skeletonSqrDist = (skeleton.transform.position - transform.position).sqrMagnitude;
            RaycastHit hit = new RaycastHit();
            
            if ((closestSkeleton != null && skeletonSqrDist >= (closestSkeleton.transform.position - transform.position).sqrMagnitude) || skeletonSqrDist > 25f)
            {
                continue;
            }
            if (Physics.Raycast(transform.position + Vector3.up * 0.5f, skeleton.transform.position - transform.position, out hit, 5f, wallAndSkeletonMask) && hit.transform.tag == "Skeleton")
            {
                closestSkeleton = skeleton;
            }
        }
        
        if (closestSkeleton)
        {
            transform.LookAt(closestSkeleton.transform);
        }

        audio.clip = chargingSound;
        audio.Play();

        chargingTimeLeft = chargingTime;
        charging = true;
        ignoreInput = true;
        updateMovement = false;
    }

    /// <summary>
    /// Cancels a charge. It stops the charging sound and restores input and movement, and does
    /// nothing once dying or dead.
    /// </summary>
    public void StopChargingFlash()
    {
        if (IsDead())
        {
            return;
        }

        audio.Stop();
        charging = false;
        chargingTimeLeft = 0f;
        ignoreInput = false;
        updateMovement = true;
    }

    #endregion

    /// <summary>
    /// Brings the tourist back. It runs a full Reset, grants a spell of invulnerability and, when a
    /// previous room is known, moves the tourist there. Before moving, it detaches the tourist from
    /// any snake jaw it was parented to and hides that snake's graphics.
    /// </summary>
    public void Revive()
    {
        Reset();
        MakeInvulnerable();

        // lastRoom is set on the first room entry. Before any room has been entered, the tourist
        // stays where it was.
        if (lastRoom)
        {
            transform.parent = null;

            if (currentMonsterSnake)
            {
                currentMonsterSnake.graphics.SetActiveRecursively(false);
            }

            // When the room's center is occupied and the room is neither entry nor exit, the spawn
            // point moves 2 units along z so the tourist lands beside what occupies it.
            if (lastRoom.templePartCreator.CenterPositionOccupied && !lastRoom.templePartCreator.LevelPartData.isEntry && !lastRoom.templePartCreator.LevelPartData.isExit)
            {
                SetPosition(lastRoom.templePartCreator.transform.position + new Vector3(0,0,2));
            }
            else
            {
                SetPosition(lastRoom.templePartCreator.transform.position);
            }
        }
    }

    /// <summary>
    /// Adds items to the player's inventory until their worth reaches 2050 gold, starting with compasses, then magic gems,
    /// maps, flash batteries, grappling hooks and potions
    /// </summary>
    public void SetStandardEquipment()
    {
        int currentWorth;
        PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
        // Only players holding under 2050 gold are topped up. The worth computed below adds the
        // gold to a fixed value for each upgrade level, each golden item and each consumable.
        if (currentPlayer.actualGold < 2050)
        {
            currentWorth = GameController.Instance().CurrentPlayer.actualGold;
            Debug.Log("Setting standard inventory. Current gold: " + currentWorth);
            
            // Gold upgrade and guardian angel levels outside 1 to 3 add nothing.
            switch (GameController.Instance().CurrentPlayer.goldUpgradeLevel)
            {
                case 1:
                    currentWorth += 2000;
                    break;
                case 2:
                    currentWorth += 7000;
                    break;
                case 3:
                    currentWorth += 17000;
                    break;
            }
            switch (GameController.Instance().CurrentPlayer.guardianAngelLevel)
            {
                case 1:
                    currentWorth += 15000;
                    break;
                case 2:
                    currentWorth += 45000;
                    break;
                case 3:
                    currentWorth += 105000;
                    break;
            }
            if (GameController.Instance().CurrentPlayer.hasBlueMagicGem)
            {
                currentWorth += 7500;
            }
            if (GameController.Instance().CurrentPlayer.hasGoldenCompass)
            {
                currentWorth += 2500;
            }
            if (GameController.Instance().CurrentPlayer.hasGoldenMap)
            {
                currentWorth += 5000;
            }
            
            // Per-item values: compass and magic gem 25, map 50, flash battery 200, grappling hook
            // 300, potion 1000. The top-up loops below add items at these same values.
            currentWorth += GameController.Instance().CurrentPlayer.numCompasses * 25;
            currentWorth += GameController.Instance().CurrentPlayer.numFlashBatteries * 200;
            currentWorth += GameController.Instance().CurrentPlayer.numGrapplingHooks * 300;
            currentWorth += GameController.Instance().CurrentPlayer.numMagicGems * 25;
            currentWorth += GameController.Instance().CurrentPlayer.numMaps * 50;
            currentWorth += GameController.Instance().CurrentPlayer.numPotions * 1000;

            Debug.Log("Added up worth of current inventory. Current worth: " + currentWorth);

            // Example: 1000 gold and nothing else gives 1000. Three compasses raise it to 1075,
            // five gems to 1200, three maps to 1350, two batteries to 1750 and one hook to 2050.
            // The potion loop is then skipped because 2050 is not below 2050.
            if(currentWorth < 2050)
            {
                currentPlayer = GameController.Instance().CurrentPlayer;
                
                // Each loop fills only up to its own cap (3 compasses, 5 gems, 3 maps, 2
                // batteries, 1 hook, 1 potion). Items already above a cap are kept, and the worth
                // can stay under 2050 once every cap is reached.
                while (currentWorth < 2050 && currentPlayer.numCompasses < 3)
                {
                    currentPlayer.numCompasses++;
                    currentWorth += 25;
                    Debug.Log("Adding a compass: " + currentWorth);
                }
                while (currentWorth < 2050 && currentPlayer.numMagicGems < 5)
                {
                    currentPlayer.numMagicGems++;
                    currentWorth += 25;
                    Debug.Log("Adding a magic gem: " + currentWorth);
                }
                while (currentWorth < 2050 && currentPlayer.numMaps < 3)
                {
                    currentPlayer.numMaps++;
                    currentWorth += 50;
                    Debug.Log("Adding a map part: " + currentWorth);
                }
                while (currentWorth < 2050 && currentPlayer.numFlashBatteries < 2)
                {
                    currentPlayer.numFlashBatteries++;
                    currentWorth += 200;
                    Debug.Log("Adding a flash battery: " + currentWorth);
                }
                while (currentWorth < 2050 && currentPlayer.numGrapplingHooks < 1)
                {
                    currentPlayer.numGrapplingHooks++;
                    currentWorth += 300;
                    Debug.Log("Adding a grappling hook: " + currentWorth);
                }
                while (currentWorth < 2050 && currentPlayer.numPotions < 1)
                {
                    currentPlayer.numPotions++;
                    currentWorth += 1000;
                    Debug.Log("Adding a potion: " + currentWorth);
                }
                
                Debug.Log("New inventory worth: " + currentWorth);
                
                // The changed counts are stored back through the CurrentPlayer setter.
                GameController.Instance().CurrentPlayer = currentPlayer;
            }
        }
    }

    /// <summary>
    /// Starts invulnerableTime seconds in which StartDying returns immediately. The tourist shows
    /// white until Update's invulnerability block restores oldMaterialColor.
    /// </summary>
    public void MakeInvulnerable()
    {
        invulnerable = true;
        invulnerableTimeLeft = invulnerableTime;

        // Writing through .material changes the colour on each renderer's own material.
        foreach (Renderer gameObjectRenderer in graphics.GetComponentsInChildren<Renderer>())
        {
            gameObjectRenderer.material.color = Color.white;
        }
    }

    //Stops all positional movement of the tourist.
    public void StopMovement()
    {
        // Only the walk target is reset; the current animation and state flags are left alone.
        target = transform.position;
    }

    public void ReduceRevives()
    {
        revivesLeft--;
    }

    public void ResetRevives()
    {
        // Each guardian angel level grants one revive, so level 0 leaves none.
        revivesLeft = GameController.Instance().CurrentPlayer.guardianAngelLevel;
    }

    /// <summary>
    /// Runs one frame in a fixed order. First the death countdown; then, unless paused, dying or
    /// dead, mouse hover, selection and floor clicks; then the invulnerability timer; then either
    /// movement toward the target or exactly one state branch; finally the jaw, untrap and cooldown
    /// timers. State branches run only when the tourist is not walking, so traps and snakes take
    /// effect once the tourist reaches the target they set.
    /// </summary>
    void Update()
    {
        // This runs before the pause check, so the death countdown keeps going even while paused.
        if (dying)
        {
            if (timeDyingLeft > 0)
            {
                timeDyingLeft -= Time.deltaTime;
            }
            else
            {
                dying = false;
                dead = true;

                GameGUIController.Instance().GameGUIStartFadeOut();
                GameGUIController.Instance().GameOverScreenStartFadeIn();
            }
        }

        // Dead or dying tourists skip everything below, including the invulnerability, untrap and
        // cooldown timers.
        if (paused || IsDead())
        {
            return;
        }

        if (!ignoreInput)
        {           
            #region Photographing

            RaycastHit cameraHit;
            // Hover handling. A 30-unit ray through the mouse on the artefact layer highlights an
            // artefact that has not been photographed and shows the photo cursor. When the ray
            // misses, the previous artefact's normal shader is restored.
            if (Physics.Raycast((Camera.main.ScreenPointToRay(Input.mousePosition)), out cameraHit, 30f, artefactLayerMask))
            {
                Artefact hitArt = cameraHit.transform.GetComponent<Artefact>();
                if (tempArtefact && tempArtefact != hitArt)
                {
                    tempArtefact.SetNormalShader();
                }
                if (hitArt  && !hitArt.Photographed)
                {
                    hitArt.SetMouseOverShader();
                    tempArtefact = hitArt;
                    GameGUIController.Instance().SetPhotoCursorActive(true);
                }
            }
            else
            {
                if (tempArtefact)
                {
                    tempArtefact.SetNormalShader();
                   tempArtefact = null;
                }

                GameGUIController.Instance().SetPhotoCursorActive(false);
            }

            // Mouse-up is checked before mouse-down. A click therefore selects the hovered
            // artefact on the press and photographs it on the release.
            if (Input.GetMouseButtonUp(0) && currentArtefact)
            {
                StartPhotoGraphing();
            }
            if (Input.GetMouseButtonDown(0))
            {
                // Pressing over empty space sets the selection to null, which clears it and allows
                // floor movement again.
                currentArtefact = tempArtefact;
            }

            #endregion

            #region Moving

            // A held left button with no GUI control owning the mouse steers movement. A selected
            // artefact blocks this, so clicking an artefact does not also walk the tourist.
            if (Input.GetMouseButton(0) && GUIUtility.hotControl == 0)
            {
                mouseDown = true;

                RaycastHit targetHit;
                if (!currentArtefact && Physics.Raycast((Camera.main.ScreenPointToRay(Input.mousePosition)), out targetHit, 50f, FloorLayer))
                {
                    // The mask already limits hits to the floor layer; this check also requires
                    // the Floor tag.
                    if (targetHit.collider.tag == "Floor")
                    {
                        float sqrDist = (transform.position - targetHit.point).sqrMagnitude;

                        if (sqrDist >= 0.1f)
                        {
                            transform.LookAt(target);
                        }

                        // Points within 0.1 units (squared 0.01) are ignored, so clicking at the
                        // tourist's own feet does not restart the walk.
                        if (sqrDist > 0.01f)
                        {                                
                            target = targetHit.point;
                            // Keeping the target at the tourist's height makes the distance test
                            // and LookAt in the movement step work in the horizontal plane.
                            target.y = transform.position.y;
                            graphics.animation.clip = walk;
                            graphics.animation.Play(AnimationPlayMode.Stop);
                        }
                    }

                    targetCursor.SetActiveRecursively(true);
                    targetCursor.animation.Stop();
                    // The marker sits 0.05 units above the target point.
                    targetCursor.transform.position = target + Vector3.up * 0.05f;
                }
            }
            else
            {
                // After release, the marker plays its animation. The state-branch block hides it
                // once the tourist stops walking.
                if (targetCursor.active && !targetCursor.animation.isPlaying)
                {
                    targetCursor.animation.Play();
                }

                if (Input.GetMouseButtonUp(0))
                {
                    GUIUtility.hotControl = 0;
                }
                
                mouseDown = false;
            }

            #endregion
        }

        #region Invulnerability
        
        // The countdown only runs while not paused, dying or dead, so those frames do not use up
        // invulnerability.
        if (invulnerable && invulnerableTimeLeft > 0)
        {
            invulnerableTimeLeft -= Time.deltaTime;
            if (invulnerableTimeLeft <= 0)
            {
                invulnerable = false;

                foreach(Renderer gameObjectRenderer in graphics.GetComponentsInChildren<Renderer>())
                {
                    gameObjectRenderer.material.color = oldMaterialColor;
                }
            }
        }

        #endregion

        // The tourist walks while movement is enabled and the target is more than about 0.32 units
        // away (squared 0.1); otherwise it counts as stopped and one branch below runs. Moving
        // through the CharacterController lets walls block the tourist.
        if (updateMovement && Vector3.SqrMagnitude(target - transform.position) > 0.1f)
        {
            Vector3 correctedTarget = new Vector3(target.x, transform.position.y, target.z);
            transform.LookAt(correctedTarget);
            characterController.Move(transform.forward * speed * 10 * Time.deltaTime);
        }
        else
        {
            // Plain idle: no trap, snake, photo animation or charge. A foreign clip is replaced by
            // idle and the scratch timer restarts.
            if (!trapped && !againstSnakeMonster && !graphics.animation.IsPlaying(photoGraphAnim.name) && !charging)
            {
                if (graphics.animation.clip != idle && graphics.animation.clip != idleScratch)
                {
                    graphics.animation.clip = idle;
                    graphics.animation.Play(AnimationPlayMode.Stop);
                    scratchCountDown = Random.Range(10f, 15f);
                }
            
                scratchCountDown -= Time.deltaTime;
            
                if (scratchCountDown <= 0)
                {
                    graphics.animation.clip = idleScratch;
                    graphics.animation.Play(AnimationPlayMode.Stop);
                    // The scratch plays once with idle queued after it. The clip check above
                    // accepts both clips, so the queued idle is not cut short.
                    graphics.animation.PlayQueued(idle.name);
                    scratchCountDown = Random.Range(10f, 15f);
                }
            }
            else if (trapped && currentTriggeredTrap && !untrapping)
            {
                // These stat submissions run only when GameController's build flag for them is
                // set, and the same gate guards every such call below.
                if (GameController.Instance().compiledForKongregate)
                {
                    KongregateAPI.Instance().SubmitStat(KongregateAPI.PitTrapsEncountered, 1);
                }

                PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
                if (currentPlayer.numGrapplingHooks > 0)
                {
                    // Rescue path: one hook is used and 100 points are added. The fall and rise
                    // animations play in turn, the hook prefab spawns at the trap center as a
                    // child of the trap, and a 2.15 second untrap timer starts, which the block
                    // near the end of Update finishes.
                    currentTriggeredTrap.ActivateTrap();
                    currentPlayer = GameController.Instance().CurrentPlayer;
                    currentPlayer.numGrapplingHooks--;
                    
                    if (GameController.Instance().compiledForKongregate)
                    {
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.GrapplingHooksUsed, 1);
                    }

                    currentPlayer.score += 100;
                    
                    GameController.Instance().CurrentPlayer = currentPlayer;
                    
                    graphics.animation.clip = fallInTrap;
                    graphics.animation.clip.wrapMode = WrapMode.Once;
                    graphics.animation.Play();
                    graphics.animation.PlayQueued(riseFromTrap.name);

                    GameObject grapplingHookTemp = Instantiate(grapplingHookPrefab, target, Quaternion.identity) as GameObject;
                    grapplingHookTemp.transform.parent = currentTriggeredTrap.transform;

                    currentTriggeredTrap.CloseIn(0.9f);

                    untrapping = true;
                    timeUntilUntrapping = 2.15f;
                }
                else
                {
                    // Without a hook, currentTriggeredTrap is cleared so this branch cannot run
                    // again. trapped and ignoreInput stay set, so the tourist remains stuck behind
                    // the game over screen.
                    currentTriggeredTrap.ActivateTrap();

                    graphics.animation.Play(fallInTrap.name);

                    GameGUIController.Instance().GameOverScreenStartFadeIn();

                    currentTriggeredTrap.CloseIn(0.4f);
                    currentTriggeredTrap = null;
                }
            }
            else if (againstSnakeMonster && !afterGettingEaten && !afterAgainstMonster)
            {
                GameGUIController.Instance().GameGUIStartFadeOut();

                currentMonsterSnake.Activate();

                if (GameController.Instance().compiledForKongregate)
                {
                    KongregateAPI.Instance().SubmitStat(KongregateAPI.SnakesEncountered, 1);
                }

                PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
                // A flash battery saves the tourist. It is used up, 100 points are added, and the
                // face-the-monster photo animation runs for 3.367 seconds before control returns.
                if (currentPlayer.numFlashBatteries > 0)
                {
                    currentPlayer = GameController.Instance().CurrentPlayer;
                    currentPlayer.numFlashBatteries--;
                    
                    if (GameController.Instance().compiledForKongregate)
                    {
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.FlashBatteriesUsed, 1);
                    }
                    
                    currentPlayer.score += 100;
                    
                    GameController.Instance().CurrentPlayer = currentPlayer;

                    
                    graphics.animation.Play(faceMonsterFotographing.name, PlayMode.StopAll);
                    
                    afterAgainstMonster = true;
                    timeUntilAfterSnake = 3.3666666f;
                    showedSnakePhotoEffect = false;
                }
                else
                {
                    // No battery: the get-eaten clip plays with feet wiggling queued after it. The
                    // tourist is parented to the jaw after 3.117 seconds, and game over follows at
                    // 6 seconds.
                    graphics.animation.Play(faceMonsterGetEaten.name, PlayMode.StopAll);
                    graphics.animation.PlayQueued(wiggleFeetWhileEaten.name);
                    
                    afterGettingEaten = true;
                    timeUntilAfterSnake = 6f;
                    timeUntilParentToJaw = 3.1166666f;
                    parentingToJaw = true;
                }
                
            
            }
            else if (againstSnakeMonster && afterGettingEaten)
            {
                if (timeUntilAfterSnake > 0)
                {
                    timeUntilAfterSnake -= Time.deltaTime;

                    if (timeUntilAfterSnake <= 0)
                    {
                        againstSnakeMonster = false;
                        afterGettingEaten = false;

                        // Pausing freezes the eaten animations in place before the game over
                        // screen fades in.
                        Paused = true;
                        updateMovement = true;

                        GameGUIController.Instance().GameOverScreenStartFadeIn();
                    }
                }
            }
            else if (againstSnakeMonster && afterAgainstMonster)
            {
                if (timeUntilAfterSnake > 0)
                {
                    timeUntilAfterSnake -= Time.deltaTime;

                    // The flash, sound and snake photo fire once, when 0.467 seconds remain, about
                    // 2.9 seconds into the 3.367 second sequence.
                    if (!showedSnakePhotoEffect && timeUntilAfterSnake <= 0.46666667f)
                    {
                        currentMonsterSnake.audio.Stop();
                        
                        flashEffect.Flash();
                        
                        audio.clip = photoGraphSound;
                        audio.Play();
                        
                        SetArtefactPhotoTexture(currentMonsterSnake.lowerJawBone.position, PhotoType.Monster);
                        
                        showedSnakePhotoEffect = true;
                    }
                    
                    if (timeUntilAfterSnake <= 0)
                    {
                        // When the sequence ends, the forced camera perspective is cleared and
                        // input, movement and the game GUI come back.
                        MainCameraController.Instance().SetForcedPerspective(null, null);
                        
                        againstSnakeMonster = false;
                        afterAgainstMonster = false;
                        ignoreInput = false;
                        updateMovement = true;

                        GameGUIController.Instance().GameGUIStartFadeIn();
                    }
                }
            }
            else if (photographing)
            {
                // At flash time, three steps run in order. The selected artefact is photographed
                // if nothing tagged Wall blocks the view. The flash then hits skeletons within 5
                // units in sight. Finally the cooldown starts and control returns.
                if (timeUntilFlashLeft > 0)
                {
                    timeUntilFlashLeft -= Time.deltaTime;

                    if (timeUntilFlashLeft <= 0)
                    {
                        if (currentArtefact && !currentArtefact.Photographed)
                        {
                            RaycastHit Hit;
                            // This ray has no layer mask and reaches 20 units. It must hit some
                            // collider, and the first collider hit must not be tagged Wall, for
                            // the artefact to count as photographed and score its points.
                            if (Physics.Raycast(photoCamera.transform.position, currentArtefact.photoTarget.position - photoCamera.transform.position, out Hit, 20) && Hit.transform.tag != "Wall")
                            {
                                currentArtefact.SetNormalShader();
                                SetArtefactPhotoTexture(currentArtefact.photoTarget.position, currentArtefact.photoType);
                                GameController.Instance().AddPoints(currentArtefact.pointWorth);
                                currentArtefact.Photographed = true;
                                currentArtefact = null;
                            }
                        }
                        // A charged photo uses one battery to kill every skeleton in range that it
                        // can see, for 50 points each. If no battery is left by flash time, it
                        // falls back to the ordinary stun flash.
                        if (deadlyPhoto)
                        {
                            PlayerData currentPlayer = GameController.Instance().CurrentPlayer;
                            if (currentPlayer.numFlashBatteries > 0)
                            {
                                currentPlayer = GameController.Instance().CurrentPlayer;
                                currentPlayer.numFlashBatteries--;
                                
                                if (GameController.Instance().compiledForKongregate)
                                {
                                    KongregateAPI.Instance().SubmitStat(KongregateAPI.FlashBatteriesUsed, 1);
                                }
                                                                
                                GameController.Instance().CurrentPlayer = currentPlayer;
                                
                                deadlyPhoto = false;

                                flashEffect.Flash(3);

                                Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];

                                foreach (Skeleton skeleton in skeletons)
                                {
                                    RaycastHit hit = new RaycastHit();

                                    if ((skeleton.transform.position - transform.position).sqrMagnitude <= 25f && Physics.Raycast(transform.position+Vector3.up, skeleton.transform.position - transform.position, out hit, 5f, wallAndSkeletonMask) && hit.transform.tag == "Skeleton")
                                    {
                                        GameController.Instance().AddPoints(50);
                                        skeleton.Kill();

                                        if (GameController.Instance().compiledForKongregate)
                                        {
                                            KongregateAPI.Instance().SubmitStat(KongregateAPI.SkeletonsKilled, 1);
                                        }

                                        // A skeleton's picture is taken only the first time a
                                        // flash reaches it. Later flashes still stun or kill it
                                        // without a new photo.
                                        if (!skeleton.HasBeenPhotographedOnce)
                                        {
                                            SetSkeletonPhotoTexture(skeleton.transform.position + Vector3.up * 0.7f);

                                            if (GameController.Instance().compiledForKongregate)
                                            {
                                                KongregateAPI.Instance().SubmitStat(KongregateAPI.PhotosMade, 1);
                                                KongregateAPI.Instance().SubmitStat(KongregateAPI.SkeletonsPhotographed, 1);
                                            }

                                            skeleton.HasBeenPhotographedOnce = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                flashEffect.Flash();

                                Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
                                
                                foreach (Skeleton skeleton in skeletons)
                                {
                                    RaycastHit hit = new RaycastHit();

                                    if ((skeleton.transform.position - transform.position).sqrMagnitude <= 25f && Physics.Raycast(transform.position + Vector3.up * 0.5f, skeleton.transform.position - transform.position, out hit, 5f, wallAndSkeletonMask) && hit.transform.tag == "Skeleton")
                                    {
                                        skeleton.Stun();

                                        if (!skeleton.HasBeenPhotographedOnce)
                                        {
                                            SetSkeletonPhotoTexture(skeleton.transform.position + Vector3.up * 0.7f);

                                            if (GameController.Instance().compiledForKongregate)
                                            {
                                                KongregateAPI.Instance().SubmitStat(KongregateAPI.PhotosMade, 1);
                                                KongregateAPI.Instance().SubmitStat(KongregateAPI.SkeletonsPhotographed, 1);
                                            }

                                            skeleton.HasBeenPhotographedOnce = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            flashEffect.Flash();

                            Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];

                            foreach(Skeleton skeleton in skeletons)
                            {
                                RaycastHit hit = new RaycastHit();

                                if ((skeleton.transform.position - transform.position).sqrMagnitude <= 25f && Physics.Raycast(transform.position + Vector3.up * 0.5f, skeleton.transform.position - transform.position, out hit, 5f, wallAndSkeletonMask) && hit.transform.tag == "Skeleton")
                                {
                                    skeleton.Stun();

                                    if (!skeleton.HasBeenPhotographedOnce)
                                    {
                                        SetSkeletonPhotoTexture(skeleton.transform.position + Vector3.up * 0.7f);

                                        if (GameController.Instance().compiledForKongregate)
                                        {
                                            KongregateAPI.Instance().SubmitStat(KongregateAPI.PhotosMade, 1);
                                            KongregateAPI.Instance().SubmitStat(KongregateAPI.SkeletonsPhotographed, 1);
                                        }

                                        skeleton.HasBeenPhotographedOnce = true;
                                    }
                                }
                            }
                        }

                        // Every photo, whether artefact, stun or deadly, starts the same 2 second
                        // cooldown.
                        photoCooldownTimeLeft = photoCooldownTime;

                        audio.clip = photoGraphSound;
                        audio.Play();

                        photographing = false;
                        ignoreInput = false;
                        updateMovement = true;
                    }
                }
            }
            else if (charging)
            {
                // The idle clip is forced while charging, because the idle branch, which would
                // normally restart it, is skipped whenever charging is set.
                if (!graphics.animation.IsPlaying(idle.name))
                {
                    graphics.animation.clip = idle;
                    graphics.animation.Play(AnimationPlayMode.Stop);
                    scratchCountDown = Random.Range(10f, 15f);
                }
                
                if (chargingTimeLeft > 0)
                {
                    chargingTimeLeft -= Time.deltaTime;

                    // When the charge completes with a battery left, the deadly photo starts and
                    // afterCharging swallows the next StartPhotoGraphing call. With no battery,
                    // charging just ends, and input stays locked until StopChargingFlash runs.
                    if (chargingTimeLeft <= 0)
                    {
                        charging = false;

                        if (GameController.Instance().CurrentPlayer.numFlashBatteries > 0)
                        {
                            StartPhotoGraphing(true);
                            afterCharging = true;
                        }
                    }
                }
            }

            // The click marker is hidden on any frame the tourist is not walking.
            if (targetCursor.active)
            {
                targetCursor.SetActiveRecursively(false);
            }
        }

        // Partway through being eaten, the tourist is parented to the snake's lower jaw so it
        // follows the bite. The main camera is paused at the same moment and movement is disabled.
        if (timeUntilParentToJaw > 0 && parentingToJaw)
        {
            timeUntilParentToJaw -= Time.deltaTime;
            if (timeUntilParentToJaw <= 0)
            {
                parentingToJaw = false;
                updateMovement = false;

                MainCameraController.Instance().Paused = true;

                transform.parent = currentMonsterSnake.lowerJawBone;
            }
        }

        // Finishes a grappling hook rescue. GUI, input and movement return, and all trap state is
        // cleared so a later trap can trigger again.
        if (untrapping && timeUntilUntrapping > 0)
        {
            timeUntilUntrapping -= Time.deltaTime;

            if (timeUntilUntrapping <= 0)
            {
                GameGUIController.Instance().GameGUIStartFadeIn();

                ignoreInput = false;
                updateMovement = true;
                untrapping = false;
                trapped = false;
                currentTriggeredTrap = null;
            }
        }

        if (photoCooldownTimeLeft > 0)
        {
            photoCooldownTimeLeft -= Time.deltaTime;

            if (photoCooldownTimeLeft <= 0)
            {
                // The ready click plays on the frame the cooldown crosses zero, once per photo.
                audio.PlayOneShot(photoReadyClick);
            }
        }
    }

    /// <summary>
    /// Starts the death sequence unless invulnerable. It saves the player record, fades out the GUI
    /// and mini map, locks input and movement, cancels a pending photo, and plays the fall
    /// animation and death sound. Update turns dying into dead after timeDying seconds and shows
    /// the game over screen.
    /// </summary>
    public void StartDying()
    {
        if (invulnerable)
        {
            return;
        }

        // The record is saved as dying starts, before the game over screen appears.
        PlayerPreferences.SavePlayerData(GameController.Instance().CurrentPlayer, true);

        GameGUIController.Instance().GameGUIStartFadeOut();
        GameGUIController.Instance().MiniMapStartFadeOut();

        dying = true;

        if (GameController.Instance().compiledForKongregate)
        {
            KongregateAPI.Instance().SubmitStat(KongregateAPI.TimesDied, 1);
        }

        timeDyingLeft = timeDying;
        ignoreInput = true;
        updateMovement = false;
        photographing = false;
        graphics.animation.clip = dieFall;
        graphics.animation.Play(AnimationPlayMode.Stop);
        audio.PlayOneShot(dieSound);
    }

    #region Box-Collider Collection

    /// <summary>
    /// Touching anything not tagged Floor while the mouse button is up cancels the walk and returns
    /// to idle. While the button is held, such contacts are ignored.
    /// </summary>
    public void OnControllerColliderHit(ControllerColliderHit collision)
    {       
        if (collision.transform.tag != "Floor" && !mouseDown)
        {
            target = transform.position;
            graphics.animation.clip = idle;
            graphics.animation.Play(AnimationPlayMode.Stop);
            scratchCountDown = Random.Range(10f, 15f);
        }
    }

    /// <summary>
    /// Dispatches on the tag of the collider entered. Each case fetches its component and does
    /// nothing if the component is missing. Nothing reacts while the tourist is paused.
    /// </summary>
    public void OnTriggerEnter(Collider other)
    {
        if (paused)
        {
            return;
        }

        switch (other.tag)
        {
            case "Door":
                Door door = other.GetComponent<Door>();
                if (door)
                {
                    // A held key unlocks the door first; opening is started whether or not the
                    // door was unlocked.
                    if (hasKey)
                    {
                        door.Unlock();
                    }
                    door.StartOpen();
                }
                break;
            case "CameraArea":
                CameraArea cameraArea = other.GetComponent<CameraArea>();
                if (cameraArea)
                {
                    // The camera area is added as an influence on the main camera; OnTriggerExit
                    // removes it again.
                    MainCameraController.Instance().AddCameraPositionInfluence(cameraArea);
                }
                break;
            case "Trap":
                Trap trap = other.GetComponent<Trap>();
                // A trap that is already triggered is ignored. Otherwise the trap's skeletons are
                // killed, input is locked and the target moves to the trap center at the tourist's
                // height. Update resolves the trap once the tourist arrives there.
                if (trap && !trap.Triggered)
                {
                    GameGUIController.Instance().GameGUIStartFadeOut();

                    currentTriggeredTrap = trap;
                    trap.KillSkeletons();
                    ignoreInput = true;
                    trapped = true;
                    target = new Vector3(trap.transform.position.x, transform.position.y, trap.transform.position.z);
                }
                break;
            case "Coin":
                Collectable coin = other.GetComponent<Collectable>();

                if (coin)
                {
                    TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Gold);

                    if (GameController.Instance().compiledForKongregate)
                    {
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.CoinsFound, 1);
                    }

                    // Each coin adds 1 gold before the coin collects itself.
                    GameController.Instance().AddGold(1);
                    coin.Collect();
                }
                break;
            case "Key":
                Collectable key = other.GetComponent<Collectable>();
                if (key)
                {
                    TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.Key);

                    key.Collect();
                    // The key is held only as this flag, which the next door reached reads.
                    hasKey = true;
                }
                break;
            case "CoinSpawnArea":
                MoneyArea moneyArea= other.GetComponent<MoneyArea>();
                if (moneyArea)
                {
                    moneyArea.Activate();
                }
                break;
            case "Chest":
                TreasureChest chest = other.GetComponent<TreasureChest>();
                if (chest)
                {
                    chest.Open();
                }
                break;
            case "Exit":
                // Reaching the exit pauses the game. The last level adds 10000 points and shows
                // the final score; any other level opens the after-game menu. The player record is
                // saved in both cases.
                GameController.Instance().Paused = true;

                if (LevelBuilder.Instance().IsLastLevel())
                {
                    Debug.Log("Showing final score.");

                    GameController.Instance().AddPoints(10000);

                    GameGUIController.Instance().FinalScoreStartFadeIn();

                    if (GameController.Instance().compiledForKongregate)
                    {
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.HighScore, GameController.Instance().CurrentPlayer.score);
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.FoundFinalExit, 1);
                    }
                }
                else
                {
                    GameGUIController.Instance().AfterGameMenuStartFadeIn();
                }

                PlayerPreferences.SavePlayerData(GameController.Instance().CurrentPlayer, false);

                GameGUIController.Instance().GameGUIStartFadeOut();
                break;
            case "Room":
                RoomController room = other.GetComponent<RoomController>();
                if (room)
                {
                    // lastRoom trails currentRoom by one entry. On the first room both point to
                    // it, so Revive has a room once any room has been entered.
                    if (currentRoom)
                    {
                        lastRoom = currentRoom;
                    }
                    else
                    {
                        lastRoom = room;
                    }

                    currentRoom = room;
                    room.Enter();
                }
                break;
            case "Snake":
                MonsterSnake monster = other.GetComponent<MonsterSnake>();
                // A snake that is already triggered is ignored. Otherwise input is locked and the
                // tourist walks to the snake's player animation position. Update runs the
                // encounter on arrival.
                if (monster && !monster.Triggered)
                {
                    monster.TurnTowardsTourist();
                    monster.KillSkeletons();

                    ignoreInput = true;
                    againstSnakeMonster = true;
                    currentMonsterSnake = monster;
                    
                    target = monster.playerAnimationPosition.position;

                }
                break;
            case "SkullPillar":
                SkullPillar pillar = other.GetComponent<SkullPillar>();
                if (pillar)
                {
                    // After the pillar is collected, the golden skull stat is submitted when the
                    // build flag allows.
                    pillar.Collect();

                    if (GameController.Instance().compiledForKongregate)
                    {
                        KongregateAPI.Instance().SubmitStat(KongregateAPI.FoundGoldenSkull, 1);
                    }
                }
                break;
            case "FloorVines":
                SearchableVines vines = other.GetComponent<SearchableVines>();
                if (vines)
                {
                    vines.Enter();
                }
                break;
            case "Trigger":
                AreaTrigger areaTrigger = other.GetComponent<AreaTrigger>();
                if (areaTrigger)
                {
                    areaTrigger.Trigger();
                }
                break;
            default:
                break;
        }
    }

    public void OnTriggerExit(Collider other)
    {
        // The exit handler mirrors the enter cases that need undoing: camera areas, rooms and
        // floor vines. It runs even while paused.
        switch (other.tag)
        {
            case "CameraArea":
                CameraArea cameraArea = other.GetComponent<CameraArea>();
                if (cameraArea)
                {
                    MainCameraController.Instance().RemoveCameraPosition(cameraArea);
                }
                break;
            case "Room":
                RoomController room = other.GetComponent<RoomController>();
                if (room)
                {
                    room.Leave();
                }
                break;
            case "FloorVines":
                SearchableVines vines = other.GetComponent<SearchableVines>();
                if (vines)
                {
                    vines.Exit();
                }
                break;
            default:
                break;
        }
    }

    #endregion

    #region Properties

    /// <summary>
    /// The setter lets other scripts give or take the key that doors check.
    /// </summary>
    public bool HasKey
    {
        get
        {
            return hasKey;
        }
        set
        {
            hasKey = value;
        }
    }

    public bool HasMiniMap
    {
        get
        {
            return hasMiniMap;
        }
        set
        {
            hasMiniMap = value;
        }
    }

    public bool CompassActive
    {
        get
        {
            return compassActive;
        }
        set
        {
            compassActive = value;
        }
    }

    public bool MiniMapRevealed
    {
        get
        {
            return miniMapRevealed;
        }
        set
        {
            miniMapRevealed = value;
        }
    }

    /// <summary>
    /// Pausing saves each listed clip's current speed and sets it to 0; unpausing restores the
    /// saved speeds and shows the move-around tutorial text. The paused != value guard stops a
    /// second pause from saving the zeroed speeds over the real ones.
    /// </summary>
    public bool Paused
    {
        get
        {
            return paused;
        }
        set
        {
            if (paused != value)
            {
                paused = value;

                if (paused)
                {
                    idleAnimationSpeed = graphics.animation[idle.name].speed;
                    idleScratchAnimationSpeed = graphics.animation[idleScratch.name].speed;
                    walkAnimationSpeed = graphics.animation[walk.name].speed;
                    fallInTrapAnimationSpeed = graphics.animation[fallInTrap.name].speed;
                    riseFromTrapAnimationSpeed = graphics.animation[riseFromTrap.name].speed;
                    getEatenAnimationSpeed = graphics.animation[faceMonsterGetEaten.name].speed;
                    fotographingAnimationSpeed = graphics.animation[faceMonsterFotographing.name].speed;
                    wiggleFeetAnimationSpeed = graphics.animation[wiggleFeetWhileEaten.name].speed;

                    graphics.animation[idle.name].speed = 0f;
                    graphics.animation[idleScratch.name].speed = 0f;
                    graphics.animation[walk.name].speed = 0f;
                    graphics.animation[fallInTrap.name].speed = 0f;
                    graphics.animation[riseFromTrap.name].speed = 0f;
                    graphics.animation[faceMonsterGetEaten.name].speed = 0f;
                    graphics.animation[faceMonsterFotographing.name].speed = 0f;
                    graphics.animation[wiggleFeetWhileEaten.name].speed = 0f;
                }
                else
                {
                    graphics.animation[idle.name].speed = idleAnimationSpeed;
                    graphics.animation[idleScratch.name].speed = idleScratchAnimationSpeed;
                    graphics.animation[walk.name].speed = walkAnimationSpeed;
                    graphics.animation[fallInTrap.name].speed = fallInTrapAnimationSpeed;
                    graphics.animation[riseFromTrap.name].speed = riseFromTrapAnimationSpeed;
                    graphics.animation[faceMonsterGetEaten.name].speed = getEatenAnimationSpeed;
                    graphics.animation[faceMonsterFotographing.name].speed = fotographingAnimationSpeed;
                    graphics.animation[wiggleFeetWhileEaten.name].speed = wiggleFeetAnimationSpeed;

                    TutorialController.Instance().SetCurrentTutorialText(TutorialIndex.MoveAround);
                }
            }
        }
    }

    public bool IgnoreInput
    {
        get
        {
            return ignoreInput;
        }
        set
        {
            ignoreInput = value;
        }
    }

    /// <summary>
    /// Valid only after the tourist has entered a room, since it reads currentRoom directly.
    /// </summary>
    public TemplePartCreator CurrentTemplePart
    {
        get
        {
            return currentRoom.templePartCreator;
        }
    }

    public int RevivesLeft
    {
        get
        {
            return revivesLeft;
        }
    }

    #endregion


    /// <summary>
    /// Aims the photo camera at the point and renders one frame into a temporary render texture the
    /// size of the camera. A centered square, with sides equal to the height, is copied into a new
    /// texture and handed to the GUI as a skeleton photo. For an 800 by 600 camera the square
    /// starts at x 100 and measures 600 by 600.
    /// </summary>
    private void SetSkeletonPhotoTexture(Vector3 target)
    {
        int actualWidth = (int)photoCamera.pixelWidth;
        int actualHeight = (int)photoCamera.pixelHeight;
        Texture2D tempTexture = new Texture2D(actualHeight, actualHeight, TextureFormat.RGB24, false);
        RenderTexture tempRenderTexture = RenderTexture.GetTemporary(actualWidth, actualHeight, 24);
        photoCamera.transform.LookAt(target);

        photoCamera.targetTexture = tempRenderTexture;

        // Render draws this one frame on demand into the temporary texture set as the camera's
        // target.
        photoCamera.Render();

        RenderTexture.active = tempRenderTexture;

        // ReadPixels copies from whichever render texture is active, which is why the temporary
        // texture is made active just before.
        tempTexture.ReadPixels(new Rect((actualWidth - actualHeight) / 2f, 0, actualHeight, actualHeight), 0, 0);

        tempTexture.Apply();

        // The camera target and the active render texture are cleared before the temporary texture
        // is released, so neither still refers to it.
        photoCamera.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(tempRenderTexture);

        GameGUIController.Instance().SetCurrenPhotograph(new Photograph() { photoSubtitle = Util.GetSkeletonPhotoSubtitle(), type = PhotoType.Skeleton, photoTexture = tempTexture });
    }

    /// <summary>
    /// Same capture as SetSkeletonPhotoTexture, but it also submits a photo stat and chooses the
    /// subtitle and stat by photo type. Artefact photos in Update and the snake photo both come
    /// through here.
    /// </summary>
    private void SetArtefactPhotoTexture(Vector3 target, PhotoType photoType)
    {
        if (GameController.Instance().compiledForKongregate)
        {
            KongregateAPI.Instance().SubmitStat(KongregateAPI.PhotosMade, 1);
        }

        int actualWidth = (int)photoCamera.pixelWidth;
        int actualHeight = (int)photoCamera.pixelHeight;
        Texture2D tempTexture = new Texture2D(actualHeight, actualHeight, TextureFormat.RGB24, false);
        RenderTexture tempRenderTexture = RenderTexture.GetTemporary(actualWidth, actualHeight, 24);
        photoCamera.transform.LookAt(target);

        photoCamera.targetTexture = tempRenderTexture;

        photoCamera.Render();

        RenderTexture.active = tempRenderTexture;

        tempTexture.ReadPixels(new Rect((actualWidth - actualHeight) / 2f, 0, actualHeight, actualHeight), 0, 0);

        tempTexture.Apply();

        // This subtitle is used for any photo type other than Artefact, Plant or Monster.
        string subtitle = "This looks interesting";

        switch (photoType)
        {
            case PhotoType.Artefact:
                subtitle = Util.GetArtefactPhotoSubtitle();

                if (GameController.Instance().compiledForKongregate)
                {
                    KongregateAPI.Instance().SubmitStat(KongregateAPI.ArtefactPhotographed, 1);
                }

                break;
            case PhotoType.Plant:
                subtitle = Util.GetPlantPhotoSubtitle();

                if (GameController.Instance().compiledForKongregate)
                {
                    KongregateAPI.Instance().SubmitStat(KongregateAPI.PlantsPhotographed, 1);
                }

                break;
            case PhotoType.Monster:
                subtitle = Util.GetMonsterPhotoSubtitle();

                if (GameController.Instance().compiledForKongregate)
                {
                    KongregateAPI.Instance().SubmitStat(KongregateAPI.SnakesPhotographed, 1);
                }

                break;
        }

        photoCamera.targetTexture = null;
        RenderTexture.active = null;
        RenderTexture.ReleaseTemporary(tempRenderTexture);

        GameGUIController.Instance().SetCurrenPhotograph(new Photograph() { photoSubtitle = subtitle, type = photoType, photoTexture = tempTexture });
    }

    public bool PhotoCoolingDown()
    {
        // True from a flash until the 2 second cooldown has run out.
        return photoCooldownTimeLeft > 0;
    }

    public bool IsDead()
    {
        // True from the moment StartDying runs, not only after the death countdown ends.
        return dead || dying;
    }

    public bool IsTrapped()
    {
        // True during any part of a trap or snake sequence, including the rescue and eaten phases
        // that follow.
        return trapped || againstSnakeMonster || untrapping || afterAgainstMonster || afterGettingEaten || parentingToJaw;
    }

    public bool IsPhotographing()
    {
        // Also counts the photo animation while it is still playing after the flash has already
        // returned control.
        return photographing || graphics.animation.IsPlaying(photoGraphAnim.name);
    }

    /// <summary>
    /// Returns the cached tourist. On first use it looks the tourist up in the scene, or adds a new
    /// GameObject with this component if there is none; RequireComponent then makes Unity add the
    /// CharacterController and AudioSource as well.
    /// </summary>
    public static TouristController Instance()
    {
        if(!instance)
        {
            // check if a TouristController is already available in the scene graph
            instance = FindObjectOfType(typeof(TouristController)) as TouristController;
            
            // nope, create a new one
            if(!instance)
            {
                GameObject controllerObject = new GameObject("TouristController");
                instance = controllerObject.AddComponent(typeof(TouristController)) as TouristController;
            }
        }
        
        return instance;
    }
}
