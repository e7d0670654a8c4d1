/*
 * Generates each level as a grid of rooms and then instantiates them. StartCreatingNextLevel
 * raises flags that Update handles over several frames. First the player is moved out of the way
 * and the old level is destroyed, then sounds are cleaned up and unused assets are unloaded, and
 * once that unload finishes CreateNextLevel is called. CreateNextLevel picks a texture tier,
 * builds a shuffled list of special rooms from levelData for the current level, and grows paths
 * from the entry with HandlePath and CreateRoom, recording each room in levelPartArray and
 * currentLevelParts. It then instantiates a prefab per room, feeds the mini map, places the player
 * at the entry and advances currentLevel, unless a dead end asked for a rebuild.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
    /// <summary>
    /// Used for every room whose trapType is not Pit; Start logs an error if it lacks a
    /// TemplePartCreator, because the build loop calls that component on every instance.
    /// </summary>
    public GameObject levelPartPrefab;
    public GameObject levelPartWithTrapPrefab;
    /// <summary>
    /// Indexed by currentLevel: GetSpecialPartList reads the trap and treasure counts from the
    /// entry of the level being built, and IsLastLevel compares currentLevel against its length.
    /// </summary>
    public LevelData[] levelData;
    public MiniMap miniMapReference;
    public CurrentLevelDisplay currentLevelDisplay;
    /// <summary>
    /// Each entry's material gets one of four tier textures in CreateNextLevel; the material itself
    /// is changed, so every renderer sharing it shows the new texture.
    /// </summary>
    public TextureReplacementInfo[] textureReplacements;
    /// <summary>
    /// World units per grid cell: a room at grid (25, 24) with the default 10 is placed at (250, 0,
    /// 240).
    /// </summary>
    public int partDimensions = 10;
    /// <summary>
    /// Grid size of levelPartArray; CreateRoom refuses any direction that would leave it.
    /// </summary>
    public int levelDimensionX = 50;
    public int levelDimensionY = 50;

    private int currentLevel;
    /// <summary>
    /// Grid cell of the entry room, near the middle of the default 50 by 50 grid so paths can grow
    /// in every direction.
    /// </summary>
    private int startX = 24;
    private int startY = 24;
    /// <summary>
    /// Occupancy grid indexed [x][y] and rebuilt per level; CreateRoom reads it to find free cells
    /// and writes each new room into it.
    /// </summary>
    private LevelPart[][] levelPartArray;
    /// <summary>
    /// Paths still being grown; CreateNextLevel keeps stepping them until the list is empty.
    /// </summary>
    private List<LevelPartPath> currentBuildPaths;
    /// <summary>
    /// Every room created for the level, in creation order, which is also the order rooms are
    /// instantiated and counted.
    /// </summary>
    private List<LevelPart> currentLevelParts;
    /// <summary>
    /// Special rooms to place, starting with Start and ending with Exit; specialPartIndex points at
    /// the next entry no path has claimed yet.
    /// </summary>
    private List<LevelPartType> specialPartList;
    private int specialPartIndex;
    private static LevelBuilder instance;
    /// <summary>
    /// Position in currentLevelParts of the first room created on an occupied cell; -1 means none,
    /// and the build loop stops right after instantiating that room.
    /// </summary>
    private int firstErrorIndex = -1;

    /// <summary>
    /// Step flags for the multi-frame rebuild driven by Update; each frame acts on only one of
    /// them, in the order they are declared.
    /// </summary>
    private bool deletingOldStuff;
    private bool startCleaningUpAssets;
    private bool cleaningUpAssets;
    private bool creatingNewLevel;

    private int currentSkeletons;
    private int currentArrowTraps;
    private int textureTier;
    private int minimumArtefacts;
    private int currentLevelPart;
    /// <summary>
    /// Handle of the Resources.UnloadUnusedAssets call, polled in Update until isDone.
    /// </summary>
    private AsyncOperation ressourceCleanupOperation;

    #region Monobehaviour Methods

    private void Start()
    {
        if (!levelPartPrefab.GetComponent<TemplePartCreator>())
        {
            Debug.LogError(GetType() + ".Start: levelPartPrefab doesn't have a TemplePartCreator component");
        }
        if (!levelPartWithTrapPrefab.GetComponent<TemplePartCreator>())
        {
            Debug.LogError(GetType() + ".Start: levelPartWithTrapPrefab doesn't have a TemplePartCreator component");
        }
        // Resumes from the level index saved in the current player's data.
        currentLevel = GameController.Instance().CurrentPlayer.currentLevel;
    }

    private void Update()
    {
        //Creating a new level consists of large number of coroutines, which are all critical for the Level Creation Process
        // so the Level Creation Process is split into sections:
        if (creatingNewLevel)
        {
            // First step. Destroy only takes effect at the end of the frame, so the asset unload
            // is left to a later frame, when these objects are really gone.
            if(deletingOldStuff)
            {
                Debug.Log("LevelBuilder.Update: deleting old stuff");
                deletingOldStuff = false;
                // Players Coordinates: getting the parent away from it, temporarely setting position in upper space
                TouristController.Instance().transform.parent = null;
                // The player was unparented just above so DestroyChildren does not take it along;
                // it is parked at y = 100 until the entry room sets its position.
                Vector3 newPosition = TouristController.Instance().transform.position;
                newPosition.y = 100;
                TouristController.Instance().SetPosition(newPosition);
                //Destroying Children of Leveldestroyed
                DestroyChildren(transform);
                // Skeletons and coin-tagged collectables are searched scene-wide, so any not under
                // this transform are removed too; other collectables are left in place.
                Skeleton[] skeletons = (Skeleton[])FindObjectsOfType(typeof(Skeleton));
                foreach (Skeleton skeleton in skeletons)
                {
                    //these should already be destroyed with the level it's self
                    Destroy(skeleton.gameObject);
                }
                Collectable[] collectables = (Collectable[])FindObjectsOfType(typeof(Collectable));
                foreach (Collectable coll in collectables)
                {
                    if (coll.tag == "Coin")
                    {
                        //the coins too
                        Destroy(coll.gameObject);
                    }
                }
                // The next step runs on the following frame.
                startCleaningUpAssets = true;
            }
            else if (startCleaningUpAssets)
            {
                Debug.Log("LevelBuilder.Update: start cleaning up assets");
                // SoundSources need to be cleaned up seperately first (Workaround)
                SoundController.Instance().CleanUpSources();
                // lets unload all the ressources not in use, this has to be done after destroying the rest of the level
                ressourceCleanupOperation = Resources.UnloadUnusedAssets();
                startCleaningUpAssets = false;
                // From here on, each frame only checks whether the asynchronous unload has
                // finished, while frames keep running.
                cleaningUpAssets = true;
            }
            else if(cleaningUpAssets)
            {
                Debug.Log("LevelBuilder.Update: cleaning up assets.");
                if (ressourceCleanupOperation.isDone)
                {
                    Debug.Log("LevelBuilder.Update: cleaning up is done.");
                    cleaningUpAssets = false;
                }
            }
            else
            {
                // Final step. creatingNewLevel is cleared before building; if CreateRoom hits a
                // dead end it sets the flag again, which restarts this sequence and also keeps
                // CreateNextLevel from advancing currentLevel.
                Debug.Log("LevelBuilder.Update: deleted all old stuff, starting to create new level");
                creatingNewLevel = false;
                CreateNextLevel();
            }
        }
    }
    #endregion


    #region public methods
    /// <summary>
    /// Returns to level index 0; it takes effect on the next StartCreatingNextLevel.
    /// </summary>
    public void Reset()
    {
        currentLevel = 0;
    }
    
    //because of all the things criticla for level- creation, running this as a Coroutine doesn't work
    // so it's run in Update as Level-Creation-Steps
    public void StartCreatingNextLevel()
    {
        // Both flags are needed, because Update only looks at deletingOldStuff while
        // creatingNewLevel is set.
        creatingNewLevel = true;
        deletingOldStuff = true;
    }
    #endregion

    #region public properties
    /// <summary>
    /// currentLevel is advanced after each build, so this becomes true once the final entry of
    /// levelData has been built; with 30 entries that is after building index 29.
    /// </summary>
    public bool IsLastLevel()
    {
        return currentLevel >= levelData.Length;
    }
    public int CurrentLevel
    {
        get
        {
            return currentLevel;
        }
    }
    public int CurrentArrowTraps
    {
        get
        {
            return currentArrowTraps;
        }
        set
        {
            currentArrowTraps = value;
        }
    }
    public int CurrentSkeletons
    {
        get
        {
            return currentSkeletons;
        }
        set
        {
            currentSkeletons = value;
        }
    }
    /// <summary>
    /// Reset to 0 at each build and otherwise only changed by callers through this property.
    /// </summary>
    public int CurrentArtefacts
    {
        get;
        set;
    }

    /// <summary>
    /// Set at build time to a tenth of the room count, rounded down: 57 rooms give 5.
    /// </summary>
    public int MinimumArtefacts
    {
        get
        {
            return minimumArtefacts;
        }
    }
    public int TextureTier
    {
        get
        {
            return textureTier;
        }
    }
    /// <summary>
    /// Counts the rooms instantiated so far in the current build; together with
    /// CurrentLevelPartCount it shows build progress.
    /// </summary>
    public int CurrentLevelPart
    {
        get
        {
            return currentLevelPart;
        }
    }
    /// <summary>
    /// Requires a level to have been built, since currentLevelParts is null before the first
    /// CreateNextLevel.
    /// </summary>
    public int CurrentLevelPartCount
    {
        get
        {
            return currentLevelParts.Count;
        }
    }
    #endregion

    #region private methods

    /// <summary>
    /// Builds the level at currentLevel within one frame, layout first and instantiation second. It
    /// does nothing once every levelData entry has been used.
    /// </summary>
    private void CreateNextLevel()
    {
        //Well... we win
        if(currentLevel >= levelData.Length)
        {
            return;
        }

        //initializing the leveldata
        levelPartArray = new LevelPart[levelDimensionX][];
        // A fresh empty grid for each level, so no room from the previous layout blocks a cell.
        for (int a = 0; a < levelPartArray.Length; a++)
            levelPartArray[a] = new LevelPart[levelDimensionY];


        //initializing the 4 texture tiers by assigning new textures:
        foreach (TextureReplacementInfo info in textureReplacements)
        {
            // Levels 0–9 and 40–49 alternate tiers 1 and 2 by parity, 10–19 and 30–39 alternate
            // tiers 2 and 3, 20–29 use tier 4, and any other level falls back to tier 1. For
            // example, level 13 is odd in the second band and gets tier 3.
            if ((currentLevel >= 0 && currentLevel < 10) || (currentLevel >= 40 && currentLevel < 50))
            {
                if (currentLevel % 2 == 0)
                {
                    textureTier = 1;
                    info.material.mainTexture = info.Tier1Texture;

                }
                else
                {
                    textureTier = 2;
                    info.material.mainTexture = info.Tier2Texture;
                }
            }
            else if ((currentLevel >= 10 && currentLevel < 20) || (currentLevel >= 30 && currentLevel < 40))
            {
                if (currentLevel % 2 == 0)
                {
                    textureTier = 2;
                    info.material.mainTexture = info.Tier2Texture;

                }
                else
                {
                    textureTier = 3;
                    info.material.mainTexture = info.Tier3Texture;
                }
            }
            else if (currentLevel >= 20 && currentLevel < 30)
            {
                textureTier = 4;
                info.material.mainTexture = info.Tier4Texture;
            }
            else
            {
                Debug.LogWarning("LevelBuilder.CreateNextLevel: texture setting failsafe!");
                textureTier = 1;
                info.material.mainTexture = info.Tier1Texture;
            }
        }

        //finally, create the level!
        //first create the path that works on it's own

        //this list will be used to create the path the level can be walked on first
        //then it will be filled with things like chests and traps, etc
        specialPartList = GetSpecialPartList();
        // GetSpecialPartList must run before CreateStartPath, which reads specialPartList[1], the
        // first special after Start.
        currentBuildPaths = new List<LevelPartPath>();
        currentLevelParts = new List<LevelPart>();
        CreateStartPath();
        // Safety cap: after 500 rounds, growth stops even if paths remain.
        int testLoop = 0;
        while (currentBuildPaths.Count > 0)
        {
            testLoop++;
            if (testLoop > 500)
            {
                Debug.LogError("Inner While failed, took too long!");
                break;
            }

            // Changes to currentBuildPaths are collected and applied after the for loop, so
            // indexes stay valid while paths are stepped; new paths take their first step in the
            // next round.
            List<LevelPartPath> removePaths = new List<LevelPartPath>();
            List<LevelPartPath> addPaths = new List<LevelPartPath>();
            //go along the possible Paths, building them
            for (int i = 0; i < currentBuildPaths.Count; i++)
            {
                // Each path advances one room per round. Assigning the result back keeps the
                // updated currentStep and room counter in the list entry; the out parameters
                // return the same two lists that were passed in.
                currentBuildPaths[i] = HandlePath(currentBuildPaths[i], removePaths, addPaths, out removePaths, out addPaths);
            }

            //after working through the paths, remove paths, or add them
            foreach (LevelPartPath removePath in removePaths)
            {
                currentBuildPaths.Remove(removePath);
            }
            foreach (LevelPartPath addPath in addPaths)
            {
                currentBuildPaths.Add(addPath);
            }
        }

        // Counts instantiated rooms so the loop can compare against firstErrorIndex.
        int currentLevelPartIndex = 0;
        // Gameplay is paused while rooms are instantiated and the player is repositioned.
        GameController.Instance().Paused = true;

        //building the parts of the level that are in the list:
        miniMapReference.ResetMapData();
        // Per-level counters are cleared before any room is built, so counts from the previous
        // level don't carry over.
        currentSkeletons = 0;
        currentArrowTraps = 0;
        CurrentArtefacts = 0;
        minimumArtefacts = currentLevelParts.Count / 10;
        currentLevelPart = 0;
        foreach (LevelPart levelPart in currentLevelParts)
        {
            // Only Pit rooms use levelPartWithTrapPrefab; Monster traps and plain rooms use the
            // normal prefab.
            GameObject prefabToInstantiate = levelPartPrefab;
            if (levelPart.trapType != TrapType.Pit)
            {
                prefabToInstantiate = levelPartPrefab;
            }
            else
            {
                prefabToInstantiate = levelPartWithTrapPrefab;
            }
            GameObject newLevelPart = (GameObject)Instantiate(prefabToInstantiate);
            // Grid coordinates times partDimensions give the world position, with grid y mapped to
            // world z.
            newLevelPart.transform.position = new Vector3(levelPart.x * partDimensions, 0, levelPart.y * partDimensions);
            // Parenting under this object lets DestroyChildren remove the whole level on the next
            // rebuild.
            newLevelPart.transform.parent = transform;
            TemplePartCreator partCreator = newLevelPart.GetComponent<TemplePartCreator>();


            // Neighbour slots 1–4 match the CardinalDirection values used in CreateRoom, so each
            // linked neighbour opens a door on that side.
            for (int i = 1; i <= 4; i++)
            {
                if (levelPart.neighbourLevelParts[i] != null)
                {
                    partCreator.SetDoor((CardinalDirection)i, true);
                }
            }

            // A chest occupies a wall that CreateRoom never uses for a door.
            if(levelPart.chestPosition != CardinalDirection.None)
            {
                partCreator.SetChest(levelPart.chestPosition, true);
            }

            // LevelPartData, doors and chest are all assigned before Build is called.
            partCreator.LevelPartData = levelPart;

            partCreator.Build();

            // Each part goes to the mini map right after Build; CalculateCoordinates runs only
            // after the loop, once all parts are added.
            miniMapReference.AddMapData(partCreator);

            //set player to Entry
            if (levelPart.isEntry)
            {
                MainCameraController.Instance().Reset();
                TouristController.Instance().Reset();
                // Standard equipment is given only on level 0, while revives and the key flag are
                // reset on every level.
                if(currentLevel == 0)
                {
                    TouristController.Instance().SetStandardEquipment();
                }
                TouristController.Instance().ResetRevives();
                TouristController.Instance().SetPosition((newLevelPart.transform.position));
                TouristController.Instance().HasKey = false;
                MainCameraController.Instance().ResetPosition();
            }

            // Stops after instantiating the first room that was created on an occupied cell,
            // leaving the later rooms unbuilt.
            if (currentLevelPartIndex == firstErrorIndex)
            {
                Debug.LogError("Came to Error Position! Stopped building Level.");
                break;
            }
            currentLevelPartIndex++;

            currentLevelPart++;
        }

        //fill the datastructure for the mini map
        miniMapReference.CalculateCoordinates();
        GameController.Instance().Paused = false;

        // The player record is read, updated and assigned back, so the saved level equals the
        // index just built, before the increment below.
        PlayerData currentPlayerData = GameController.Instance().CurrentPlayer;
        currentPlayerData.currentLevel = currentLevel;
        GameController.Instance().CurrentPlayer = currentPlayerData;
        currentLevelDisplay.Restart();


        CompassController.Instance().Reset();

        GameController.Instance().ResetCurrentLevelPoints();


        //finally raise the current level number for next time
        if (!creatingNewLevel) currentLevel++;
    }

    /// <summary>
    /// Sets the index of the next level to build and starts the multi-frame rebuild, so the level
    /// produced is newCurrentLevel itself.
    /// </summary>
    public void JumpToLevel(int newCurrentLevel)
    {
        currentLevel = newCurrentLevel;
        StartCreatingNextLevel();
    }

    /// <summary>
    /// Seeds generation. The entry room sits at (startX, startY) with no previousPathPart, and the
    /// first path heads through 3 empty rooms to specialPartList[1].
    /// </summary>
    private void CreateStartPath()
    {
        LevelPart startPart = new LevelPart(startX, startY);
        startPart.isEntry = true;
        specialPartIndex = 1; //we already did start
        currentBuildPaths.Add(new LevelPartPath { currentStep = startPart, numberOfRoomsTillEnd = 3, pathToType = specialPartList[specialPartIndex] });
        currentLevelParts.Add(startPart);
        levelPartArray[startX][startY] = startPart;
        // Now 2, so the next path spawned takes the entry after the first special.
        specialPartIndex++;
    }

    /// <summary>
    /// Building a path step for step.
    /// Returns the handled path.
    /// </summary>
    public LevelPartPath HandlePath(LevelPartPath path, List<LevelPartPath> removePaths, List<LevelPartPath> addPaths, out List<LevelPartPath> removePathsOut, out List<LevelPartPath> addPathsOut)
    {
        //build one step:
        //if in empty path: mostly create empty, sometimes a new type of part, enabling a new path
        if(path.numberOfRoomsTillEnd > 0)
        {
            // While the counter is positive, each call adds one Empty room and moves currentStep
            // onto it; when CreateRoom has to backtrack, that room may attach to an earlier room
            // instead.
            path.currentStep = CreateRoom(path.currentStep, LevelPartType.Empty);
            path.numberOfRoomsTillEnd--;
            // Side branch: with a 10% chance per step, outside level 0 and while specials remain,
            // an extra Empty room is built off the new room and a 2-room path to the next special
            // starts there; the main path keeps its own target.
            if(specialPartIndex < specialPartList.Count && UnityEngine.Random.Range(0f, 1f) < 0.1f  && currentLevel > 0) //if Level == 0 make it easier
            {
                LevelPart byWayPart = CreateRoom(path.currentStep, LevelPartType.Empty);

                addPaths.Add(new LevelPartPath { currentStep = byWayPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                specialPartIndex++;

            }
        }
        else //this path has it's empty spaces done
        {
            LevelPart nextPart;
            switch(path.pathToType)
            {
                // These targets get their own room type. If specials remain, a fresh 2-room path
                // from that room takes the next one, and this path ends.
                case LevelPartType.Empty:
                case LevelPartType.Start:
                case LevelPartType.Exit:
                case LevelPartType.Chest:
                case LevelPartType.ObstacleRandomTrap:
                case LevelPartType.SkullPillar:
                    {
                        //the type of room to create
                        nextPart = CreateRoom(path.currentStep, path.pathToType);

                        //create empty space after and a new spaecial path if this wasn't the last specialPart, then it's done
                        if (specialPartIndex < specialPartList.Count)
                        {
                            addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                        }
                        // Incremented even when nothing is left, so the index can pass the end of
                        // the list; every read checks it against Count first.
                        specialPartIndex++;
                        removePaths.Add(path);
                        break;
                    }
                // Same steps as the group above; CreateRoom sets hasKey on the Key room.
                case LevelPartType.Key:
                    {
                        //the type of room to create
                        nextPart = CreateRoom(path.currentStep, path.pathToType);

                        //create empty space after and a new spaecial path if this wasn't the last specialPart, then it's done
                        if (specialPartIndex < specialPartList.Count)
                        {
                            addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                        }
                        specialPartIndex++;
                        removePaths.Add(path);
                        break;
                    }
                // The target becomes a plain Empty junction. The next special may start from it,
                // and a separate 2-room path ends in a Pit or Monster trap through RandomTrapEnd.
                case LevelPartType.BywayTrap: //create $, create empty after, then create new path of specialpart
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.Empty);
                        if (specialPartIndex < specialPartList.Count)
                        {
                            addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                            specialPartIndex++;
                        }

                        //create 50-50-Chance-traps and stop path
                        addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = LevelPartType.RandomTrapEnd });
                        removePaths.Add(path);
                        break;
                    }
                // Like BywayTrap, but the RandomTrapEnd path is added without setting
                // numberOfRoomsTillEnd, so its count is whatever LevelPartPath starts with.
                case LevelPartType.OneThirdTrap:
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.Empty);
                        if (specialPartIndex < specialPartList.Count)
                        {
                            addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                            specialPartIndex++;
                        }

                        //create 50-50-Chance-traps and stop path
                        addPaths.Add(new LevelPartPath { currentStep = nextPart, pathToType = LevelPartType.RandomTrapEnd });
                        removePaths.Add(path);
                        break;
                    }
                // Branches into two trap ends from the same junction, one Pit and one Monster;
                // when no special remains, a single Empty room is attached to the junction instead
                // of a follow-up path.
                case LevelPartType.TwoThirdTrap:
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.Empty);
                        if (specialPartIndex < specialPartList.Count)
                        {
                            addPaths.Add(new LevelPartPath { currentStep = nextPart, numberOfRoomsTillEnd = 2, pathToType = specialPartList[specialPartIndex] });
                            specialPartIndex++;
                        }
                        else
                        {
                            LevelPart empty = CreateRoom(nextPart, LevelPartType.Empty);
                        }


                        //create 50-50-Chance-traps and stop path
                        addPaths.Add(new LevelPartPath { currentStep = nextPart, pathToType = LevelPartType.PitTrapEnd });
                        addPaths.Add(new LevelPartPath { currentStep = nextPart, pathToType = LevelPartType.SnakeTrapEnd });
                        removePaths.Add(path);
                        break;
                    }
                // End paths build the trap room plus one Empty room after it, then finish; for
                // ObstacleRandomTrap, CreateRoom chooses Pit or Monster.
                case LevelPartType.RandomTrapEnd:
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.ObstacleRandomTrap);
                        LevelPart empty = CreateRoom(nextPart, LevelPartType.Empty); //end with an empty space
                        removePaths.Add(path);
                        break;
                    }
                case LevelPartType.PitTrapEnd:
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.ObstaclePitTrap);
                        LevelPart empty = CreateRoom(nextPart, LevelPartType.Empty); //end with an empty space
                        removePaths.Add(path);
                        break;
                    }
                case LevelPartType.SnakeTrapEnd:
                    {
                        nextPart = CreateRoom(path.currentStep, LevelPartType.ObstacleSnakeTrap);
                        LevelPart empty = CreateRoom(nextPart, LevelPartType.Empty); //end with an empty space
                        removePaths.Add(path);
                        break;
                    }
            }
        }

        // The out lists are the same instances passed in, so the caller's lists keep collecting
        // across all paths of a round.
        removePathsOut = removePaths;
        addPathsOut = addPaths;
        return path;
    }


    /// <summary>
    /// Attaches a new room of the given type next to previous and returns it. If previous has no
    /// free side, it walks back along previousPathPart to the first room that has one; reaching the
    /// entry's null parent logs an error, restarts the level build and returns null.
    /// </summary>
    public LevelPart CreateRoom(LevelPart previous, LevelPartType type)
    {
        //determine where to build the new room, where the previous doesn't already have a room
        List<CardinalDirection> freeSpaces = new List<CardinalDirection>();
        int offsetX = 0, offsetY = 0;
        CardinalDirection roomAddDirection = CardinalDirection.None;
        while (roomAddDirection == CardinalDirection.None && previous != null)
        {
            for (int i = 1; i <= 4; i++)
            {
                offsetX = 0;
                offsetY = 0;
                // Offsets: North is y - 1, South is y + 1, East is x - 1 and West is x + 1.
                switch ((CardinalDirection)i)
                {
                    case CardinalDirection.North:
                        offsetY = -1;
                        break;
                    case CardinalDirection.South:
                        offsetY = 1;
                        break;
                    case CardinalDirection.East:
                        offsetX = -1;
                        break;
                    case CardinalDirection.West:
                        offsetX = 1;
                        break;
                }


                // A side counts as free when it has no linked neighbour, is not the chest wall,
                // stays inside the grid and its grid cell is empty.
                if (previous.neighbourLevelParts[i] == null && previous.chestPosition != (CardinalDirection)i)
                {
                    //if not at the border of the level-array
                    if ((((CardinalDirection)i == CardinalDirection.West && previous.x < levelDimensionX - 1) || ((CardinalDirection)i == CardinalDirection.East && previous.x > 0) || ((CardinalDirection)i == CardinalDirection.North && previous.y + offsetY > 0) || ((CardinalDirection)i == CardinalDirection.South && previous.y + offsetY < levelDimensionY - 1)))
                    {
                        // The bounds test for North and South uses the target y, so those sides
                        // need y - 1 > 0 or y + 1 < levelDimensionY - 1; East and West only keep x
                        // within 0 to levelDimensionX - 1.
                        if (levelPartArray[previous.x + offsetX][previous.y + offsetY] == null)
                        {
                            freeSpaces.Add((CardinalDirection)i);
                        }
                    }
                }
            }

            if (freeSpaces.Count > 0)
            {
                // One free side is picked uniformly at random.
                roomAddDirection = freeSpaces[UnityEngine.Random.Range(0, freeSpaces.Count)];
            }
            else
            {
                //no free space found, search backwards until we find free space:
                previous = previous.previousPathPart;
                // The loop repeats the side search on the earlier room; only the entry, which has
                // no previousPathPart, ends the walk.
                if (previous != null)
                    continue;


                //set breakpoint here to catch a dead end level-generation
                Debug.LogError("Sackgasse! Came to entry level part, this should not happen!!");
                // Asks Update to tear down and rebuild; because creatingNewLevel is now set,
                // CreateNextLevel will not advance currentLevel.
                StartCreatingNextLevel();
                return null;
            }
        }
        // Covers a null previous passed in, as happens after a dead end.
        if (previous == null)
            return null;
        


        // Recomputes the offsets for the chosen direction, because the loop variables still hold
        // those of the last side tested.
        offsetX = 0;
        offsetY = 0;
        switch (roomAddDirection)
        {
            case CardinalDirection.North:
                offsetY = -1;
                break;
            case CardinalDirection.South:
                offsetY = 1;
                break;
            case CardinalDirection.East:
                offsetX = -1;
                break;
            case CardinalDirection.West:
                offsetX = 1;
                break;
        }

        // Worked case: previous at (24, 24) with West chosen gives a room at (25, 24), linked as
        // previous's West neighbour and, through OppositeDirection, with previous as its East
        // neighbour.
        LevelPart newPart = new LevelPart(previous.x + offsetX, previous.y + offsetY);
        newPart.previousPathPart = previous;
        previous.neighbourLevelParts[(int)roomAddDirection] = newPart;
        newPart.neighbourLevelParts[(int)OppositeDirection(roomAddDirection)] = previous;
        // Type-specific flags; any type not listed leaves the room plain.
        switch (type)
        {
            case LevelPartType.Chest:
                // Chosen after the back link exists, so the chest never sits on the side that
                // leads to previous.
                newPart.chestPosition = RandomChestPosition(newPart);
                break;
            case LevelPartType.Key:
                newPart.hasKey = true;
                break;
            case LevelPartType.ObstacleRandomTrap:
                // Unity's int Range excludes the upper bound, giving Pit or Monster with equal
                // odds.
                switch (UnityEngine.Random.Range(0, 2))
                {
                    case 0:
                        newPart.trapType = TrapType.Pit;
                        break;
                    case 1:
                        newPart.trapType = TrapType.Monster;
                        break;
                }
                break;
            case LevelPartType.ObstaclePitTrap:
                newPart.trapType = TrapType.Pit;
                break;
            case LevelPartType.ObstacleSnakeTrap:
                newPart.trapType = TrapType.Monster;
                break;
            case LevelPartType.Exit:
                newPart.isExit = true;
                break;
            case LevelPartType.SkullPillar:
                Debug.Log("Create Room: adding skull pillar to a room.");
                newPart.hasSkullPillar = true;
                break;
        }
        currentLevelParts.Add(newPart);
        // The room is added to currentLevelParts before this check, so firstErrorIndex is the
        // colliding room's position there; the grid keeps the earlier room.
        if (levelPartArray[newPart.x][newPart.y] != null)
        {
            if (firstErrorIndex < 0)
                firstErrorIndex = currentLevelParts.Count - 1;
            Debug.LogError("Already Room at this position! Room at position: " + levelPartArray[newPart.x][newPart.y].ToString());
        }
        else
        {
            levelPartArray[newPart.x][newPart.y] = newPart;
        }

        return newPart;
    }

    /// <summary>
    /// Picks a random side with no neighbour and no chest, or returns None when all four are taken.
    /// When called from CreateRoom, only the back link is set, so three sides are candidates.
    /// </summary>
    public CardinalDirection RandomChestPosition(LevelPart room)
    {
        List<CardinalDirection> freeDirections = new List<CardinalDirection>();
        for (int i = 1; i <= 4; i++)
        {
            if(room.neighbourLevelParts[i] == null && room.chestPosition != (CardinalDirection)i)
            {
                freeDirections.Add((CardinalDirection)i);
            }
        }
        if(freeDirections.Count > 0)
        {
            return freeDirections[UnityEngine.Random.Range(0, freeDirections.Count)];
        }
        else
        {
            return CardinalDirection.None;
        }
    }

    /// <summary>
    /// Builds the ordered special-room list for currentLevel: counts come from levelData and are
    /// shuffled, Key (or SkullPillar on level 24) is inserted near the middle, Start goes first and
    /// Exit last.
    /// </summary>
    private List<LevelPartType> GetSpecialPartList()
    {
        List<LevelPartType> newPartList = new List<LevelPartType>();
        for (int i = 0; i < levelData[currentLevel].numberOfBywayTraps; i++)
        {
            newPartList.Add(LevelPartType.BywayTrap);
        }

        for (int i = 0; i < levelData[currentLevel].numberOfObstacleTraps; i++)
        {
            newPartList.Add(LevelPartType.ObstacleRandomTrap);
        }

        for (int i = 0; i < levelData[currentLevel].numberOfOneThirdChanceTraps; i++)
        {
            newPartList.Add(LevelPartType.OneThirdTrap);
        }

        for (int i = 0; i < levelData[currentLevel].numberOfTwoThirdChanceTraps; i++)
        {
            newPartList.Add(LevelPartType.TwoThirdTrap);
        }

        for (int i = 0; i < levelData[currentLevel].numberOfTreasures; i++)
        {
            newPartList.Add(LevelPartType.Chest);
        }
        
        //make the list random in order
        List<LevelPartType> shuffledPartList = new List<LevelPartType>();
        // Draws entries at random without replacement, so every order is equally likely.
        while (newPartList.Count > 0)
        {
            int randomIndex = UnityEngine.Random.Range(0, newPartList.Count);
            shuffledPartList.Add(newPartList[randomIndex]);
            newPartList.RemoveAt(randomIndex);
        }
        newPartList = shuffledPartList;



        // The int Range excludes its upper bound: with 10 shuffled entries it yields 4 or 5,
        // placing the inserted room between 40% and 60% of the way through.
        int middlePosition = UnityEngine.Random.Range(newPartList.Count * 2 / 5, newPartList.Count * 3 / 5);
        if(currentLevel == 24)
        {
            //little hack: make the level immediately before the skull-stoneblock levle a level where it's placed as an artefact
            newPartList.Insert(middlePosition, LevelPartType.SkullPillar);
        }
        else
        {
            newPartList.Insert(middlePosition, LevelPartType.Key);
        }

        // CreateStartPath skips Start at index 0 because it places the entry itself; Exit is the
        // last special a path can claim.
        newPartList.Insert(0, LevelPartType.Start);
        newPartList.Add(LevelPartType.Exit);
        return newPartList;
    }

    /// <summary>
    /// CreateRoom uses this to link the new room back to previous; None maps to None.
    /// </summary>
    private CardinalDirection OppositeDirection(CardinalDirection dir)
    {
        switch (dir)
        {
            case CardinalDirection.North:
                return CardinalDirection.South;
            case CardinalDirection.South:
                return CardinalDirection.North;
            case CardinalDirection.West:
                return CardinalDirection.East;
            case CardinalDirection.East:
                return CardinalDirection.West;
            default:
                return CardinalDirection.None;
        }
    }

    /// <summary>
    /// Depth-first, so descendants are destroyed before their parents, and the root (this object's
    /// transform) is kept. Destroy is deferred to the end of the frame, so iterating the children
    /// while destroying them still visits each one.
    /// </summary>
    private void DestroyChildren(Transform child)
    {
        if (child.childCount > 0)
        {
            foreach (Transform c in child)
            {
                DestroyChildren(c);
            }
        }
        if (child == transform)
        {
            return;
        }
        Destroy(child.gameObject);
    }
    #endregion


    #region static methods
    /// <summary>
    /// Lazy lookup: reuses the cached instance, otherwise finds one in the scene, otherwise creates
    /// a new GameObject with the component.
    /// </summary>
    public static LevelBuilder Instance()
    {
        if (!instance)
        {
            instance = FindObjectOfType(typeof(LevelBuilder)) as LevelBuilder;
        }
        if (!instance)
        {
            GameObject builder = new GameObject("LevelBuilder");
            instance = builder.AddComponent(typeof(LevelBuilder)) as LevelBuilder;
        }
        return instance;
    }

    #endregion
}
