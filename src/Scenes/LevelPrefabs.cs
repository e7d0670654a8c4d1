using UnityEngine;

// LevelBuilder's prefabs and data: the two room templates (the second with a pit trap), the level table
// and the tiered textures. The pieces a room places are made in LevelPieces.cs.
// LevelBuilder puts rooms partDimensions (10) apart, the northern neighbour at y - 1 (z - 10) and the
// eastern one at x - 1 (x - 10); so a room's walls stand 5 from its centre: north at -z, south at +z,
// east at -x, west at +x. Each marker on a wall or beside it faces into the room (TemplePartCreator turns
// the entry stairs the same way: 0 degrees at the north wall, 90 at the east, 180 south, 270 west).
public static class LevelPrefabs
{
	public const float HalfRoom = 5f;

	public static void Setup(LevelBuilder builder)
	{
		Material wallMaterial = new Material();
		wallMaterial.name = "TempleWall";
		Material floorMaterial = new Material();
		floorMaterial.name = "TempleFloor";
		builder.textureReplacements = new TextureReplacementInfo[] { Tiers(wallMaterial), Tiers(floorMaterial) };

		LevelPieces pieces = new LevelPieces(wallMaterial, floorMaterial);
		builder.levelPartPrefab = Part("LevelPart", pieces, false);
		builder.levelPartWithTrapPrefab = Part("LevelPartWithTrap", pieces, true);
		builder.levelData = Levels();
	}

	// one entry a level (index 24 is the Golden Skull's, which LevelBuilder handles itself); every count rises with the level
	static LevelData[] Levels()
	{
		LevelData[] levels = new LevelData[50];
		for (int i = 0; i < levels.Length; i++)
		{
			LevelData level = new LevelData();
			level.numberOfTreasures = 1 + i / 10;
			level.numberOfObstacleTraps = (i + 9) / 10;
			level.numberOfBywayTraps = i / 12;
			level.numberOfOneThirdChanceTraps = i / 16;
			level.numberOfTwoThirdChanceTraps = i / 24;
			levels[i] = level;
		}
		return levels;
	}

	static TextureReplacementInfo Tiers(Material material)
	{
		TextureReplacementInfo info = new TextureReplacementInfo();
		info.material = material;
		info.Tier1Texture = Art.Texture(material.name + "Tier1", 256, 256);
		info.Tier2Texture = Art.Texture(material.name + "Tier2", 256, 256);
		info.Tier3Texture = Art.Texture(material.name + "Tier3", 256, 256);
		info.Tier4Texture = Art.Texture(material.name + "Tier4", 256, 256);
		return info;
	}

