using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The exit and the menus after a level, Save & Quit, the Golden Skull, the final exit, the achievement pop-up.
public class BetweenLevelsTests
{
	// Walks the tourist as a player would: reads the rooms and doorways off the `objects` listing and clicks the
	// floor half a room at a time (the doorway, then the next room's middle). A player who dies drinks a potion.
	static class Walker
	{
		/// <summary>
		/// One listed object per line: group 1 is the name, the bracketed tag is skipped, groups 2
		/// and 3 are x and z, and y is dropped. "Tourist [Player] (240, 0, 240)" gives Tourist, 240
		/// and 240.
		/// </summary>
		static readonly Regex Line = new Regex(@"^(\S+) \[\S*\] \(([-\d.]+), [-\d.]+, ([-\d.]+)\)", RegexOptions.Multiline);

		// the places of the objects whose name begins with this one (or is it)
		public static List<Vector3> Places(Play p, string name, bool exact = false)
		{
			List<Vector3> list = new List<Vector3>();
			// Without exact, "Exit" would also take "ExitDoor". Every place gets y = 0, so
			// distances compare floor points only.
			foreach (Match m in Line.Matches(p.Do("objects " + name)))
				if (exact ? m.Groups[1].Value == name : m.Groups[1].Value.StartsWith(name))
					list.Add(new Vector3(F(m.Groups[2].Value), 0, F(m.Groups[3].Value)));
			return list;
		}

		/// <summary>
		/// This takes the first one listed. If nothing matches, the list indexer throws.
		/// </summary>
		public static Vector3 Place(Play p, string name, bool exact = false) { return Places(p, name, exact)[0]; }

		/// <summary>
		/// The listing writes '.' decimals; under a comma-decimal culture, "239.17" would not
		/// parse.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static Vector3 Tourist(Play p) { return Place(p, "Tourist", true); }

		static bool Near(Vector3 a, Vector3 b, float d) { return (a - b).sqrMagnitude < d * d; }

		public static Vector3 RoomOf(Play p, Vector3 at)
		{
			List<Vector3> rooms = Places(p, "LevelPart");
			// Rooms sit on a grid of 10, so a room holds the points within 5 of its centre on both
			// axes. A point on a wall belongs to two rooms, and Find takes the first listed. With
			// no room, Find gives the zero vector.
			return rooms.Find(r => Math.Abs(r.x - at.x) <= 5 && Math.Abs(r.z - at.z) <= 5);
		}

		// clicks the floor point and goes on as soon as the tourist is there (or something paused the game); clicks again
		// where he was stopped (a door not yet sunk, a pit his hook pulled him out of); false if he died or got no further
		public static bool Step(Play p, Vector3 to)
		{
			// The invariant culture gives the walk command '.' decimals.
			string walk = string.Format(CultureInfo.InvariantCulture, "walk {0} {1}", to.x, to.z);
			Vector3 last = Tourist(p);
			p.Do(walk);
			// This waits at most 40 × 3 = 120 frames for one step.
			for (int i = 0; i < 40; i++)
			{
				p.Do("frames 3");
				Vector3 now = Tourist(p);
				// A pause counts as arrival, because a menu or pop-up (the exit's, the skull's)
				// stops him short of the point.
				if (Near(now, to, 0.6f) || GameController.Instance().Paused) return true;
				// Moving less than 0.05 since the last check means he is stopped.
				if (Near(now, last, 0.05f))
				{
					if (p.Screen().Contains("\"Game Over\""))
					{
						// The potion revives him. The step still fails, so Try plans again from
						// where he now stands, which uses up one potion per death.
						p.Do("wait 1", "click Potion", "wait 1");
						return false;
					}
					p.Do(walk);
				}
				last = now;
			}
			return false;
		}

		// from room to room through the doorways to the goal (in a room or at its wall)
		public static void To(Play p, Vector3 goal)
		{
			// Each try reads the rooms again and starts from the tourist's current room.
			for (int tries = 0; tries < 6; tries++)
				if (Try(p, goal)) return;
			Assert.Fail("the tourist did not get to " + goal);
		}

