/*
 * Fills one temple part under this object with floor, walls, pillars and props, chosen at random
 * within rules set by the current level, the texture tier and the part's LevelPart data. Door and
 * chest flags set through SetDoor and SetChest, and the LevelPartData assigned beforehand, are
 * read throughout Build. Build places the fixed structure first and then adds one of these by part
 * type: a key, entry stairs, exit stairs, a skull pillar, or a random mix of artefacts, a spring
 * well, an arrow trap or skeletons, floor vines, vases, dirt and a floor relief. The chest flags
 * double as occupancy markers for the four side slots, so each well, artefact or floor vine sets
 * the flag of the slot it takes and later steps skip it. Counters on the LevelBuilder singleton
 * for artefacts, arrow traps and skeletons are shared across all parts of a level and cap how many
 * each level gets. Pit and Monster parts get a reduced set of extras through AddTrapDekor at the
 * end of Build.
 */
using UnityEngine;
using System.Collections.Generic;

public class TemplePartCreator : MonoBehaviour {

	/// <summary>
	/// Anchor transforms on each wall. Build instantiates the wall or door frame and any wall vines
	/// at the anchor's position and rotation and parents them to it.
	/// </summary>
	public Transform WallPositionNorth;
	public Transform WallPositionSouth;
	public Transform WallPositionEast;
	public Transform WallPositionWest;

	/// <summary>
	/// Side slots for a chest. The same four anchors are also offered to artefacts, spring wells,
	/// floor vines and vases, with the matching chest flag marking a slot as taken.
	/// </summary>
	public Transform ChestPositionNorth;
	public Transform ChestPositionSouth;
	public Transform ChestPositionEast;
	public Transform ChestPositionWest;

	/// <summary>
	/// Corner bases for pillar stacks. Stacked pieces rise one unit per level above these points;
	/// shadows and pillar vines are parented to the anchor, the pieces themselves to the part.
	/// </summary>
	public Transform PillarPositionNE;
	public Transform PillarPositionNW;
	public Transform PillarPositionSE;
	public Transform PillarPositionSW;

	/// <summary>
	/// Center anchor: the snake monster, key, skull pillar, floor relief and center artefacts are
	/// placed here, and entry and exit stairs are parented to it.
	/// </summary>
	public Transform ReliefPosition;

	/// <summary>
	/// Skeleton spawn points; the second is used only when a pair of skeletons is spawned.
	/// </summary>
	public Transform SkeletonSpawn1;
	public Transform SkeletonSpawn2;

	public GameObject ChestPrefab;
	/// <summary>
	/// Pool of pillar pieces. Each roll picks an index from 0 to Length inclusive and the value
	/// Length ends the stack, so with 4 pieces every roll has a one in five chance to stop.
	/// </summary>
	public GameObject[] PillarPartPrefabs;
	public GameObject PillarShadowPrefab;
	public GameObject WallPrefab;
	public GameObject WallDoorPrefab;
	/// <summary>
	/// Door frame chosen when a Door-layer collider already overlaps the wall anchor; otherwise
	/// WallDoorPrefab is used.
	/// </summary>
	public GameObject WallDoorNoDoorPrefab;
	public GameObject FloorReliefPrefab;
	public GameObject EntryPrefab;
	public GameObject KeyPrefab;
	public GameObject SnakeMonsterPrefab;
	public GameObject ExitPrefabStairsUp;
	public GameObject FloorMeshPrefab;
	public GameObject FloorStairsDownPrefab;
	public GameObject FloorStairsDownEntryPrefab;
	public GameObject SkeletonPrefab;
	public GameObject ArrowTrapPrefab;
	public GameObject ArrowTrapDecoyPrefab;
	public GameObject SkullPillarPrefab;
	public GameObject WallVinesPrefab;
	public GameObject WallRootsPrefab;
	public GameObject FloorVinesPrefab;
	public GameObject PillarVinesPrefab;
	public GameObject BushPrefab;
	public GameObject DirtMoundPrefab;
	public GameObject SpringWellPrefab;
	/// <summary>
	/// Candidate artefacts, each with a level window, an individual probability and flags for side
	/// or center placement. Build and AddTrapDekor reset and refill their position lists for every
	/// part they build.
	/// </summary>
	public ArtefactInfo[] artefactPrefabs;
	/// <summary>
	/// Vase models; one is picked at random for every vase in a group.
	/// </summary>
	public GameObject[] vasePrefabs;

	/// <summary>
	/// Which walls have an opening. Set through SetDoor before Build and read there to choose wall
	/// prefabs, the entry and exit walls, and which side slots are free.
	/// </summary>
	private bool doorNorth;
	private bool doorSouth;
	private bool doorWest;
	private bool doorEast;
	/// <summary>
	/// Whether each side slot is taken. SetChest sets them before Build for the chest; Build then
	/// also sets them when an artefact, spring well or floor vines claim a slot.
	/// </summary>
	private bool chestNorth;
	private bool chestSouth;
	private bool chestWest;
	private bool chestEast;
	/// <summary>
	/// Only stored and returned through the Visited property; nothing in this class reads it.
	/// </summary>
	private bool visited;
	/// <summary>
	/// Set when a pit, a monster or a center artefact takes the middle of the part. Skeleton
	/// spawning in Build, the floor relief and the vase center spot all check it.
	/// </summary>
	private bool centerPositionOccupied;
	private bool hasSkeletons;
	/// <summary>
	/// Set together with the arrow trap placement and record whether the trap runs along the
	/// north-south or the west-east line, for readers through HasArrowTrapNS and HasArrowTrapWE.
	/// </summary>
	private bool hasArrowTrapNS;
	private bool hasArrowTrapWE;

	/// <summary>
	/// Mask with only the Door layer bit set, built in Awake and used by the CheckSphere tests on
	/// each wall.
	/// </summary>
	private LayerMask doorLayerMask;

	/// <summary>
	/// Public flags describing what Build placed: a relief in the center, a pillar at each corner,
	/// and on which wall entry or exit stairs stand.
	/// </summary>
	public bool hasRelief { get; set; }
	public bool hasPillarNW { get; set;}
	public bool hasPillarNE { get; set; }
	public bool hasPillarSW { get; set; }
	public bool hasPillarSE { get; set; }
	public bool exitPositionN { get; set; }
	public bool exitPositionE { get; set; }
	public bool exitPositionW { get; set; }
	public bool exitPositionS { get; set; }
	public bool entryPositionN { get; set; }
	public bool entryPositionE { get; set; }
	public bool entryPositionW { get; set; }
	public bool entryPositionS { get; set; }
	/// <summary>
	/// Set from the PhotoType of the placed artefact's Artefact component; an artefact object
	/// without that component sets neither flag.
	/// </summary>
	public bool hasArtefact { get; set; }
	public bool hasPlant { get; set; }
	public bool hasFloorVines { get; set; }
	/// <summary>
	/// Set when a spring well or vases are placed respectively; they do not block any slot by
	/// themselves.
	/// </summary>
	public bool hasMagicWell { get; set; }
	public bool hasVases { get; set; }

	/// <summary>
	/// Read-only views of the private skeleton and arrow trap flags that Build and AddTrapDekor
	/// set.
	/// </summary>
	public bool HasSkeletons {
		get {
			return hasSkeletons;
		}
	}

	public bool HasArrowTrapNS {
		get {
			return hasArrowTrapNS;
		}
	}

	public bool HasArrowTrapWE {
		get {
			return hasArrowTrapWE;
		}
	}

	/// <summary>
	/// Skeletons count as filling the center, so readers see it occupied even when only skeletons
	/// stand there and no center object was placed.
	/// </summary>
	public bool CenterPositionOccupied {
		get {
			return (centerPositionOccupied || hasSkeletons);
		}
	}

	/// <summary>
	/// Components found or spawned in Build. They stay null when the part has no such element or
	/// when GetComponent finds nothing.
	/// </summary>
	public Trap pitTrap { get; set; }
	public MonsterSnake monsterSnake { get; set; }
	public TreasureChest treasureChest { get; set; }
	public ArrowTrap arrowTrap { get; set; }

	/// <summary>
	/// Data this object builds from. It must be assigned through LevelPartData before Build, which
	/// dereferences it in its first line.
	/// </summary>
	private LevelPart levelPartData;

	void Awake() {
		// Shifting 1 by the Door layer index gives a mask matching only that layer.
		doorLayerMask = 1 << LayerMask.NameToLayer("Door");
		// Only the public flags are reset here; the private door, chest and feature flags rely on
		// their default of false.
		hasRelief = false;
		hasPillarNE = false;
		hasPillarNW = false;
		hasPillarSE = false;
		hasPillarSW = false;
		exitPositionN = false;
		exitPositionE = false;
		exitPositionW = false;
		exitPositionS = false;
		entryPositionN = false;
		entryPositionE = false;
		entryPositionW = false;
		entryPositionS = false;
	}
	

