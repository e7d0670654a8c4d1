using UnityEngine;

// The prefabs a room template places (TemplePartCreator's fields), each with just what the scripts read:
// floors (tag and layer Floor, a flat box whose top is y = 0), walls (tag and layer Wall, solid boxes along
// the room's edge), doors (Door layer, a solid doorCollider and a trigger reaching into the rooms), the key,
// chests, coins, traps, monsters and the rest. Floors and walls carry the materials whose textures change
// with the level (LevelBuilder.textureReplacements). Pure decoration is an empty object with the piece's name.
public class LevelPieces
{
	const float WallHeight = 3, WallThickness = 0.5f, DoorWidth = 2.4f;

	public readonly Material FloorMaterial, WallMaterial;
	public readonly GameObject Coin;
	readonly GameObject floorMesh, wall, wallDoor, wallDoorNoDoor, snake, chest, key, skullPillar, springWell, arrowTrap, skeleton, floorVines, vase;
	readonly GameObject floorStairsDownEntry, floorStairsDown, exitStairsUp;
	readonly GameObject[] pillarParts;
	readonly ArtefactInfo[] artefacts;
	readonly GameObject wallVines = Engine.Prefab("WallVines"), wallRoots = Engine.Prefab("WallRoots"), pillarShadow = Engine.Prefab("PillarShadow"),
		pillarVines = Engine.Prefab("PillarVines"), entry = Engine.Prefab("Entry"), arrowTrapDecoy = Engine.Prefab("ArrowTrapDecoy"),
		dirtMound = Engine.Prefab("DirtMound"), floorRelief = Engine.Prefab("FloorRelief"), bush = Engine.Prefab("Bush");

	public LevelPieces(Material wallMaterial, Material floorMaterial)
	{
		WallMaterial = wallMaterial;
		FloorMaterial = floorMaterial;
		Coin = Collectable("Coin", "Coin", 0.5f);
		floorMesh = Floor(Engine.Prefab("FloorMesh"), Vector3.zero, FloorMaterial);
		wall = Wall(Engine.Prefab("Wall"), 0, 2 * LevelPrefabs.HalfRoom);
		wallDoor = DoorWall("WallDoor", true);
		wallDoorNoDoor = DoorWall("WallDoorNoDoor", false);
		snake = Snake();
		chest = Chest();
		key = Collectable("Key", "Key", 0.75f);
		skullPillar = SkullPillar();
		springWell = SpringWell();
		pillarParts = new GameObject[] { Engine.Prefab("PillarPart1"), Engine.Prefab("PillarPart2"), Engine.Prefab("PillarPart3") };
		// the entry stairs (after the skull's level) stand at the entry wall facing into the room: their floor covers the room before them
		floorStairsDownEntry = Floor(Engine.Prefab("FloorStairsDownEntry"), new Vector3(0, 0, LevelPrefabs.HalfRoom), FloorMaterial);
		// the stairs down replace the exit room's floor; they lie at its centre, turned so that -z points at the exit wall
		floorStairsDown = Floor(Engine.Prefab("FloorStairsDown"), Vector3.zero, FloorMaterial);
		LockedExit(floorStairsDown, -LevelPrefabs.HalfRoom);
		// the stairs up stand at the exit wall facing into the room (which has its FloorMesh)
		exitStairsUp = Engine.Prefab("ExitStairsUp");
		LockedExit(exitStairsUp, 0);
		artefacts = new ArtefactInfo[] {
			Artefact(Photographable("Statue", PhotoType.Artefact), 0, 50, true, true, 1),
			Artefact(Photographable("RarePlant", PhotoType.Plant), 0, 25, false, true, 0.5f),
		};
		arrowTrap = ArrowTrap();
		skeleton = Skeleton();
		floorVines = FloorVines();
		vase = Vase();
	}