		static bool Try(Play p, Vector3 goal)
		{
			// Two rooms are neighbours when their centres are within 10.5: one grid step of 10,
			// not a diagonal of 14.1. They are joined only if a WallDoor stands within 0.5 of the
			// point halfway between them.
			List<Vector3> rooms = Places(p, "LevelPart"), ways = Places(p, "WallDoor");
			Vector3 start = RoomOf(p, Tourist(p)), end = RoomOf(p, goal);
			Dictionary<Vector3, Vector3> from = new Dictionary<Vector3, Vector3>();
			Queue<Vector3> queue = new Queue<Vector3>();
			queue.Enqueue(start);
			// Start maps to itself, so the walk back below stops there.
			from[start] = start;
			while (queue.Count > 0)
			{
				Vector3 r = queue.Dequeue();
				foreach (Vector3 next in rooms)
					if (!from.ContainsKey(next) && Near(next, r, 10.5f) && ways.Exists(w => Near(w, (r + next) / 2, 0.5f)))
					{
						from[next] = r;
						queue.Enqueue(next);
					}
			}
			List<Vector3> path = new List<Vector3>();
			// This follows the back links from the goal's room to the start. If the search never
			// reached that room, from[r] throws KeyNotFoundException.
			for (Vector3 r = end; r != start; r = from[r]) path.Insert(0, r);
			Vector3 at = start;
			foreach (Vector3 r in path)
			{
				// The halfway point between two room centres is their doorway.
				if (!Step(p, (at + r) / 2) || !Step(p, r)) return false;
				at = r;
			}
			// The goal comes last because it may stand at a wall (the exit) rather than at a
			// room's centre.
			return Step(p, goal);
		}
	}

	static string prefs;

	// a save file as a person's earlier game left it (written before the start), and a new start on it
	public static PlayerData NewSave(int level, int gold, int score)
	{
		// A fresh file per game keeps each test's saved progress apart.
		prefs = Path.Combine(Path.GetTempPath(), "templetour-" + Guid.NewGuid().ToString("N") + ".txt");
		// Set before loading, so LoadPlayerData(0) reads the new file and gives the defaults.
		Engine.PrefsPath = prefs;
		PlayerData save = PlayerPreferences.LoadPlayerData(0);
		save.currentLevel = level;
		save.gold = gold;
		save.score = score;
		return save;
	}

	public static Play Start(PlayerData save, int seed = 1)
	{
		// The save is written before the Play is made, so the game reads it at start-up.
		PlayerPreferences.SavePlayerData(save, false);
		return Explore(new Play(Builds.TempleTour(), seed, prefs));
	}

	public static Play Explore(Play p)
	{
		// Space skips the logo, OK closes the "Not Connected" box, and Explore loads the game
		// scene.
		p.Do("wait 5", "key Space", "frames 2", "click OK", "click Explore", "wait 7");
		return p;
	}

	// the story's START, then the first tutorial's "Show Tutorial" switched off and OK
	static void Begin(Play p)
	{
		p.Do("click START", "wait 2", "click Show Tutorial", "click OK", "wait 1");
	}

	static PlayerData Player { get { return GameController.Instance().CurrentPlayer; } }

	[Fact]
	public void ReachingTheExitWithTheKeyPausesSavesAndShowsWhatTheLevelBrought()
	{
		// on this level (seed 5) the chest holds an item (a map), for the menu's "Found Items"
		using (Play p = Explore(new Play(Builds.TempleTour(), 5)))
		{
			Begin(p);
			// The exit comes last, because reaching it with the key ends the level.
			Vector3 chest = Walker.Place(p, "Chest(Clone)"), key = Walker.Place(p, "Key(Clone)"), exit = Walker.Place(p, "Exit", true);
			Walker.To(p, chest);
			Walker.To(p, key);
			Walker.To(p, exit);
			string menu = p.Do("wait 1", "screen");

			Assert.True(GameController.Instance().Paused);
			PlayerData saved = PlayerPreferences.LoadPlayerData(0);
			// The saved level index stays at the finished level's 0, while score and gold are the
			// ones just reached.
			Assert.Equal(new int[] { Player.score, Player.gold, 0 }, new int[] { saved.score, saved.gold, saved.currentLevel });
			Assert.Contains("Label \"You Found the Exit!\"", menu);
			Assert.Contains("Label \"Points Gained: " + GameController.Instance().GetReceivedPoints() + "\"", menu);
			Assert.Contains("Label \"Current Score: " + Player.score + "\"", menu);
			Assert.Contains("Label \"Gold Gained: " + GameController.Instance().GetReceivedGold() + "\"", menu);
			List<ItemType> found = GameController.Instance().GetItemsReceived();
			Assert.NotEmpty(found);
			Assert.Contains("Label \"Found Items: \"", menu);
			foreach (ItemType item in found) Assert.Contains("Label \"" + item + "\"", menu);
			Assert.Contains("Label \"Going down\"", menu);
			Assert.Contains("The tourist finds stairs leading down into the dark.", menu);

			string next = p.Do("click Next Level", "wait 2", "screen");
			// CurrentLevel counts from 1; the save's level index counts from 0.
			Assert.Equal(2, LevelBuilder.Instance().CurrentLevel);
			Assert.False(GameController.Instance().Paused);
			Assert.DoesNotContain("You Found the Exit!", next);
			Assert.Contains("Button \"Save & Quit\"", next);
		}
	}