	/// <summary>
	/// Records whether the given wall has an opening; directions other than the four listed are
	/// ignored. Build reads these flags, so the call has to come first.
	/// </summary>
	public void SetDoor(CardinalDirection dir, bool hasDoor) {
		switch(dir) {
		case CardinalDirection.East:
			doorEast = hasDoor;
			break;
		case CardinalDirection.North:
			doorNorth = hasDoor;
			break;
		case CardinalDirection.South:
			doorSouth = hasDoor;
			break;
		case CardinalDirection.West:
			doorWest = hasDoor;
			break;
		}
	}

	public bool HasDoorEast() {
		return doorEast;
	}
	
	public bool HasDoorWest() {
		return doorWest;
	}
	
	public bool HasDoorNorth() {
		return doorNorth;
	}
	
	public bool HasDoorSouth() {
		return doorSouth;
	}

	/// <summary>
	/// Assigning also writes this creator into the LevelPart's templePartCreator field, so the data
	/// can reach the built part; assigning null throws on that back-link.
	/// </summary>
	public LevelPart LevelPartData {
		get {
			return levelPartData;
		}
		set {
			levelPartData = value;
			levelPartData.templePartCreator = this;
		}
	}

	/// <summary>
	/// Records a chest on one side before Build. Build places a single chest even if several sides
	/// are flagged, taking East, then North, South and West.
	/// </summary>
	public void SetChest(CardinalDirection dir, bool hasChest) {
		switch(dir) {
		case CardinalDirection.East:
			chestEast = hasChest;
			break;
		case CardinalDirection.North:
			chestNorth = hasChest;
			break;
		case CardinalDirection.South:
			chestSouth = hasChest;
			break;
		case CardinalDirection.West:
			chestWest = hasChest;
			break;
		}
	}

	public bool HasChestEast() {
		return chestEast;
	}
	
	public bool HasChestWest() {
		return chestWest;
	}
	
	public bool HasChestNorth() {
		return chestNorth;
	}
	
	public bool HasChestSouth() {
		return chestSouth;
	}

	/// <summary>
	/// Plain flag with no effect on building.
	/// </summary>
	public bool Visited {
		get {
			return visited;
		}
		set {
			visited = value;
		}
	}

