using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Level generation: every room reachable from the entry, no two rooms in one place, one exit and one key
// (the Golden Skull's pillar instead on level index 24), and as many chests and traps as the level's LevelData asks for.
public class GenerationTests
{
	// one object as the "objects" command lists it: name [tag] (x, y, z)
	class Listed
	{
		public string name, tag;
		public Vector3 position;
	}

	static List<Listed> Objects(Play p, string filter)
	{
		List<Listed> list = new List<Listed>();
		foreach (string line in p.Do("objects " + filter).Split('\n'))
		{
			// Lines without a tag and a position, such as the count line, are skipped.
			int open = line.IndexOf(" ["), close = line.IndexOf("] ("), end = line.LastIndexOf(')');
			if (open < 0 || close < 0 || end < 0) continue;
			// This is the text between the parentheses, e.g. "240, 0, 245".
			string[] xyz = line.Substring(close + 3, end - close - 3).Split(',');
			Listed o = new Listed();
			o.name = line.Substring(0, open);
			o.tag = line.Substring(open + 2, close - open - 2);
			o.position = new Vector3(Num(xyz[0]), Num(xyz[1]), Num(xyz[2]));
			list.Add(o);
		}
		return list;
	}

	/// <summary>
	/// Trim removes the space that follows each comma.
	/// </summary>
	static float Num(string s) { return float.Parse(s.Trim(), CultureInfo.InvariantCulture); }

	static int Count(Play p, string filter, string tag)
	{
		return Objects(p, filter).FindAll(o => o.tag == tag).Count;
	}

	// a saved game at the given level, started as a player would: logo, main menu, Explore, then START in the game scene
	static Play AtLevel(int level, int seed)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "templetour-" + Guid.NewGuid().ToString("N") + ".txt");
		File.WriteAllLines(prefs, new string[] { "player0\t1", "player0_currentLevel\t" + level });
		Play p = new Play(Builds.TempleTour(), seed, prefs);
		p.Do("wait 4.5", "key Space", "frames 2", "click OK", "click Explore", "wait 7.5");
		Assert.Equal(3, Engine.loadedLevel);
		Assert.Contains("Button \"START\"", p.Screen());
		p.Do("click START", "wait 1");
		return p;
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(1, 2)]
	[InlineData(12, 3)]
	[InlineData(24, 4)]
	[InlineData(25, 5)]
	[InlineData(37, 6)]
	[InlineData(49, 7)]
	public void EveryLevelFollowsItsRules(int level, int seed)
	{
		using (Play p = AtLevel(level, seed))
		{
			List<Listed> rooms = Objects(p, "Room").FindAll(o => o.tag == "Room");
			Assert.True(rooms.Count > 3, "a level has more than a few rooms");

			// no two rooms in one place, each on the grid of 10
			HashSet<(int, int)> places = new HashSet<(int, int)>();
			foreach (Listed room in rooms)
			{
				Assert.Equal(0, room.position.x % 10, 3);
				Assert.Equal(0, room.position.z % 10, 3);
				// Add returns false for a second room at the same place.
				Assert.True(places.Add(((int)Math.Round(room.position.x), (int)Math.Round(room.position.z))), "two rooms at " + room.position.x + ", " + room.position.z);
			}

			// each door stands halfway between two rooms; through the doors every room is reached from the entry, where the tourist starts
			Dictionary<(int, int), List<(int, int)>> ways = new Dictionary<(int, int), List<(int, int)>>();
			foreach ((int, int) place in places) ways[place] = new List<(int, int)>();
			foreach (Listed door in Objects(p, "Door").FindAll(o => o.name == "Door"))
			{
				int x = (int)Math.Round(door.position.x), z = (int)Math.Round(door.position.z);
				(int, int) a = x % 10 != 0 ? (x - 5, z) : (x, z - 5), b = x % 10 != 0 ? (x + 5, z) : (x, z + 5);
				Assert.True(places.Contains(a) && places.Contains(b), "a door at " + x + ", " + z + " leads between two rooms");
				ways[a].Add(b);
				ways[b].Add(a);
			}
			Listed tourist = Objects(p, "Tourist").Find(o => o.name == "Tourist");
			(int, int) entry = ((int)Math.Round(tourist.position.x), (int)Math.Round(tourist.position.z));
			Assert.Contains(entry, places);
			HashSet<(int, int)> reached = new HashSet<(int, int)> { entry };
			// A breadth-first search from the entry through the doors.
			Queue<(int, int)> next = new Queue<(int, int)>(reached);
			while (next.Count > 0)
				foreach ((int, int) neighbour in ways[next.Dequeue()])
					if (reached.Add(neighbour)) next.Enqueue(neighbour);
			Assert.Equal(places.Count, reached.Count);

			// one way out, and one key to it (on the Golden Skull's level, the skull's pillar gives the key)
			Assert.Equal(1, Count(p, "Exit", "Exit"));
			// Index 24 is the Golden Skull's level.
			Assert.Equal(level == 24 ? 0 : 1, Count(p, "Key", "Key"));
			Assert.Equal(level == 24 ? 1 : 0, Count(p, "SkullPillar", "SkullPillar"));

			// a chest for each treasure; a trap (pit or snake) for each obstacle, byway and one-third trap, two for a two-third trap
			LevelData data = LevelBuilder.Instance().levelData[level];
			Assert.Equal(data.numberOfTreasures, Count(p, "Chest", "Chest"));
			// A two-third trap counts twice.
			int traps = data.numberOfObstacleTraps + data.numberOfBywayTraps + data.numberOfOneThirdChanceTraps + 2 * data.numberOfTwoThirdChanceTraps;
			Assert.Equal(traps, Count(p, "Trap", "Trap") + Count(p, "Snake", "Snake"));
			// This removes the test's own prefs file.
			File.Delete(p.Prefs);
		}
	}

	[Fact]
	public void TheLevelTableHasFiftyLevelsWhoseCountsRise()
	{
		using (Play p = AtLevel(0, 8))
		{
			LevelData[] levels = LevelBuilder.Instance().levelData;
			// 50 levels, with indices 0 to 49.
			Assert.Equal(50, levels.Length);
			for (int i = 1; i < levels.Length; i++)
			{
				// Each count may stay the same from one level to the next, but it never falls.
				Assert.True(levels[i].numberOfTreasures >= levels[i - 1].numberOfTreasures);
				Assert.True(levels[i].numberOfObstacleTraps >= levels[i - 1].numberOfObstacleTraps);
				Assert.True(levels[i].numberOfBywayTraps >= levels[i - 1].numberOfBywayTraps);
				Assert.True(levels[i].numberOfOneThirdChanceTraps >= levels[i - 1].numberOfOneThirdChanceTraps);
				Assert.True(levels[i].numberOfTwoThirdChanceTraps >= levels[i - 1].numberOfTwoThirdChanceTraps);
			}
			Assert.True(levels[49].numberOfTreasures > levels[0].numberOfTreasures);
			Assert.True(levels[49].numberOfObstacleTraps > levels[0].numberOfObstacleTraps);
			File.Delete(p.Prefs);
		}
	}
}