	[Fact]
	public void ShopOnTheResultsLeadsToTheShopAndADeeperLevelTellsOneOfItsWayDownTexts()
	{
		// Index 5 is level 6. The potions let the Walker revive him as often as he dies.
		PlayerData save = NewSave(5, 0, 900);
		save.numPotions = 9;
		using (Play p = Start(save, 2))
		{
			Begin(p);
			Vector3 key = Walker.Place(p, "Key(Clone)"), exit = Walker.Place(p, "Exit", true);
			Walker.To(p, key);
			Walker.To(p, exit);
			string menu = p.Do("wait 1", "screen");
			Assert.Contains("Label \"Going further down\"", menu);
			// The way-down text is one of three.
			Assert.Matches("The air gets colder as the tourist goes down.|Somewhere below, something rattles.|The walls are covered in strange carvings.", menu);

			string shop = p.Do("click Shop", "wait 1", "screen");
			Assert.Contains("Label \"SHOP\"", shop);
			Assert.DoesNotContain("You Found the Exit!", shop);
			p.Do("click Next Level", "wait 2");
			// Level 6 is finished, so after the shop comes level 7.
			Assert.Equal(7, LevelBuilder.Instance().CurrentLevel);
		}
	}

	[Fact]
	public void SaveAndQuitAsksThenKeepsTheLevelAndTheFinishedLevelsPointsForTheNextStart()
	{
		using (Play p = Start(NewSave(5, 0, 700), 8))
		{
			Assert.Contains("Label \"Welcome to the Temple\"", p.Screen());
			Begin(p);
			Assert.Equal(6, LevelBuilder.Instance().CurrentLevel);
			// into the next room (the first built after the entry: on this level (seed 8) no skeleton or trap is in it)
			Walker.To(p, Walker.Places(p, "LevelPart")[1]);
			Assert.True(Player.score > 700);

			Assert.Contains("Label \"Do you really want to quit?\"", p.Do("click Save & Quit", "wait 1", "screen"));
			Assert.True(GameController.Instance().Paused);
			string back = p.Do("click No", "wait 1", "screen");
			Assert.False(GameController.Instance().Paused);
			Assert.DoesNotContain("Quitting", back);
			Assert.Contains("Button \"Save & Quit\"", back);

			p.Do("click Save & Quit", "wait 1", "click Yes", "frames 2");
			// Scene 2 is the main menu.
			Assert.Equal(2, Engine.loadedLevel);
			PlayerData saved = PlayerPreferences.LoadPlayerData(0);
			// The level index and score stay as saved at the start: the points of the unfinished
			// level are not kept.
			Assert.Equal(new int[] { 5, 700 }, new int[] { saved.currentLevel, saved.score });
			p.Do("quit");

			using (Play again = Explore(p.Restart(Builds.TempleTour())))
			{
				Assert.Contains("Label \"Welcome to the Temple\"", again.Do("screen"));
				again.Do("click START", "wait 2");
				Assert.Equal(6, LevelBuilder.Instance().CurrentLevel);
				// The score after START, less what this level has brought so far, is the saved
				// 700.
				Assert.Equal(700, Player.score - GameController.Instance().GetReceivedPoints());
			}
		}
	}

	[Fact]
	public void WithGoldTheNextStartOpensTheShopBeforeTheSavedLevel()
	{
		using (Play p = Start(NewSave(12, 80, 0)))
		{
			string shop = p.Screen();
			Assert.Contains("Label \"SHOP\"", shop);
			Assert.Contains("Label \"Gold: 80\"", shop);
			p.Do("click Next Level", "wait 2");
			// Index 12 is level 13's save, and the gold sends the game to the shop first.
			Assert.Equal(13, LevelBuilder.Instance().CurrentLevel);
		}
	}