	/// <summary>
	/// Builds the whole part in a fixed order: floor, trap object, four walls, chest, four pillar
	/// stacks, content by part type, trap decoration, then bushes. Later steps read flags set by
	/// earlier ones; vases skip slots already claimed by a well, artefact or floor vines, and
	/// skeletons need a free center, so reordering these steps changes what can appear.
	/// </summary>
	public void Build() {
		// Pit parts get no floor mesh, and entry and exit parts skip it here because their own
		// branches add a floor mesh or stairs depending on the level.
		if(LevelPartData.trapType != TrapType.Pit && !LevelPartData.isExit && !LevelPartData.isEntry) {
			GameObject floorMesh = Instantiate(FloorMeshPrefab, transform.position, Quaternion.identity) as GameObject;
			floorMesh.transform.parent = transform;
		}
		if(LevelPartData.trapType == TrapType.Pit) {
			// The pit trap is looked up among the existing children rather than instantiated, so
			// the part's hierarchy must already contain a Trap component; otherwise only an error
			// is logged and pitTrap stays null.
			pitTrap = GetComponentInChildren<Trap>();
			centerPositionOccupied = true;
			if(!pitTrap) {
				Debug.LogError("Temple Part has Pit Trap, but Trap Component was not found!");
			}
		}
		if(LevelPartData.trapType == TrapType.Monster) {
			// The snake spawns at the center anchor and is parented to the part; marking the
			// center occupied keeps skeletons and the floor relief away from it.
			GameObject monster = Instantiate(SnakeMonsterPrefab, ReliefPosition.position, Quaternion.identity) as GameObject;
			monster.transform.parent = transform;
			monsterSnake = monster.GetComponent<MonsterSnake>();
			centerPositionOccupied = true;
			if(!monsterSnake) {
				Debug.LogError("Temple Part has Monster, but MonsterSnake Component was not found!");
			}
		}

		// Wall decoration pool by level band: below 10 or from 40 on, vines and roots; 10 to 19
		// and 30 to 39, roots only; 20 to 29, nothing, which leaves the list empty and skips every
		// wall vine below.
		List<GameObject> prefabsToUse = new List<GameObject>();
		if(LevelBuilder.Instance().CurrentLevel < 10 || LevelBuilder.Instance().CurrentLevel >= 40) {
			prefabsToUse.Add(WallVinesPrefab);
			prefabsToUse.Add(WallRootsPrefab);
		} else if((LevelBuilder.Instance().CurrentLevel >= 10 && LevelBuilder.Instance().CurrentLevel < 20) || (LevelBuilder.Instance().CurrentLevel >= 30 && LevelBuilder.Instance().CurrentLevel < 40)) {
			prefabsToUse.Add(WallRootsPrefab);
		}

		// One roll per wall: up to 0.5 gives no vines, above 0.5 and below 0.9 one piece, 0.9 or
		// more two pieces. A roll of 0.7 places a single piece.
		float vineProbability = UnityEngine.Random.Range(0f, 1f);
		if(doorNorth) {
			GameObject doorOrWallNorth = null;
			// If any Door-layer collider lies within 0.5 units of the anchor, the doorless frame
			// is used; otherwise the frame with a door.
			if(Physics.CheckSphere(WallPositionNorth.position, 0.5f, doorLayerMask)) {
				doorOrWallNorth = Instantiate(WallDoorNoDoorPrefab, WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
			} else {
				doorOrWallNorth = Instantiate(WallDoorPrefab, WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
			}
			doorOrWallNorth.transform.parent = WallPositionNorth;
			// Beside an opening a single piece sits at a fixed 2.9 units to one side along world
			// X, chosen by a coin flip.
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVines.transform.parent = WallPositionNorth;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						wallVines.transform.position += new Vector3(2.9f, 0f, 0f); 
					} else {
						wallVines.transform.position += new Vector3(-2.9f, 0f, 0f); 
					}
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionNorth;
					// The first piece moves by +2.9 or -2.9 along X and the second by the opposite
					// amount, so the two always end up on opposite sides of the opening.
					Vector3 offset = Vector3.zero;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						offset = new Vector3(2.9f, 0f, 0f); 
					} else {
						offset += new Vector3(-2.9f, 0f, 0f);
					}
					wallVinesLeft.transform.position += offset; 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionNorth;
					wallVinesRight.transform.position -= offset;
				}
			}
		} else {
			// A closed wall allows vines anywhere along it: one piece within plus or minus 2.9
			// units, or two pieces, one 1.3 to 2.9 units to the positive side and one 1.3 to 2.9
			// to the negative side.
			GameObject wallNorth = Instantiate(WallPrefab, WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
			wallNorth.transform.parent = WallPositionNorth;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVines.transform.parent = WallPositionNorth;
					// Float Random.Range includes both ends, so the piece can land exactly at
					// either end of the 2.9 range.
					wallVines.transform.position += new Vector3(UnityEngine.Random.Range(-2.9f, 2.9f), 0f, 0f); 
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionNorth;
					wallVinesLeft.transform.position += new Vector3(UnityEngine.Random.Range(1.3f, 2.9f), 0f, 0f); 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionNorth.position, WallPositionNorth.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionNorth;
					wallVinesRight.transform.position -= new Vector3(UnityEngine.Random.Range(1.3f, 2.9f), 0f, 0f);
				}
			}
		}

		// The south wall repeats the north logic with a fresh roll; its offsets are also along
		// world X.
		vineProbability = UnityEngine.Random.Range(0f, 1f);
		if(doorSouth) {
			GameObject doorOrWallSouth = null;
			if(Physics.CheckSphere(WallPositionSouth.position, 0.5f, doorLayerMask)) {
				doorOrWallSouth = Instantiate(WallDoorNoDoorPrefab, WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
			} else {
				doorOrWallSouth = Instantiate(WallDoorPrefab, WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
			}
			doorOrWallSouth.transform.parent = WallPositionSouth;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVines.transform.parent = WallPositionSouth;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						wallVines.transform.position += new Vector3(2.9f, 0f, 0f); 
					} else {
						wallVines.transform.position += new Vector3(-2.9f, 0f, 0f); 
					}
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionSouth;
					Vector3 offset = Vector3.zero;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						offset = new Vector3(2.9f, 0f, 0f); 
					} else {
						offset += new Vector3(-2.9f, 0f, 0f);
					}
					wallVinesLeft.transform.position += offset; 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionSouth;
					wallVinesRight.transform.position -= offset;
				}
			}
		} else {
			GameObject wallSouth = Instantiate(WallPrefab, WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
			wallSouth.transform.parent = WallPositionSouth;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVines.transform.parent = WallPositionSouth;
					wallVines.transform.position += new Vector3(UnityEngine.Random.Range(-2.9f, 2.9f), 0f, 0f); 
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionSouth;
					wallVinesLeft.transform.position += new Vector3(UnityEngine.Random.Range(1.3f, 2.9f), 0f, 0f); 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionSouth.position, WallPositionSouth.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionSouth;
					wallVinesRight.transform.position -= new Vector3(UnityEngine.Random.Range(1.3f, 2.9f), 0f, 0f);
				}
			}
		}

		vineProbability = UnityEngine.Random.Range(0f, 1f);
		// West and east walls use the same logic, with offsets along world Z instead of X.
		if(doorWest) {
			GameObject doorOrWallWest = null;
			if(Physics.CheckSphere(WallPositionWest.position, 0.5f, doorLayerMask)) {
				doorOrWallWest = Instantiate(WallDoorNoDoorPrefab, WallPositionWest.position, WallPositionWest.rotation) as GameObject;
			} else {
				doorOrWallWest = Instantiate(WallDoorPrefab, WallPositionWest.position, WallPositionWest.rotation) as GameObject;
			}
			doorOrWallWest.transform.parent = WallPositionWest;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVines.transform.parent = WallPositionWest;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						wallVines.transform.position += new Vector3(0f, 0f, 2.9f); 
					} else {
						wallVines.transform.position += new Vector3(0f, 0f, -2.9f); 
					}
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionWest;
					Vector3 offset = Vector3.zero;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						offset = new Vector3(0f, 0f, 2.9f); 
					} else {
						offset += new Vector3(0f, 0f, -2.9f);
					}
					wallVinesLeft.transform.position += offset; 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionWest;
					wallVinesRight.transform.position -= offset;
				}
			}
		} else {
			GameObject wallWest = Instantiate(WallPrefab, WallPositionWest.position, WallPositionWest.rotation) as GameObject;
			wallWest.transform.parent = WallPositionWest;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVines.transform.parent = WallPositionWest;
					wallVines.transform.position += new Vector3(0f, 0f, UnityEngine.Random.Range(-2.9f, 2.9f)); 
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionWest;
					wallVinesLeft.transform.position += new Vector3(0f, 0f, UnityEngine.Random.Range(1.3f, 2.9f)); 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionWest.position, WallPositionWest.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionWest;
					wallVinesRight.transform.position -= new Vector3(0f, 0f, UnityEngine.Random.Range(1.3f, 2.9f));
				}
			}
		}

		// Fresh roll for the east wall, which otherwise matches the west one.
		vineProbability = UnityEngine.Random.Range(0f, 1f);
		if(doorEast) {
			GameObject doorOrWallEast = null;
			if(Physics.CheckSphere(WallPositionEast.position, 0.5f, doorLayerMask)) {
				doorOrWallEast = Instantiate(WallDoorNoDoorPrefab, WallPositionEast.position, WallPositionEast.rotation) as GameObject;
			} else {
				doorOrWallEast = Instantiate(WallDoorPrefab, WallPositionEast.position, WallPositionEast.rotation) as GameObject;
			}
			doorOrWallEast.transform.parent = WallPositionEast;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVines.transform.parent = WallPositionEast;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						wallVines.transform.position += new Vector3(0f, 0f, 2.9f); 
					} else {
						wallVines.transform.position += new Vector3(0f, 0f, -2.9f); 
					}
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionEast;
					Vector3 offset = Vector3.zero;
					if(UnityEngine.Random.Range(0, 2) == 0) {
						offset = new Vector3(0f, 0f, 2.9f); 
					} else {
						offset += new Vector3(0f, 0f, -2.9f);
					}
					wallVinesLeft.transform.position += offset; 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionEast;
					wallVinesRight.transform.position -= offset;
				}
			}
		} else {
			GameObject wallEast = Instantiate(WallPrefab, WallPositionEast.position, WallPositionEast.rotation) as GameObject;
			wallEast.transform.parent = WallPositionEast;
			if(prefabsToUse.Count > 0) {
				if(vineProbability > 0.5f && vineProbability < 0.9f) {
					GameObject wallVines = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVines.transform.parent = WallPositionEast;
					wallVines.transform.position += new Vector3(0f, 0f, UnityEngine.Random.Range(-2.9f, 2.9f)); 
				} else if(vineProbability >= 0.9f) {
					GameObject wallVinesLeft = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVinesLeft.transform.parent = WallPositionEast;
					wallVinesLeft.transform.position += new Vector3(0f, 0f, UnityEngine.Random.Range(1.3f, 2.9f)); 
					GameObject wallVinesRight = Instantiate(prefabsToUse[UnityEngine.Random.Range(0, prefabsToUse.Count)], WallPositionEast.position, WallPositionEast.rotation) as GameObject;
					wallVinesRight.transform.parent = WallPositionEast;
					wallVinesRight.transform.position -= new Vector3(0f, 0f, UnityEngine.Random.Range(1.3f, 2.9f));
				}
			}
		}

		// A single chest object is made; its slot follows the first set flag in the order East,
		// North, South, West, and it takes that anchor's position, rotation and parent.
		if(chestEast || chestNorth || chestSouth || chestWest) {
			GameObject chest = Instantiate(ChestPrefab) as GameObject;
			treasureChest = chest.GetComponent<TreasureChest>();
			if(!treasureChest) {
				// A missing TreasureChest component is only logged; the chest is still placed and
				// treasureChest stays null.
				Debug.LogError("Temple Part has treasure chest, but TreasureChestComponent was not found");
			}
			if(chestEast) {
				chest.transform.position = ChestPositionEast.transform.position;
				chest.transform.rotation = ChestPositionEast.transform.rotation;
				chest.transform.parent = ChestPositionEast.transform;
			} else if(chestNorth) {
				chest.transform.position = ChestPositionNorth.transform.position;
				chest.transform.rotation = ChestPositionNorth.transform.rotation;
				chest.transform.parent = ChestPositionNorth.transform;
			} else if(chestSouth) {
				chest.transform.position = ChestPositionSouth.transform.position;
				chest.transform.rotation = ChestPositionSouth.transform.rotation;
				chest.transform.parent = ChestPositionSouth.transform;
			} else if(chestWest) {
				chest.transform.position = ChestPositionWest.transform.position;
				chest.transform.rotation = ChestPositionWest.transform.rotation;
				chest.transform.parent = ChestPositionWest.transform;
			}
		}

		// North-east pillar: up to three pieces stacked one unit apart, each with up to 0.1 units
		// of sideways jitter and up to 5 degrees of twist. A roll equal to Length stops the stack
		// early.
		for(int i = 0; i < 3; i++) {
			int indexToUse = UnityEngine.Random.Range(0,PillarPartPrefabs.Length + 1);
			if(indexToUse < PillarPartPrefabs.Length) {
				GameObject pillarPart = Instantiate(PillarPartPrefabs[indexToUse], PillarPositionNE.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1f*i, UnityEngine.Random.Range(-0.1f, 0.1f)), PillarPositionNE.rotation) as GameObject;
				// RotateAround here takes the angle in radians, hence the Deg2Rad factors; plus or
				// minus 5 degrees is about plus or minus 0.087.
				pillarPart.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(-5f*Mathf.Deg2Rad, 5f*Mathf.Deg2Rad));
				pillarPart.transform.parent = transform;
				// The shadow is added once, with the first piece, and the corner flag it sets
				// tells the vase step that this corner is not free.
				if(!hasPillarNE) {
					hasPillarNE = true;
					GameObject pillarShadow = Instantiate(PillarShadowPrefab, PillarPositionNE.position, Quaternion.identity) as GameObject;
					pillarShadow.transform.parent = PillarPositionNE;
				} 
				// Only a completed third piece can carry vines, and only at texture tier 2 or
				// below with a 30% chance; they may also be turned 90 degrees.
				if(LevelBuilder.Instance().TextureTier <= 2 && i == 2 && UnityEngine.Random.Range(0f, 1f) < 0.3f) {
					GameObject pillarVines = Instantiate(PillarVinesPrefab, PillarPositionNE.position, Quaternion.identity) as GameObject;
					if(UnityEngine.Random.Range(0,2) == 0) {
						pillarVines.transform.RotateAround(Vector3.up, 90f*Mathf.Deg2Rad);
					}
					pillarVines.transform.parent = PillarPositionNE;
				}
			} else {
				// A stop on the first roll leaves the corner empty and its flag false; a later
				// stop keeps the pieces already placed and the flag set.
				if(i == 0) {
					hasPillarNE = false;
				}
				break;
			}
		}
		// The north-west, south-west and south-east stacks repeat the same process, differing only
		// in the anchor and in whether the vines may turn 90 or 270 degrees.
		for(int i = 0; i < 3; i++) {
			int indexToUse = UnityEngine.Random.Range(0,PillarPartPrefabs.Length + 1);
			if(indexToUse < PillarPartPrefabs.Length) {
				GameObject pillarPart = Instantiate(PillarPartPrefabs[indexToUse], PillarPositionNW.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1f*i, UnityEngine.Random.Range(-0.1f, 0.1f)), PillarPositionNW.rotation) as GameObject;
				pillarPart.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(-5f*Mathf.Deg2Rad, 5f*Mathf.Deg2Rad));
				pillarPart.transform.parent = transform;
				if(!hasPillarNW) {
					hasPillarNW = true;
					GameObject pillarShadow = Instantiate(PillarShadowPrefab, PillarPositionNW.position, Quaternion.identity) as GameObject;
					pillarShadow.transform.parent = PillarPositionNW;
				}
				if(LevelBuilder.Instance().TextureTier <= 2 && i == 2 && UnityEngine.Random.Range(0f, 1f) < 0.3f) {
					GameObject pillarVines = Instantiate(PillarVinesPrefab, PillarPositionNW.position, Quaternion.identity) as GameObject;
					if(UnityEngine.Random.Range(0,2) == 0) {
						pillarVines.transform.RotateAround(Vector3.up, 270f*Mathf.Deg2Rad);
					}
					pillarVines.transform.parent = PillarPositionNW;
				}
			} else {
				if(i == 0) {
					hasPillarNW = false;
				}
				break;
			}
		}
		for(int i = 0; i < 3; i++) {
			int indexToUse = UnityEngine.Random.Range(0,PillarPartPrefabs.Length + 1);
			if(indexToUse < PillarPartPrefabs.Length) {
				GameObject pillarPart = Instantiate(PillarPartPrefabs[indexToUse], PillarPositionSW.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1f*i, UnityEngine.Random.Range(-0.1f, 0.1f)), PillarPositionSW.rotation) as GameObject;
				pillarPart.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(-5f*Mathf.Deg2Rad, 5f*Mathf.Deg2Rad));
				pillarPart.transform.parent = transform;
				if(!hasPillarSW) {
					hasPillarSW = true;
					GameObject pillarShadow = Instantiate(PillarShadowPrefab, PillarPositionSW.position, Quaternion.identity) as GameObject;
					pillarShadow.transform.parent = PillarPositionSW;
				}
				if(LevelBuilder.Instance().TextureTier <= 2 && i == 2 && UnityEngine.Random.Range(0f, 1f) < 0.3f) {
					GameObject pillarVines = Instantiate(PillarVinesPrefab, PillarPositionSW.position, Quaternion.identity) as GameObject;
					if(UnityEngine.Random.Range(0,2) == 0) {
						pillarVines.transform.RotateAround(Vector3.up, 270f*Mathf.Deg2Rad);
					}
					pillarVines.transform.parent = PillarPositionSW;
				}
			} else {
				if(i == 0) {
					hasPillarSW = false;
				}
				break;
			}
		}
		for(int i = 0; i < 3; i++) {
			int indexToUse = UnityEngine.Random.Range(0,PillarPartPrefabs.Length + 1);
			if(indexToUse < PillarPartPrefabs.Length) {
				GameObject pillarPart = Instantiate(PillarPartPrefabs[indexToUse], PillarPositionSE.position + new Vector3(UnityEngine.Random.Range(-0.1f, 0.1f), 1f*i, UnityEngine.Random.Range(-0.1f, 0.1f)), PillarPositionSE.rotation) as GameObject;
				pillarPart.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(-5f*Mathf.Deg2Rad, 5f*Mathf.Deg2Rad));
				pillarPart.transform.parent = transform;
				if(!hasPillarSE) {
					hasPillarSE = true;
					GameObject pillarShadow = Instantiate(PillarShadowPrefab, PillarPositionSE.position, Quaternion.identity) as GameObject;
					pillarShadow.transform.parent = PillarPositionSE;
				}
				if(LevelBuilder.Instance().TextureTier <= 2 && i == 2 && UnityEngine.Random.Range(0f, 1f) < 0.3f) {
					GameObject pillarVines = Instantiate(PillarVinesPrefab, PillarPositionSE.position, Quaternion.identity) as GameObject;
					if(UnityEngine.Random.Range(0,2) == 0) {
						pillarVines.transform.RotateAround(Vector3.up, 90f*Mathf.Deg2Rad);
					}
					pillarVines.transform.parent = PillarPositionSE;
				}
			} else {
				if(i == 0) {
					hasPillarSE = false;
				}
				break;
			}
		}

		// Only trapless parts get the content below, and its branches exclude each other: a key
		// part, an entry, an exit or a skull-pillar part gets just that feature, and every other
		// part gets the random decoration.
		if(LevelPartData.trapType == TrapType.None) {
			if(LevelPartData.hasKey) {
				// The key keeps the prefab's own rotation and is parented to the center anchor.
				GameObject key = Instantiate(KeyPrefab, ReliefPosition.transform.position, KeyPrefab.transform.rotation) as GameObject;
				key.transform.parent = ReliefPosition;
			} else {
				if(LevelPartData.isEntry) {
					// Entrance wall anchor and its Y rotation; north is 0, east 90, south 180 and
					// west 270 degrees.
					Transform entrance = null;
					float rot = 0f;
					// Collects the walls without an opening as candidate sides for the entry
					// stairs.
					List<CardinalDirection> notDoorList = new List<CardinalDirection>();
					if(!doorNorth) {
						notDoorList.Add(CardinalDirection.North);
					}
					if(!doorEast) {
						notDoorList.Add(CardinalDirection.East);
					}
					if(!doorSouth) {
						notDoorList.Add(CardinalDirection.South);
					}
					if(!doorWest) {
						notDoorList.Add(CardinalDirection.West);
					}
					// With exactly one door the entry goes on the opposite wall, so a south door
					// puts it on the north wall at 0 degrees; with two or more free walls one of
					// them is picked at random.
					if(notDoorList.Count == 3) {
						if(doorNorth) {
							entryPositionS = true;
							entrance = WallPositionSouth;
							rot = 180f;
						} else if(doorEast) {
							entryPositionW = true;
							entrance = WallPositionWest;
							rot = 270f;
						} else if(doorSouth) {
							entryPositionN = true;
							entrance = WallPositionNorth;
							rot = 0f;
						} else if(doorWest) {
							entryPositionE = true;
							entrance = WallPositionEast;
							rot = 90f;
						}
					} else {
						// Each free wall has the same chance; the matching entryPosition flag
						// records the chosen wall.
						CardinalDirection randomDir = notDoorList[UnityEngine.Random.Range(0, notDoorList.Count)];
						switch(randomDir) {
						case CardinalDirection.East:
							entryPositionE = true;
							entrance = WallPositionEast;
							rot = 90f;
							break;
						case CardinalDirection.West:
							entryPositionW = true;
							entrance = WallPositionWest;
							rot = 270f;
							break;
						case CardinalDirection.North:
							entryPositionN = true;
							entrance = WallPositionNorth;
							rot = 0f;
							break;
						case CardinalDirection.South:
							entryPositionS = true;
							entrance = WallPositionSouth;
							rot = 180f;
							break;
						}
					}
					// Up to level 24 the entry is a floor mesh plus the entry prefab on the chosen
					// wall; above 24 it is the stairs-down entry prefab with no floor mesh. Both
					// are parented to the center anchor.
					if(LevelBuilder.Instance().CurrentLevel <= 24) {
						GameObject floorMesh = Instantiate(FloorMeshPrefab, transform.position, Quaternion.identity) as GameObject;
						floorMesh.transform.parent = transform;
						GameObject entryStairs = Instantiate(EntryPrefab, entrance.position, Quaternion.Euler(0f, rot, 0f)) as GameObject;
						entryStairs.transform.parent = ReliefPosition;
					} else {
						GameObject stairs = Instantiate(FloorStairsDownEntryPrefab, entrance.position, Quaternion.Euler(0f, rot, 0f)) as GameObject;
						stairs.transform.parent = ReliefPosition;
					}
				} else if(LevelPartData.isExit) {
					float rot = 0f;
					Transform exitPos = null;
					// The exit goes on the wall opposite the first door found in the order North,
					// East, South, West; a part with doors north and east puts it on the south
					// wall at 180 degrees.
					if(doorNorth) {
						exitPos = WallPositionSouth;
						exitPositionS = true;
						rot = 180f;
					} else if(doorEast) {
						exitPos = WallPositionWest;
						exitPositionW = true;
						rot = 270f;
					} else if(doorSouth) {
						exitPos = WallPositionNorth;
						exitPositionN = true;
						rot = 0f;
					} else if(doorWest) {
						exitPos = WallPositionEast;
						exitPositionE = true;
						rot = 90f;
					}
					
					// Below level 24 the exit is a stairs-down floor at the part's center turned
					// toward the chosen wall, taking the place of the floor mesh; from level 24 on
					// it is a normal floor plus up-stairs at the wall.
					if(LevelBuilder.Instance().CurrentLevel < 24) {
						GameObject floorStairs = Instantiate(FloorStairsDownPrefab, transform.position, Quaternion.Euler(0f, rot, 0f)) as GameObject;
						floorStairs.transform.parent = transform;
					} else {
						GameObject floorMesh = Instantiate(FloorMeshPrefab, transform.position, Quaternion.identity) as GameObject;
						floorMesh.transform.parent = transform;

						GameObject exitStairs = Instantiate(ExitPrefabStairsUp, exitPos.position, Quaternion.Euler(0f, rot, 0f)) as GameObject;
						exitStairs.transform.parent = ReliefPosition;
					}
				} else if(LevelPartData.hasSkullPillar) {
					// The skull pillar stands at the center anchor but is parented to the part
					// itself.
					Debug.Log("Creatin Skull Pillar");
					GameObject skullPillar = Instantiate(SkullPillarPrefab, ReliefPosition.transform.position, Quaternion.identity) as GameObject;
					skullPillar.transform.parent = transform;
				} else {
					int currentLevel = LevelBuilder.Instance().CurrentLevel;

					bool neighbourTrap = false;
					// Looks for a pit among the parts reached through two neighbour links. When
					// one is found, center artefacts, floor vines, dirt and the floor relief are
					// left out. Null entries in either list are skipped, and both loops stop at
					// the first pit.
					foreach(LevelPart neighbourLevelPart in levelPartData.neighbourLevelParts) {
						if(neighbourLevelPart != null) {
							foreach(LevelPart neighbourLevelPart2 in neighbourLevelPart.neighbourLevelParts) {
								if(neighbourLevelPart2 != null && neighbourLevelPart2.trapType == TrapType.Pit) {
									neighbourTrap = true;
									break;
								}
							}
							if(neighbourTrap) {
								break;
							}
						}
					}

					// Base artefact chance is 10%. It becomes certain once the builder has reached
					// half of the level's parts, counted with integer division so 4 of 9, while
					// fewer than MinimumArtefacts have been placed.
					float artefactProbability = 0.1f;
					if(LevelBuilder.Instance().CurrentLevelPart >= LevelBuilder.Instance().CurrentLevelPartCount/2 && LevelBuilder.Instance().CurrentArtefacts < LevelBuilder.Instance().MinimumArtefacts) {
						Debug.Log("Forcing Artefact");
						artefactProbability = 1;
					}

					// Float Random.Range includes 1, so a probability of 1 always passes this
					// test.
					if(UnityEngine.Random.Range(0f, 1f) <= artefactProbability) {
						List<ArtefactInfo> availableInLevel = new List<ArtefactInfo>();
						foreach(ArtefactInfo artefactInfo in artefactPrefabs) {
							artefactInfo.ResetPositions();
							// An artefact qualifies either in its window from minimumLevel up to
							// but not including maximumLevel, or in the mirrored window from 50 -
							// maximumLevel up to 50 - minimumLevel after passing its
							// individualProbability roll. With 5 and 15, levels 5 to 14 always
							// qualify and levels 35 to 44 only on a successful roll.
							if((currentLevel >= artefactInfo.minimumLevel && currentLevel < artefactInfo.maximumLevel) || (currentLevel < (50 - artefactInfo.minimumLevel) && currentLevel >= (50 - artefactInfo.maximumLevel) && UnityEngine.Random.Range(0f, 1f) <= artefactInfo.individualProbability)) {
								// Side slots are offered only when neither a chest nor a door uses
								// them; the center only when the artefact allows it and no pit is
								// two links away.
								if(artefactInfo.sidePositions) {
									if(!chestEast && !doorEast) {
										artefactInfo.AddPosition(ChestPositionEast);
									} 
									if(!chestNorth && !doorNorth) {
										artefactInfo.AddPosition(ChestPositionNorth);
									} 
									if(!chestSouth && !doorSouth) {
										artefactInfo.AddPosition(ChestPositionSouth);
									} 
									if(!chestWest && !doorWest) {
										artefactInfo.AddPosition(ChestPositionWest);
									} 
								}
								if(artefactInfo.middlePosition && !neighbourTrap) {
									artefactInfo.AddPosition(ReliefPosition);
								}
								
							}
							// ResetPositions runs on every entry before positions are added, and
							// only entries whose GetPossiblePositions list is not empty become
							// candidates, so an artefact outside its window or without a free slot
							// is skipped.
							if(artefactInfo.GetPossiblePositions().Count > 0) {
								availableInLevel.Add(artefactInfo);
							}
							
						}
						
						if(availableInLevel.Count > 0) {
							// Picks one candidate artefact, then one of its slots, each uniformly
							// at random.
							ArtefactInfo artefactInfo = availableInLevel[UnityEngine.Random.Range(0,availableInLevel.Count)];
							List<Transform> positions = artefactInfo.GetPossiblePositions();
							Transform selectedPosition = positions[UnityEngine.Random.Range(0,positions.Count)];
							Quaternion rotation = Quaternion.identity;
							// Side slots pass on their anchor's rotation; the center uses the
							// identity rotation.
							if(selectedPosition != ReliefPosition) {
								rotation = selectedPosition.rotation;
							}
							// Marks the chosen slot as taken so the spring well, floor vines and
							// vases that follow avoid it.
							if(selectedPosition == ChestPositionNorth) {
								chestNorth = true;
							} else if(selectedPosition == ChestPositionEast) {
								chestEast = true;
							} else if(selectedPosition == ChestPositionSouth) {
								chestSouth = true;
							} else if(selectedPosition == ChestPositionWest) {
								chestWest = true;
							} else if(selectedPosition == ReliefPosition) {
								centerPositionOccupied = true;
							}
							GameObject artObj = Instantiate(artefactInfo.prefab, selectedPosition.position, rotation) as GameObject;
							// The photo type comes from the first Artefact found in the new
							// object's hierarchy.
							Artefact artefact = artObj.GetComponentInChildren<Artefact>();
							if(artefact) {
								switch(artefact.photoType) {
								case PhotoType.Artefact:
									hasArtefact = true;
									break;
								case PhotoType.Plant:
									hasPlant = true;
									break;
								}
							}
							artObj.transform.parent = selectedPosition;
							// Counts the artefact on the shared builder, which feeds the forcing
							// rule above for later parts.
							LevelBuilder.Instance().CurrentArtefacts += 1;
						}
					}

					// make springwell
					float springWellProbability = 0f;
					// Spring well chance by level: 1% from 19 to 30, 0.5% from 15 to 18 and from
					// 31 to 50, otherwise none.
					if(LevelBuilder.Instance().CurrentLevel >= 19 && LevelBuilder.Instance().CurrentLevel < 31) {
						springWellProbability = 0.01f;
					} else if((LevelBuilder.Instance().CurrentLevel >= 15 && LevelBuilder.Instance().CurrentLevel < 19) || (LevelBuilder.Instance().CurrentLevel >= 31 && LevelBuilder.Instance().CurrentLevel <= 50)) {
						springWellProbability = 0.005f;
					} else {
						springWellProbability = 0;
					}
					
					if(UnityEngine.Random.Range(0f, 1f) <= springWellProbability) {
						// Free side slots are those with no door that are not yet taken; if all
						// four are used the well is skipped.
						List<Transform> positions = new List<Transform>();
						if(!doorNorth && !chestNorth) {
							positions.Add(ChestPositionNorth);
						} 
						if(!doorSouth && !chestSouth) {
							positions.Add(ChestPositionSouth);
						} 
						if(!doorWest && !chestWest) {
							positions.Add(ChestPositionWest);
						} 
						if(!doorEast && !chestEast) {
							positions.Add(ChestPositionEast);
						} 
						if(positions.Count > 0) {
							// The chosen slot is marked taken before the well is placed, so floor
							// vines and vases later skip it.
							Transform springWellPos = positions[UnityEngine.Random.Range(0, positions.Count)];
							if(springWellPos == ChestPositionNorth) {
								chestNorth = true;
							} else if(springWellPos == ChestPositionSouth) {
								chestSouth = true;
							} else if(springWellPos == ChestPositionWest) {
								chestWest = true;
							} else if(springWellPos == ChestPositionEast) {
								chestEast = true;
							}
							GameObject springWell = Instantiate(SpringWellPrefab, springWellPos.position, springWellPos.rotation) as GameObject;
							hasMagicWell = true;
							springWell.transform.parent = springWellPos;
						}
					}
					
					// The chance of an arrow trap or skeletons grows with the level as 0.5 + level
					// × 0.01: 60% at level 10, certain from level 50.
					if(UnityEngine.Random.Range(0f, 1f) <= (0.5+LevelBuilder.Instance().CurrentLevel*0.01)) {
						float arrowOrSkelet = UnityEngine.Random.Range(0f, 1f);
						
						// True only when neither north nor south has a chest or a door, meaning
						// the whole north-south line is clear.
						bool northOrSouth = (!chestNorth && !doorNorth && !chestSouth && !doorSouth); // either north or south position available?
						// An arrow trap needs a fully clear east-west or north-south line, and the
						// shared counter caps traps at CurrentLevel + 1 per level. Otherwise
						// skeletons are tried, but only when the center is free.
						if(((!chestEast && !chestWest && !doorWest && !doorEast) || northOrSouth) && LevelBuilder.Instance().CurrentArrowTraps < LevelBuilder.Instance().CurrentLevel + 1) {
							GameObject arrowTrap = Instantiate(ArrowTrapPrefab, transform.position, Quaternion.identity) as GameObject;
							arrowTrap.transform.parent = transform;
							this.arrowTrap = arrowTrap.GetComponent<ArrowTrap>();
							// Without rotation the trap is recorded as west-east; the 90 degree
							// turn makes it north-south, which wins when both lines are clear.
							if(northOrSouth) {
								hasArrowTrapNS = true;
								arrowTrap.transform.RotateAround(Vector3.up, 90f*Mathf.Deg2Rad);
							} else {
								hasArrowTrapWE = true;
							}
							LevelBuilder.Instance().CurrentArrowTraps += 1;
						} else if(!centerPositionOccupied) {
							// 80% of rolls spawn one skeleton at the first spawn point and the
							// rest a pair at both points. Either way the shared skeleton counter
							// rises by one, and the CurrentLevel + 1 cap is checked before
							// spawning.
							if(arrowOrSkelet <= 0.8f) {
								if(LevelBuilder.Instance().CurrentSkeletons < LevelBuilder.Instance().CurrentLevel + 1) {
									GameObject skelet = Instantiate(SkeletonPrefab, SkeletonSpawn1.transform.position, Quaternion.identity) as GameObject;
									hasSkeletons = true;
									skelet.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
									LevelBuilder.Instance().CurrentSkeletons += 1;
								}
							} else {
								if(LevelBuilder.Instance().CurrentSkeletons < LevelBuilder.Instance().CurrentLevel + 1) {
									GameObject skelet = Instantiate(SkeletonPrefab, SkeletonSpawn1.transform.position, Quaternion.identity) as GameObject;
									skelet.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
									GameObject skelet2 = Instantiate(SkeletonPrefab, SkeletonSpawn2.transform.position, Quaternion.identity) as GameObject;
									skelet2.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
									hasSkeletons = true;
									LevelBuilder.Instance().CurrentSkeletons += 1;
								}
							}
						}
					}
					
					// make floorvines
					if(!neighbourTrap) {
						// Floor vine chance: 20% below level 10 or from 40, 10% from 10 to 18 and
						// 31 to 39, none from 19 to 30. Texture tier 3 overrides every band with
						// 2%.
						float vineProb = 0f;
						if(currentLevel < 10 || currentLevel >= 40) {
							vineProb = 0.2f;
						} else if((currentLevel >= 10 && currentLevel < 19) || (currentLevel < 40 && currentLevel >= 31)) {
							vineProb = 0.1f;
						} else {
							vineProb = 0f;
						}
						if(LevelBuilder.Instance().TextureTier == 3) {
							vineProb = 0.02f;
						}
						
						if(UnityEngine.Random.Range(0f, 1f) <= vineProb) {
							List<Transform> positions = new List<Transform>();
							if(!doorNorth && !chestNorth) {
								positions.Add(ChestPositionNorth);
							} 
							if(!doorSouth && !chestSouth) {
								positions.Add(ChestPositionSouth);
							} 
							if(!doorWest && !chestWest) {
								positions.Add(ChestPositionWest);
							} 
							if(!doorEast && !chestEast) {
								positions.Add(ChestPositionEast);
							} 
							if(positions.Count > 0) {
								// The vines take a free side slot and mark it taken, so the vase
								// step skips it.
								Transform floorVines = positions[UnityEngine.Random.Range(0, positions.Count)];
								GameObject vines = Instantiate(FloorVinesPrefab, floorVines.position, floorVines.rotation) as GameObject;
								hasFloorVines = true;
								vines.transform.parent = floorVines;
								
								if(floorVines == ChestPositionEast) {
									chestEast = true;
								} else if(floorVines == ChestPositionNorth) {
									chestNorth = true;
								} else if(floorVines == ChestPositionSouth) {
									chestSouth = true;
								} else if(floorVines == ChestPositionWest) {
									chestWest = true;
								}
							}
						}
					}
					
					// From level 9 on, 30% of parts get vases. Candidate spots are side slots
					// whose chest flag is clear, empty pillar corners lowered by 0.5 units, and
					// the center if it is neither occupied nor holding skeletons.
					if(currentLevel > 8 && UnityEngine.Random.Range(0f, 1f) <= 0.3f) {
						List<Vector3> positions = new List<Vector3>();
						if(!chestEast) {
							positions.Add(ChestPositionEast.position);
						} 
						if(!chestNorth) {
							positions.Add(ChestPositionNorth.position);
						} 
						if(!chestSouth) {
							positions.Add(ChestPositionSouth.position);
						} 
						if(!chestWest) {
							positions.Add(ChestPositionWest.position);
						} 
						if(!hasPillarNE) {
							positions.Add(PillarPositionNE.position - Vector3.up * 0.5f);
						} 
						if(!hasPillarNW) {
							positions.Add(PillarPositionNW.position - Vector3.up * 0.5f);
						} 
						if(!hasPillarSE) {
							positions.Add(PillarPositionSE.position - Vector3.up * 0.5f);
						} 
						if(!hasPillarSW) {
							positions.Add(PillarPositionSW.position - Vector3.up * 0.5f);
						} 
						if(!centerPositionOccupied  && !hasSkeletons) { // no skeletons in the center
							positions.Add(transform.position);
						}
						// Target of 3 to 27 vases, since the upper bound of integer Random.Range
						// is exclusive.
						int vasesToSet = UnityEngine.Random.Range(3, 28);
						int setVases = 0;
						// Each pass fills one spot with a group and then removes it, so a spot is
						// used once. The loop ends when the target is reached or the spots run
						// out, and the total may exceed the target by up to two.
						while(setVases < vasesToSet && positions.Count > 0) {

							int numberOfVasesInGroup = 0;
							// If the remaining target needs at least three vases per spot, the
							// group is full; otherwise it has 1 to 3 vases. With 27 still to place
							// and 9 spots, every group gets three.
							if ((vasesToSet - setVases) >= positions.Count*3) {
								numberOfVasesInGroup = 3;
							} else {
								numberOfVasesInGroup = UnityEngine.Random.Range(1, 4);
							}
							setVases += numberOfVasesInGroup;
							int randomIndex = UnityEngine.Random.Range(0, positions.Count);
							Vector3 randomPosition = positions[randomIndex];
							// Empty parent at the spot so a group can be scaled per vase and then
							// turned as a whole.
							GameObject vaseParent = new GameObject("VaseParent");
							vaseParent.transform.position = randomPosition;
							vaseParent.transform.parent = transform;
							float vaseScaler = 0f;
							switch(numberOfVasesInGroup) {
							case 1:
								GameObject vase1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition, Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase1.transform.localScale = Vector3.one * vaseScaler;
								vase1.transform.parent = vaseParent.transform;
								break;
							case 2:
								// A pair sits 0.3 units to either side of the spot along X, and
								// the group is then turned at random about its parent.
								GameObject vase2_1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + Vector3.right*0.3f, Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase2_1.transform.localScale = Vector3.one * vaseScaler;
								vase2_1.transform.parent = vaseParent.transform;
								GameObject vase2_2 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition - Vector3.right*0.3f, Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase2_2.transform.localScale = Vector3.one * vaseScaler;
								vase2_2.transform.parent = vaseParent.transform;
								vaseParent.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
								break;
							case 3:
								// The three offsets form an equilateral triangle with sides of
								// about 0.577 units around the spot; the group is then turned at
								// random about its parent.
								GameObject vase3_1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(0.2887f, 0f, 0f), Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase3_1.transform.localScale = Vector3.one * vaseScaler;
								vase3_1.transform.parent = vaseParent.transform;
								GameObject vase3_2 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(-0.2113f, 0f, 0.2887f), Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase3_2.transform.localScale = Vector3.one * vaseScaler;
								vase3_2.transform.parent = vaseParent.transform;
								GameObject vase3_3 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(-0.2113f, 0f, -0.2887f), Quaternion.identity) as GameObject;
								vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
								vase3_3.transform.localScale = Vector3.one * vaseScaler;
								vase3_3.transform.parent = vaseParent.transform;
								vaseParent.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
								break;
							}
							hasVases = true;
							positions.RemoveAt(randomIndex);
						}
						
					}
					
					if(!neighbourTrap) {
						// make dirt
						if(LevelBuilder.Instance().TextureTier < 4 && UnityEngine.Random.Range(0f, 1f) <= 0.3f) {
							// Dirt needs a texture tier below 4 and a 30% roll, then places 1 to 4
							// mounds anywhere within 4.5 units of the center on both axes, each
							// scaled by 0.9 to 1.5.
							for(int i = 0, mounds = UnityEngine.Random.Range(1, 5); i < mounds; i++) {
								GameObject dirtMound = Instantiate(DirtMoundPrefab, transform.position + new Vector3(UnityEngine.Random.Range(-4.5f, 4.5f), 0f, UnityEngine.Random.Range(-4.5f, 4.5f)), Quaternion.identity) as GameObject;
								dirtMound.transform.localScale *= UnityEngine.Random.Range(0.9f, 1.5f);
								dirtMound.transform.parent = transform;
							}
						}
						
						// make stuff in center
						if(!centerPositionOccupied) {
							// Half of the parts with a free center get a floor relief at the
							// center anchor, using the prefab's own rotation.
							if(UnityEngine.Random.Range(0f, 1f) <= 0.5f) {
								hasRelief = true;
								GameObject floorRelief = Instantiate(FloorReliefPrefab, ReliefPosition.transform.position, FloorReliefPrefab.transform.rotation) as GameObject;
								floorRelief.transform.parent = ReliefPosition;
							}
							
						}
					}
				}
			}
		}

		// Trap parts are decorated only now, after walls, chest and pillars exist, so the flags
		// AddTrapDekor reads are already set.
		if(LevelPartData.trapType == TrapType.Pit) {
			AddTrapDekor(LevelBuilder.Instance().CurrentLevel, TrapType.Pit);
		} else if(LevelPartData.trapType == TrapType.Monster) {
			AddTrapDekor(LevelBuilder.Instance().CurrentLevel, TrapType.Monster);
		}

		{
			// add bush
			int bushCount = 0;
			// Bush count by texture tier: 15 to 29 at tier 2 or below, 5 to 9 at tier 3, and none
			// above, since the range from 0 to 0 yields 0.
			int textureTier = LevelBuilder.Instance().TextureTier;
			if(textureTier <= 2) {
				bushCount = 30;
			} else if(textureTier == 3) {
				bushCount = 10;
			} else {
				bushCount = 0;
			}
			for(int i = 0, bushes = UnityEngine.Random.Range(bushCount/2, bushCount); i < bushes; i++) {
				float randomX = 0f;
				float randomZ = 0f;
				// One coordinate falls 3 to 4 units out and the other 1 to 4.5, each sign flipped
				// at random, so bushes land in a band along the part's edges; X = -3.5 with Z = 2
				// sits near the negative X edge. Every part gets them, whatever its type.
				if(UnityEngine.Random.Range(0, 2) == 0) {
					randomX = UnityEngine.Random.Range(3f, 4f);
					randomZ = UnityEngine.Random.Range(1f, 4.5f);
				} else {
					randomX = UnityEngine.Random.Range(1f, 4.5f);
					randomZ = UnityEngine.Random.Range(3f, 4f);
				}
				if(UnityEngine.Random.Range(0, 2) == 0) {
					randomX *= -1;
				}
				if(UnityEngine.Random.Range(0, 2) == 0) {
					randomZ *= -1;
				}
				GameObject bush = Instantiate(BushPrefab, transform.position + (new Vector3(randomX, 0f, randomZ)), Quaternion.identity) as GameObject;
				bush.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
				bush.transform.localScale *= UnityEngine.Random.Range(0.9f, 1.3f);
				bush.transform.parent = transform;
			}
		}
	}


	/// <summary>
	/// Adds a reduced form of Build's random content to Pit and Monster parts: artefacts in side
	/// slots only, a spring well, an arrow trap decoy or skeletons, vases, and for Monster parts
	/// also floor vines, dirt and a relief. It reads the same door, chest, pillar and center flags,
	/// so it must run after Build has placed the walls, chest and pillars.
	/// </summary>
	private void AddTrapDekor(int currentLevel, TrapType trapType) {
		bool neighbourTrap = false;
		// Same two-link pit search as in Build.
		foreach(LevelPart neighbourLevelPart in levelPartData.neighbourLevelParts) {
			if(neighbourLevelPart != null) {
				foreach(LevelPart neighbourLevelPart2 in neighbourLevelPart.neighbourLevelParts) {
					if(neighbourLevelPart2 != null && neighbourLevelPart2.trapType == TrapType.Pit) {
						neighbourTrap = true;
						break;
					}
				}
				if(neighbourTrap) {
					break;
				}
			}
		}

		// artefakte
		{
			// A fixed 10% chance; Build's rule that forces an artefact after half the level is not
			// applied here.
			float artefactProbability = 0.1f;
			if(UnityEngine.Random.Range(0f, 1f) <= artefactProbability) {
				List<ArtefactInfo> availableInLevel = new List<ArtefactInfo>();
				foreach(ArtefactInfo artefactInfo in artefactPrefabs) {
					artefactInfo.ResetPositions();
					// Same level window test as in Build, but only side slots are offered, never
					// the center.
					if((currentLevel >= artefactInfo.minimumLevel && currentLevel < artefactInfo.maximumLevel) || (currentLevel < (50 - artefactInfo.minimumLevel) && currentLevel >= (50 - artefactInfo.maximumLevel) && UnityEngine.Random.Range(0f, 1f) <= artefactInfo.individualProbability)) {
						if(artefactInfo.sidePositions) {
							if(!chestEast && !doorEast) {
								artefactInfo.AddPosition(ChestPositionEast);
							} 
							if(!chestNorth && !doorNorth) {
								artefactInfo.AddPosition(ChestPositionNorth);
							} 
							if(!chestSouth && !doorSouth) {
								artefactInfo.AddPosition(ChestPositionSouth);
							} 
							if(!chestWest && !doorWest) {
								artefactInfo.AddPosition(ChestPositionWest);
							} 
						}
					}
					if(artefactInfo.GetPossiblePositions().Count > 0) {
						availableInLevel.Add(artefactInfo);
					}
					
				}
				
				// Placement, slot marking and counting follow Build's artefact step.
				if(availableInLevel.Count > 0) {
					ArtefactInfo artefactInfo = availableInLevel[UnityEngine.Random.Range(0,availableInLevel.Count)];
					List<Transform> positions = artefactInfo.GetPossiblePositions();
					Transform selectedPosition = positions[UnityEngine.Random.Range(0,positions.Count)];
					Quaternion rotation = Quaternion.identity;
					if(selectedPosition != ReliefPosition) {
						rotation = selectedPosition.rotation;
					}
					if(selectedPosition == ChestPositionNorth) {
						chestNorth = true;
					} else if(selectedPosition == ChestPositionEast) {
						chestEast = true;
					} else if(selectedPosition == ChestPositionSouth) {
						chestSouth = true;
					} else if(selectedPosition == ChestPositionWest) {
						chestWest = true;
					} else if(selectedPosition == ReliefPosition) {
						centerPositionOccupied = true;
					}
					GameObject artObj = Instantiate(artefactInfo.prefab, selectedPosition.position, rotation) as GameObject;
					Artefact artefact = artObj.GetComponentInChildren<Artefact>();
					if(artefact) {
						switch(artefact.photoType) {
						case PhotoType.Artefact:
							hasArtefact = true;
							break;
						case PhotoType.Plant:
							hasPlant = true;
							break;
						}
					}
					artObj.transform.parent = selectedPosition;
					LevelBuilder.Instance().CurrentArtefacts += 1;
				}
			}
		}
			
		// make springwell
		float springWellProbability = 0f;
		// Same spring well chances by level band as in Build.
		if(LevelBuilder.Instance().CurrentLevel >= 19 && LevelBuilder.Instance().CurrentLevel < 31) {
			springWellProbability = 0.01f;
		} else if((LevelBuilder.Instance().CurrentLevel >= 15 && LevelBuilder.Instance().CurrentLevel < 19) || (LevelBuilder.Instance().CurrentLevel >= 31 && LevelBuilder.Instance().CurrentLevel <= 50)) {
			springWellProbability = 0.005f;
		} else {
			springWellProbability = 0;
		}
		
		if(UnityEngine.Random.Range(0f, 1f) <= springWellProbability) {
			List<Transform> positions = new List<Transform>();
			if(!doorNorth && !chestNorth) {
				positions.Add(ChestPositionNorth);
			} 
			if(!doorSouth && !chestSouth) {
				positions.Add(ChestPositionSouth);
			} 
			if(!doorWest && !chestWest) {
				positions.Add(ChestPositionWest);
			} 
			if(!doorEast && !chestEast) {
				positions.Add(ChestPositionEast);
			} 
			if(positions.Count > 0) {
				Transform springWellPos = positions[UnityEngine.Random.Range(0, positions.Count)];
				if(springWellPos == ChestPositionNorth) {
					chestNorth = true;
				} else if(springWellPos == ChestPositionSouth) {
					chestSouth = true;
				} else if(springWellPos == ChestPositionWest) {
					chestWest = true;
				} else if(springWellPos == ChestPositionEast) {
					chestEast = true;
				}
				GameObject springWell = Instantiate(SpringWellPrefab, springWellPos.position, springWellPos.rotation) as GameObject;
				hasMagicWell = true;
				springWell.transform.parent = springWellPos;
			}
		}
		
		// Slower growth than in Build: 0.5 + level × 0.005, which gives 55% at level 10 and 75% at
		// level 50.
		if(UnityEngine.Random.Range(0f, 1f) <= (0.5+LevelBuilder.Instance().CurrentLevel*0.005)) {
			float arrowOrSkelet = UnityEngine.Random.Range(0f, 1f);
			
			bool northOrSouth = (!chestNorth && !doorNorth && !chestSouth && !doorSouth); // either north or south position available?
			// Places the decoy prefab instead of the real trap. Unlike Build, it leaves the
			// arrowTrap property and the CurrentArrowTraps counter unchanged, though the cap is
			// still checked.
			if(((!chestEast && !chestWest && !doorWest && !doorEast) || northOrSouth) && LevelBuilder.Instance().CurrentArrowTraps < LevelBuilder.Instance().CurrentLevel + 1) {
				GameObject arrowTrap = Instantiate(ArrowTrapDecoyPrefab, transform.position, Quaternion.identity) as GameObject;
				arrowTrap.transform.parent = transform;
				if(northOrSouth) {
					hasArrowTrapNS = true;
					arrowTrap.transform.RotateAround(Vector3.up, 90f*Mathf.Deg2Rad);
				} else {
					hasArrowTrapWE = true;
				}
			} else {
				// No free-center check here, so skeletons can spawn beside a pit or monster; the
				// 80/20 split and the cap match Build.
				if(arrowOrSkelet <= 0.8f) {
					if(LevelBuilder.Instance().CurrentSkeletons < LevelBuilder.Instance().CurrentLevel + 1) {
						GameObject skelet = Instantiate(SkeletonPrefab, SkeletonSpawn1.transform.position, Quaternion.identity) as GameObject;
						hasSkeletons = true;
						skelet.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
						LevelBuilder.Instance().CurrentSkeletons += 1;
					}
				} else {
					if(LevelBuilder.Instance().CurrentSkeletons < LevelBuilder.Instance().CurrentLevel + 1) {
						GameObject skelet = Instantiate(SkeletonPrefab, SkeletonSpawn1.transform.position, Quaternion.identity) as GameObject;
						skelet.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
						GameObject skelet2 = Instantiate(SkeletonPrefab, SkeletonSpawn2.transform.position, Quaternion.identity) as GameObject;
						skelet2.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
						hasSkeletons = true;
						LevelBuilder.Instance().CurrentSkeletons += 1;
					}
				}
			}
		}
		
		// make floorvines
		if(trapType == TrapType.Monster && !neighbourTrap) {
			// Floor vine chances by level and texture tier match Build; only Monster parts with no
			// pit two links away get this far.
			float vineProb = 0f;
			if(currentLevel < 10 || currentLevel >= 40) {
				vineProb = 0.2f;
			} else if((currentLevel >= 10 && currentLevel < 19) || (currentLevel < 40 && currentLevel >= 31)) {
				vineProb = 0.1f;
			} else {
				vineProb = 0f;
			}
			if(LevelBuilder.Instance().TextureTier == 3) {
				vineProb = 0.02f;
			}
			
			if(UnityEngine.Random.Range(0f, 1f) <= vineProb) {
				List<Transform> positions = new List<Transform>();
				if(!doorNorth && !chestNorth) {
					positions.Add(ChestPositionNorth);
				} 
				if(!doorSouth && !chestSouth) {
					positions.Add(ChestPositionSouth);
				} 
				if(!doorWest && !chestWest) {
					positions.Add(ChestPositionWest);
				} 
				if(!doorEast && !chestEast) {
					positions.Add(ChestPositionEast);
				} 
				if(positions.Count > 0) {
					Transform floorVines = positions[UnityEngine.Random.Range(0, positions.Count)];
					GameObject vines = Instantiate(FloorVinesPrefab, floorVines.position, floorVines.rotation) as GameObject;
					hasFloorVines = true;
					vines.transform.parent = floorVines;
					
					if(floorVines == ChestPositionEast) {
						chestEast = true;
					} else if(floorVines == ChestPositionNorth) {
						chestNorth = true;
					} else if(floorVines == ChestPositionSouth) {
						chestSouth = true;
					} else if(floorVines == ChestPositionWest) {
						chestWest = true;
					}
				}
			}
		}
		
		// Vases follow Build's rules on whatever spots the chest, well, artefact, vines and
		// pillars have left free.
		if(currentLevel > 8 && UnityEngine.Random.Range(0f, 1f) <= 0.3f) {
			List<Vector3> positions = new List<Vector3>();
			if(!chestEast) {
				positions.Add(ChestPositionEast.position);
			} 
			if(!chestNorth) {
				positions.Add(ChestPositionNorth.position);
			} 
			if(!chestSouth) {
				positions.Add(ChestPositionSouth.position);
			} 
			if(!chestWest) {
				positions.Add(ChestPositionWest.position);
			} 
			if(!hasPillarNE) {
				positions.Add(PillarPositionNE.position - Vector3.up * 0.5f);
			} 
			if(!hasPillarNW) {
				positions.Add(PillarPositionNW.position - Vector3.up * 0.5f);
			} 
			if(!hasPillarSE) {
				positions.Add(PillarPositionSE.position - Vector3.up * 0.5f);
			} 
			if(!hasPillarSW) {
				positions.Add(PillarPositionSW.position - Vector3.up * 0.5f);
			} 
			if(!centerPositionOccupied  && !hasSkeletons) { // no skeletons in the center
				positions.Add(transform.position);
			}
			int vasesToSet = UnityEngine.Random.Range(3, 28);
			int setVases = 0;
			while(setVases < vasesToSet && positions.Count > 0) {

				int numberOfVasesInGroup = 0;
				if ((vasesToSet - setVases) >= positions.Count*3) {
					numberOfVasesInGroup = 3;
				} else {
					numberOfVasesInGroup = UnityEngine.Random.Range(1, 4);
				}
				setVases += numberOfVasesInGroup;
				int randomIndex = UnityEngine.Random.Range(0, positions.Count);
				Vector3 randomPosition = positions[randomIndex];
				GameObject vaseParent = new GameObject("VaseParent");
				vaseParent.transform.position = randomPosition;
				vaseParent.transform.parent = transform;
				float vaseScaler = 0f;
				switch(numberOfVasesInGroup) {
				case 1:
					GameObject vase1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition, Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase1.transform.localScale = Vector3.one * vaseScaler;
					vase1.transform.parent = vaseParent.transform;
					break;
				case 2:
					GameObject vase2_1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + Vector3.right*0.3f, Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase2_1.transform.localScale = Vector3.one * vaseScaler;
					vase2_1.transform.parent = vaseParent.transform;
					GameObject vase2_2 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition - Vector3.right*0.3f, Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase2_2.transform.localScale = Vector3.one * vaseScaler;
					vase2_2.transform.parent = vaseParent.transform;
					vaseParent.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
					break;
				case 3:
					GameObject vase3_1 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(0.2887f, 0f, 0f), Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase3_1.transform.localScale = Vector3.one * vaseScaler;
					vase3_1.transform.parent = vaseParent.transform;
					GameObject vase3_2 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(-0.2113f, 0f, 0.2887f), Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase3_2.transform.localScale = Vector3.one * vaseScaler;
					vase3_2.transform.parent = vaseParent.transform;
					GameObject vase3_3 = Instantiate(vasePrefabs[UnityEngine.Random.Range(0,vasePrefabs.Length)], randomPosition + new Vector3(-0.2113f, 0f, -0.2887f), Quaternion.identity) as GameObject;
					vaseScaler = UnityEngine.Random.Range(0.9f, 1.5f);
					vase3_3.transform.localScale = Vector3.one * vaseScaler;
					vase3_3.transform.parent = vaseParent.transform;
					vaseParent.transform.RotateAround(Vector3.up, UnityEngine.Random.Range(0f, 2f*Mathf.PI));
					break;
				}
				hasVases = true;
				positions.RemoveAt(randomIndex);
			}
			
		}
		
		// Dirt and the relief, like the floor vines, are only for Monster parts with no pit two
		// links away.
		if(trapType == TrapType.Monster && !neighbourTrap) {
			// make dirt
			if(LevelBuilder.Instance().TextureTier < 4 && UnityEngine.Random.Range(0f, 1f) <= 0.3f) {
				for(int i = 0, mounds = UnityEngine.Random.Range(1, 5); i < mounds; i++) {
					GameObject dirtMound = Instantiate(DirtMoundPrefab, transform.position + new Vector3(UnityEngine.Random.Range(-4.5f, 4.5f), 0f, UnityEngine.Random.Range(-4.5f, 4.5f)), Quaternion.identity) as GameObject;
					dirtMound.transform.localScale *= UnityEngine.Random.Range(0.9f, 1.5f);
					dirtMound.transform.parent = transform;
				}
			}
			
			// make stuff in center
			if(!centerPositionOccupied) {
				// The relief is placed with the same 50% chance as in Build whenever the center
				// flag is clear.
				if(UnityEngine.Random.Range(0f, 1f) <= 0.5f) {
					hasRelief = true;
					GameObject floorRelief = Instantiate(FloorReliefPrefab, ReliefPosition.transform.position, FloorReliefPrefab.transform.rotation) as GameObject;
					floorRelief.transform.parent = ReliefPosition;
				}
				
			}
		}
	}
}