	// a room template: TemplePartCreator with its markers and pieces, the Room trigger, the camera area and the
	// coin area; the trap template also has its own floor and the pit (FloorMesh is not placed in a pit room)
	static GameObject Part(string name, LevelPieces pieces, bool withTrap)
	{
		GameObject part = Engine.Prefab(name);
		TemplePartCreator creator = part.AddComponent<TemplePartCreator>();

		creator.WallPositionNorth = Marker(part, "WallPositionNorth", 0, 0, -HalfRoom, 0);
		creator.WallPositionSouth = Marker(part, "WallPositionSouth", 0, 0, HalfRoom, 180);
		creator.WallPositionEast = Marker(part, "WallPositionEast", -HalfRoom, 0, 0, 90);
		creator.WallPositionWest = Marker(part, "WallPositionWest", HalfRoom, 0, 0, 270);
		creator.ChestPositionNorth = Marker(part, "ChestPositionNorth", 0, 0, -4, 0);
		creator.ChestPositionSouth = Marker(part, "ChestPositionSouth", 0, 0, 4, 180);
		creator.ChestPositionEast = Marker(part, "ChestPositionEast", -4, 0, 0, 90);
		creator.ChestPositionWest = Marker(part, "ChestPositionWest", 4, 0, 0, 270);
		// half a unit up: a vase group stands half a unit below a pillar's place
		creator.PillarPositionNE = Marker(part, "PillarPositionNE", -4, 0.5f, -4, 0);
		creator.PillarPositionNW = Marker(part, "PillarPositionNW", 4, 0.5f, -4, 0);
		creator.PillarPositionSE = Marker(part, "PillarPositionSE", -4, 0.5f, 4, 0);
		creator.PillarPositionSW = Marker(part, "PillarPositionSW", 4, 0.5f, 4, 0);
		creator.ReliefPosition = Marker(part, "ReliefPosition", 0, 0, 0, 0);
		creator.SkeletonSpawn1 = Marker(part, "SkeletonSpawn1", 1.5f, 0, 1.5f, 0);
		creator.SkeletonSpawn2 = Marker(part, "SkeletonSpawn2", -1.5f, 0, -1.5f, 0);
		pieces.Fill(creator);

		// the big area triggers are kept out of raycasts (Unity's Ignore Raycast layer), so that the mouse reaches the doors
		GameObject room = Art.Child(part, "Room", Vector3.zero);
		room.tag = "Room";
		room.layerName = "Ignore Raycast";
		LevelPieces.Box(room, new Vector3(0, 1.5f, 0), new Vector3(2 * HalfRoom, 3, 2 * HalfRoom), true);
		RoomController controller = room.AddComponent<RoomController>();
		controller.templePartCreator = creator;
		controller.treasureRoomSound = Art.Sound("treasureRoomSound");
		controller.trapRoomSound = Art.Sound("trapRoomSound");
		controller.monsterRoomSound = Art.Sound("monsterRoomSound");

		// pulls the main camera towards the room's own view while the tourist is in it (looking at the tourist)
		GameObject cameraArea = Art.Child(part, "CameraArea", Vector3.zero);
		cameraArea.tag = "CameraArea";
		cameraArea.layerName = "Ignore Raycast";
		LevelPieces.Sphere(cameraArea, Vector3.zero, HalfRoom, true);
		cameraArea.AddComponent<CameraArea>().cameraPosition = Art.Child(cameraArea, "CameraAreaPosition", new Vector3(0, 12, -7)).transform;

		GameObject coins = Art.Child(part, "MoneyArea", Vector3.zero);
		coins.tag = "CoinSpawnArea";
		coins.layerName = "Ignore Raycast";
		LevelPieces.Sphere(coins, new Vector3(0, 1, 0), 3, true);
		MoneyArea money = coins.AddComponent<MoneyArea>();
		money.moneyPrefab = pieces.Coin;
		money.templePartCreator = creator;
		money.radius = 4;

		if (withTrap)
		{
			LevelPieces.Floor(Art.Child(part, "TrapFloor", Vector3.zero), Vector3.zero, pieces.FloorMaterial);
			// the pit fills the middle of the room, so that no way through it goes round
			GameObject pit = Art.Child(part, "Trap", Vector3.zero);
			pit.tag = "Trap";
			pit.layerName = "Ignore Raycast";
			LevelPieces.Box(pit, new Vector3(0, 1, 0), new Vector3(8, 2, 8), true);
			Trap trap = pit.AddComponent<Trap>();
			trap.trapOpenSound = Art.Sound("trapOpenSound");
			GameObject right = Art.Child(pit, "RightTrapDoor", new Vector3(1, 0, 0));
			Art.Animate(right, "rightTrapDoorOpen:0.5");
			GameObject left = Art.Child(pit, "LeftTrapDoor", new Vector3(-1, 0, 0));
			Art.Animate(left, "leftTrapDoorOpen:0.5");
			trap.rightTrapDoor = right.transform;
			trap.leftTrapDoor = left.transform;
		}
		return part;
	}

	static Transform Marker(GameObject part, string name, float x, float y, float z, float turn)
	{
		GameObject marker = Art.Child(part, name, new Vector3(x, y, z));
		marker.transform.rotation = Quaternion.Euler(0, turn, 0);
		return marker.transform;
	}
}