	// the same pieces serve both room templates
	public void Fill(TemplePartCreator t)
	{
		t.FloorMeshPrefab = floorMesh;
		t.WallPrefab = wall;
		t.WallDoorPrefab = wallDoor;
		t.WallDoorNoDoorPrefab = wallDoorNoDoor;
		t.WallVinesPrefab = wallVines;
		t.WallRootsPrefab = wallRoots;
		t.SnakeMonsterPrefab = snake;
		t.ChestPrefab = chest;
		t.KeyPrefab = key;
		t.SkullPillarPrefab = skullPillar;
		t.SpringWellPrefab = springWell;
		t.PillarPartPrefabs = pillarParts;
		t.PillarShadowPrefab = pillarShadow;
		t.PillarVinesPrefab = pillarVines;
		t.EntryPrefab = entry;
		t.FloorStairsDownEntryPrefab = floorStairsDownEntry;
		t.FloorStairsDownPrefab = floorStairsDown;
		t.ExitPrefabStairsUp = exitStairsUp;
		t.artefactPrefabs = artefacts;
		t.ArrowTrapPrefab = arrowTrap;
		t.ArrowTrapDecoyPrefab = arrowTrapDecoy;
		t.SkeletonPrefab = skeleton;
		t.FloorVinesPrefab = floorVines;
		t.vasePrefabs = new GameObject[] { vase };
		t.DirtMoundPrefab = dirtMound;
		t.FloorReliefPrefab = floorRelief;
		t.BushPrefab = bush;
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
	{
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.center = center;
		box.size = size;
		box.isTrigger = trigger;
		return box;
	}

	public static SphereCollider Sphere(GameObject go, Vector3 center, float radius, bool trigger)
	{
		SphereCollider sphere = go.AddComponent<SphereCollider>();
		sphere.center = center;
		sphere.radius = radius;
		sphere.isTrigger = trigger;
		return sphere;
	}

	// a room-sized floor, its top at y = 0, offset from the object
	public static GameObject Floor(GameObject go, Vector3 offset, Material material)
	{
		go.tag = "Floor";
		go.layerName = "Floor";
		Box(go, offset + new Vector3(0, -0.1f, 0), new Vector3(2 * LevelPrefabs.HalfRoom, 0.2f, 2 * LevelPrefabs.HalfRoom), false);
		go.AddComponent<MeshRenderer>().material = material;
		return go;
	}

	// a solid wall along the object's x axis (it is turned with its wall position), centred at x, this long
	GameObject Wall(GameObject go, float x, float length)
	{
		go.tag = "Wall";
		go.layerName = "Wall";
		Box(go, new Vector3(x, WallHeight / 2, 0), new Vector3(length, WallHeight, WallThickness), false);
		go.AddComponent<MeshRenderer>().material = WallMaterial;
		return go;
	}

	// a wall with a doorway in its middle; the first room to build it adds the door, its neighbour (which finds
	// that door with CheckSphere on the Door layer) builds the wall without one
	GameObject DoorWall(string name, bool withDoor)
	{
		GameObject go = Engine.Prefab(name);
		float piece = LevelPrefabs.HalfRoom - DoorWidth / 2;
		Wall(Art.Child(go, "WallLeft", Vector3.zero), -(DoorWidth + piece) / 2, piece);
		Wall(Art.Child(go, "WallRight", Vector3.zero), (DoorWidth + piece) / 2, piece);
		if (withDoor)
		{
			Door door = AddDoor(go, "Door", new Vector3(0, WallHeight / 2, 0), new Vector3(DoorWidth, WallHeight, 0.3f), Vector3.zero, new Vector3(DoorWidth, WallHeight, 4));
			door.openSound = Art.Sound("doorOpenSound");
		}
		return go;
	}

	// a door sinks into the floor when opened; the trigger that the tourist walks into opens it (and unlocks it if he has the key).
	// Door stops only within 0.1 of its target, so a frame's step must land there: 9 a second is 0.3 a frame, ten of them to go 3 down.
	static Door AddDoor(GameObject parent, string name, Vector3 at, Vector3 size, Vector3 reachCenter, Vector3 reachSize)
	{
		GameObject go = Art.Child(parent, name, at);
		go.tag = "Door";
		go.layerName = "Door";
		BoxCollider block = Box(go, Vector3.zero, size, false);
		Box(go, reachCenter, reachSize, true);
		Door door = go.AddComponent<Door>();
		door.doorCollider = block;
		door.distance = new Vector3(0, -WallHeight, 0);
		door.speed = 9;
		return door;
	}

	// the way out: a locked door shuts in the Exit trigger beside the wall at z = wallZ (the room lies towards +z)
	static void LockedExit(GameObject go, float wallZ)
	{
		Door door = AddDoor(go, "ExitDoor", new Vector3(0, WallHeight / 2, wallZ + 1.5f), new Vector3(3, WallHeight, 2.5f), new Vector3(0, 0, 0.75f), new Vector3(4, WallHeight, 3.5f));
		door.locked = true;
		door.lockedSound = Art.Sound("doorLockedSound");
		door.unlockSound = Art.Sound("doorUnlockSound");
		door.openSound = Art.Sound("doorOpenSound");
		GameObject exit = Art.Child(go, "Exit", new Vector3(0, 1, wallZ + 1.25f));
		exit.tag = "Exit";
		Box(exit, Vector3.zero, new Vector3(2, 2, 1.5f), true);
	}

	// a collectable: a trigger sphere, the sound and the graphics it drops when picked up
	static GameObject Collectable(string name, string tag, float radius)
	{
		GameObject go = Engine.Prefab(name);
		go.tag = tag;
		Sphere(go, new Vector3(0, 0.5f, 0), radius, true);
		Collectable collectable = go.AddComponent<Collectable>();
		collectable.collectSound = Art.Sound(name + "CollectSound");
		collectable.graphicsRoot = Art.Child(go, name + "Graphics", new Vector3(0, 0.5f, 0));
		return go;
	}

	static GameObject Chest()
	{
		GameObject go = Engine.Prefab("Chest");
		go.tag = "Chest";
		Sphere(go, new Vector3(0, 0.5f, 0), 1, true);
		TreasureChest chest = go.AddComponent<TreasureChest>();
		chest.openSound = Art.Sound("chestOpenSound");
		chest.chestAnimation = Art.Animate(go, "idle:2", "open:1");
		chest.glowObject = Art.Child(go, "ChestGlow", new Vector3(0, 0.5f, 0));
		chest.glowObject.AddComponent<MeshRenderer>();
		return go;
	}

	// the snake waits above the room's middle; walking into the room under it brings it down
	static GameObject Snake()
	{
		GameObject go = Engine.Prefab("SnakeMonster");
		go.tag = "Snake";
		go.layerName = "Ignore Raycast";
		Box(go, new Vector3(0, 1.5f, 0), new Vector3(8, 3, 8), true);
		MonsterSnake snake = go.AddComponent<MonsterSnake>();
		snake.graphics = Art.Child(go, "SnakeGraphics", new Vector3(0, 4, 0));
		Animation animation = snake.graphics.AddComponent<Animation>();
		snake.airIdle = Art.AddClip(animation, "airIdle", 2);
		snake.flyDown = Art.AddClip(animation, "flyDown", 2);
		snake.eatAndFlyAway = Art.AddClip(animation, "eatAndFlyAway", 4);
		snake.dazzledAndFlyAway = Art.AddClip(animation, "dazzledAndFlyAway", 5);
		snake.lowerJawBone = Art.Child(snake.graphics, "LowerJaw", new Vector3(0, 3, 1)).transform;
		snake.playerAnimationPosition = Art.Child(go, "PlayerAnimationPosition", new Vector3(0, 0, 1.5f)).transform;
		snake.cameraPosition = Art.Child(go, "SnakeCameraPosition", new Vector3(0, 4, -6)).transform;
		snake.cameraTarget = Art.Child(go, "SnakeCameraTarget", new Vector3(0, 2, 0)).transform;
		snake.hissAndSnapSound = Art.Sound("hissAndSnapSound");
		return go;
	}

	static GameObject SkullPillar()
	{
		GameObject go = Engine.Prefab("SkullPillar");
		go.tag = "SkullPillar";
		Sphere(go, new Vector3(0, 1, 0), 1.5f, true);
		SkullPillar pillar = go.AddComponent<SkullPillar>();
		pillar.skullObject = Art.Child(go, "GoldenSkull", new Vector3(0, 1.5f, 0));
		Art.Animate(pillar.skullObject, "skullShine:2");
		pillar.animationCameraPosition = Art.Child(go, "SkullCameraPosition", new Vector3(0, 4, -5)).transform;
		pillar.animationCameraTarget = Art.Child(go, "SkullCameraTarget", new Vector3(0, 1.5f, 0)).transform;
		return go;
	}

	// the well's trigger shows the well's menu, which sits on its own GUI-only object (it switches itself off at start)
	static GameObject SpringWell()
	{
		GameObject go = Engine.Prefab("SpringWell");
		Box(go, new Vector3(0, 1, 0), new Vector3(2, 2, 2), true);
		AudioSource spring = go.AddComponent<AudioSource>();
		spring.clip = Art.Sound("springSound");
		spring.loop = true;
		AreaTrigger trigger = go.AddComponent<AreaTrigger>();
		GameObject sparkle = Art.Child(go, "SpringParticles", new Vector3(0, 1, 0));
		sparkle.AddComponent<ParticleSystem>();

		SpringWell menu = Art.Child(go, "SpringWellMenu", Vector3.zero).AddComponent<SpringWell>();
		menu.skin = Art.Skin();
		menu.effectType = GUIFadeEffectType.alpha;
		menu.particleEffects = new GameObject[] { sparkle };
		menu.springAudio = spring;
		menu.potionTexture = Art.Texture("wellPotion", 50, 50);
		menu.coinTexture = Art.Texture("wellCoin", 50, 50);
		menu.backgroundBox = Art.Texture("wellBackground", 768, 512);
		trigger.objectsToTrigger = new TriggerableObject[] { menu };
		return go;
	}

	// something to photograph: the mouse ray on the Artefact layer finds its trigger box, the photo reads its Renderer
	static GameObject Photographable(string name, PhotoType type)
	{
		GameObject go = Engine.Prefab(name);
		go.layerName = "Artefact";
		Box(go, new Vector3(0, 1, 0), new Vector3(1, 2, 1), true);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<Artefact>().photoType = type;
		return go;
	}

	static ArtefactInfo Artefact(GameObject prefab, int minimumLevel, int maximumLevel, bool middle, bool sides, float probability)
	{
		ArtefactInfo info = new ArtefactInfo();
		info.prefab = prefab;
		info.minimumLevel = minimumLevel;
		info.maximumLevel = maximumLevel;
		info.middlePosition = middle;
		info.sidePositions = sides;
		info.individualProbability = probability;
		return info;
	}

	// shoots across the room along x from the +x wall (turned a quarter for the north-south way)
	static GameObject ArrowTrap()
	{
		GameObject go = Engine.Prefab("ArrowTrap");
		ArrowTrap trap = go.AddComponent<ArrowTrap>();
		trap.arrowPrefab = Engine.Prefab("Arrow");
		trap.arrowPrefab.AddComponent<ArrowTrapArrow>();
		trap.shootSound = Art.Sound("arrowShootSound");
		trap.startPosition = Art.Child(go, "ArrowStart", new Vector3(4.5f, 1, 0)).transform;
		trap.endPosition = Art.Child(go, "ArrowEnd", new Vector3(-4.5f, 1, 0)).transform;
		return go;
	}

	static GameObject Skeleton()
	{
		GameObject go = Engine.Prefab("Skeleton");
		go.tag = "Skeleton";
		go.layerName = "Skeleton";
		CharacterController body = go.AddComponent<CharacterController>();
		body.center = new Vector3(0, 1, 0);
		body.height = 1.8f;
		body.radius = 0.4f;
		Animation animation = go.AddComponent<Animation>();
		Skeleton skeleton = go.AddComponent<Skeleton>();
		skeleton.idleAnim = Art.AddClip(animation, "skeletonIdle", 2);
		skeleton.walkAnim = Art.AddClip(animation, "skeletonWalk", 1);
		skeleton.attackAnim = Art.AddClip(animation, "skeletonAttack", 1.2f);
		skeleton.stunnedAnim = Art.AddClip(animation, "skeletonStunned", 1);
		skeleton.dieAnim = Art.AddClip(animation, "skeletonDie", 3);
		skeleton.skeletonRattle = Art.Sound("skeletonRattle");
		skeleton.attackTriggerPosition = Art.Child(go, "AttackTrigger", new Vector3(0, 1, 0.8f)).transform;
		skeleton.smokePuffPrefab = Effect("SmokePuff", 1);
		return go;
	}

	// a short-lived effect that deletes itself
	static GameObject Effect(string name, float lifeTime)
	{
		GameObject go = Engine.Prefab(name);
		go.AddComponent<ParticleSystem>();
		go.AddComponent<AutomaticDelete>().lifeTime = lifeTime;
		return go;
	}

	GameObject FloorVines()
	{
		GameObject go = Engine.Prefab("FloorVines");
		go.tag = "FloorVines";
		Box(go, new Vector3(0, 0.5f, 0), new Vector3(2, 1, 2), true);
		SearchableVines vines = go.AddComponent<SearchableVines>();
		vines.rustleSound = Art.Sound("rustleSound");
		vines.coinPrefab = Coin;
		vines.sparkleParticleSystem = Art.Child(go, "VinesSparkle", new Vector3(0, 0.5f, 0)).AddComponent<ParticleSystem>();
		return go;
	}

	// walking into a vase breaks it (its AreaTrigger activates it)
	GameObject Vase()
	{
		GameObject go = Engine.Prefab("Vase");
		Box(go, new Vector3(0, 0.4f, 0), new Vector3(0.5f, 0.8f, 0.5f), true);
		AreaTrigger trigger = go.AddComponent<AreaTrigger>();
		Vase vase = go.AddComponent<Vase>();
		trigger.objectsToTrigger = new TriggerableObject[] { vase };
		vase.coinPrefab = Coin;
		vase.shatterSounds = new AudioClip[] { Art.Sound("vaseShatter1"), Art.Sound("vaseShatter2"), Art.Sound("vaseShatter3") };
		vase.shardsParticleEffectPrefab = Effect("VaseShards", 1);
		vase.shardsParticleEffectPrefab.AddComponent<AudioSource>();
		return go;
	}
}