	[Fact]
	public void TheGoldenSkullStandsForTheKeyOnLevel25AndTheWayGoesUpAfterIt()
	{
		// Index 24 is level 25. The spare items keep pits, snakes and deaths from ending the walk.
		PlayerData save = NewSave(24, 0, 5000);
		save.numPotions = 9;
		save.numFlashBatteries = 9;
		save.numGrapplingHooks = 9;
		// on this level (seed 10) he comes into the pillar's room from the north: the skull must fly to him from any side
		using (Play p = Start(save, 10))
		{
			Begin(p);
			Assert.Empty(Walker.Places(p, "Key(Clone)"));
			Walker.To(p, Walker.Place(p, "SkullPillar"));
			Assert.True(GameController.Instance().Paused);
			int score = Player.score;
			// The wait covers the skull's flight before its pop-up.
			string skull = p.Do("wait 8", "screen");
			Assert.Contains("Label \"The Golden Skull\"", skull);
			Assert.Contains("Label \"You found the Golden Skull!\"", skull);
			Assert.Equal(score + 1000, Player.score);
			Assert.True(TouristController.Instance().HasKey);

			p.Do("click OK", "wait 1");
			Assert.False(GameController.Instance().Paused);
			Walker.To(p, Walker.Place(p, "Exit", true));
			string menu = p.Do("wait 1", "screen");
			Assert.Contains("Label \"You Found the Exit!\"", menu);
			Assert.Contains("Label \"Going up\"", menu);
			Assert.Contains("With the Golden Skull in his bag, the tourist heads back up.", menu);
		}
	}

	[Theory]
	[InlineData(10000, "New High Score")]
	[InlineData(1000000, "Your Score")]
	public void TheLastExitShowsTheScoreAndContinueStartsAgainWithItemsAndGold(int highScore, string headline)
	{
		// the high score is what an earlier game's score reached
		PlayerData save = NewSave(49, 0, highScore);
		// Saving with score = highScore records it as the high score; reloading brings it back
		// before the score is set for this game.
		PlayerPreferences.SavePlayerData(save, false);
		save = PlayerPreferences.LoadPlayerData(0);
		// 20000 plus the last exit's 10000 passes 10000 but not 1000000, which picks the headline.
		save.score = 20000;
		save.numPotions = 9;
		save.numFlashBatteries = 9;
		save.numGrapplingHooks = 9;
		using (Play p = Start(save, 5))
		{
			Begin(p);
			Vector3 exit = Walker.Place(p, "Exit", true);
			Walker.To(p, Walker.Place(p, "Key(Clone)"));
			// Entering the exit's room adds its own points, so the score is read there, before the
			// exit's bonus.
			Walker.To(p, Walker.RoomOf(p, exit));
			int score = Player.score;
			Walker.To(p, exit);
			string final = p.Do("wait 1", "screen");
			Assert.Contains("Label \"You Made It!\"", final);
			Assert.Equal(score + 10000, Player.score);
			Assert.Contains("Label \"" + headline + "\"", final);
			Assert.Contains("Label \"" + Player.score + "\"", final);
			Assert.Equal(Math.Max(highScore, Player.score), PlayerPreferences.LoadPlayerData(0).highScore);

			PlayerData before = Player;
			p.Do("click Continue", "wait 2");
			// Continue starts over at level 1, keeping items, gold and score.
			Assert.Equal(1, LevelBuilder.Instance().CurrentLevel);
			Assert.False(GameController.Instance().Paused);
			Assert.Equal(new int[] { before.gold, before.numPotions, before.numFlashBatteries, before.numGrapplingHooks, before.score },
				new int[] { Player.gold, Player.numPotions, Player.numFlashBatteries, Player.numGrapplingHooks, Player.score - GameController.Instance().GetReceivedPoints() });
		}
	}

	[Fact]
	public void AnAchievementShowsItsBoxWithPictureAndTextOnEveryScene()
	{
		using (Play p = new Play(Builds.TempleTour()))
		{
			p.Do("wait 5", "key Space", "frames 2", "click OK");
			// The name is what the screen listing shows for the texture.
			Texture badge = new Texture2D(256, 256, TextureFormat.ARGB32, false);
			badge.name = "badge";
			AchievementViewerGUI viewer = (AchievementViewerGUI)UnityEngine.Object.FindObjectOfType(typeof(AchievementViewerGUI));
			viewer.SetCurrentAchievement("explorer", "You entered the temple.", badge);
			// The array is filled in order: the main menu first, then the game scene after
			// Explore.
			foreach (string screen in new string[] { p.Do("frames 1", "screen"), p.Do("click Explore", "wait 7", "screen") })
			{
				Assert.Contains("Label \"Achievement Unlocked\"", screen);
				// The picture is drawn at full size, 256 × 256, at (220, 940).
				Assert.Contains("Texture \"badge\" (220, 940, 256, 256)", screen);
				Assert.Contains("Label \"You entered the temple.\"", screen);
			}
			// Scene 3 is the game scene.
			Assert.Equal(3, Engine.loadedLevel);

			// no picture, or no id: no box
			viewer.SetCurrentAchievement("explorer", "Without a picture", null);
			Assert.DoesNotContain("Achievement Unlocked", p.Do("frames 1", "screen"));
			viewer.SetCurrentAchievement("", "Without an id", badge);
			Assert.DoesNotContain("Achievement Unlocked", p.Do("frames 1", "screen"));
		}
	}
}
