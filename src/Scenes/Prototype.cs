using UnityEngine;

// The earlier prototype: scene 0 is a field of fog tiles to dig through (Fog, PointCounterOld, AutomaticDeactivate),
// scene 1 the "Again?" menu (MenuAgain).
public static class Prototype
{
	// The field, seen from above (x to the right, z up), one tile a unit, fog on every square.
	// Under the fog: M a monster, P a pit, T a treasure; F is the finish tile. Every tile on the edge of the
	// field borders open ground, so digging starts there.
	static readonly string[] field = {
		".....",	// z = 4
		".M.T.",	// z = 3
		"..F..",	// z = 2
		"...P.",	// z = 1
		".....",	// z = 0
	};

	// Scene 0: the fog field over what is hidden under it, a camera looking straight down on it, the points.
	public static void FogField()
	{
		AudioClip monster = Art.Sound("monster"), pit = Art.Sound("pit"), treasure = Art.Sound("treasure");
		AudioClip earth = Art.Sound("earth"), yeah = Art.Sound("yeah");
		int depth = field.Length;
		for (int row = 0; row < depth; row++)
			for (int x = 0; x < field[row].Length; x++)
			{
				int z = depth - 1 - row;
				char c = field[row][x];
				GameObject tile = new GameObject("Fog " + x + "," + z);
				tile.layerName = "Fog";
				tile.transform.position = new Vector3(x, 0, z);
				Fog fog = tile.AddComponent<Fog>();
				fog.monsterAudio = monster;
				fog.pitAudio = pit;
				fog.treasureAudio = treasure;
				fog.earthAudio = earth;
				fog.yeahAudio = yeah;
				fog.isFinish = c == 'F';

				// what lies under the tile: a unit box one unit down, found by the tiles' rays on its layer
				if (c == 'M') Hidden("Monster", x, z);
				if (c == 'P') Hidden("Pit", x, z);
				if (c == 'T') Hidden("Treasure", x, z).AddComponent<AutomaticDeactivate>();
			}

		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioListener>();
		camera.transform.position = new Vector3(2, 8, 2);
		camera.transform.rotation = Quaternion.Euler(90, 0, 0);

		GameObject points = new GameObject("Points");
		points.transform.position = new Vector3(2, 0, 5);
		points.AddComponent<PointCounterOld>();
	}

	static GameObject Hidden(string layer, int x, int z)
	{
		GameObject go = new GameObject(layer);
		go.layerName = layer;
		go.transform.position = new Vector3(x, -1, z);
		go.AddComponent<BoxCollider>();
		return go;
	}

	// Scene 1: reached by digging the finish tile; "Again?" starts over.
	public static void Again()
	{
		new GameObject("MenuAgain").AddComponent<MenuAgain>();
	}
}
