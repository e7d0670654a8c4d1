using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// Dangers (pit traps, the snake monster, arrow traps, skeletons) and the Game Over screen.
// Pits and snakes come from level 2 on, so those tests start a game saved at level 2: with seed 202 the way
// to its pit room (230, 260) goes west and north five rooms; with seed 229 the way to its snake room (240, 290)
// goes west one room, north five and east one. Seeds 560 and 1 build level 1 with an arrow trap in the room
// south of the entry and a skeleton in the room north of it.
public class DangerTests
{
	/// <summary>
	/// Floor points as "x z". Each is walked for one second; the last is given twice.
	/// </summary>
	static readonly string[] ToThePit = { "240 246", "240 250", "234 250", "230 251", "224 250", "220 250", "220 256", "220 260", "226 260", "226 260" };
	static readonly string[] ToTheSnake = { "234 240", "230 240", "230 246", "230 250", "230 256", "230 260", "230 266", "230 270", "230 276", "230 280", "230 286", "230 290", "236 290", "236 290" };

	// the start on a saved game at level (index) 'level' with the saved values given ("numPotions\t0"), tutorials off
	static Play Start(int seed, int level, params string[] saved)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "templetour-" + Guid.NewGuid().ToString("N") + ".txt");
		// The prefs file holds tab-separated key and value lines; "player0\t1" marks a saved
		// player.
		List<string> lines = new List<string> { "player0\t1", "player0_currentLevel\t" + level };
		foreach (string s in saved) lines.Add("player0_" + s);
		File.WriteAllLines(prefs, lines);
		Play p = new Play(Builds.TempleTour(), seed, prefs);
		// The ten seconds pass the start-up and the logo without a key.
		p.Do("wait 10", "click OK", "click Explore", "wait 7", "click START", "wait 2", "click Show Tutorial", "click OK", "wait 1");
		// CurrentLevel counts from 1, the saved index from 0.
		Assert.Equal(level + 1, LevelBuilder.Instance().CurrentLevel);
		return p;
	}

	static void Walk(Play p, string[] route)
	{
		foreach (string point in route) p.Do("walk " + point, "wait 1");
	}

	// where the tourist stands (to a few centimetres)
	static void At(float x, float z)
	{
		Vector3 at = Tourist.transform.position;
		// The tolerance is 0.05 on each axis.
		Assert.True(Math.Abs(at.x - x) < 0.05f && Math.Abs(at.z - z) < 0.05f, "the tourist is at " + at);
	}

	static PlayerData Player { get { return GameController.Instance().CurrentPlayer; } }
	static TouristController Tourist { get { return TouristController.Instance(); } }

	[Fact]
	public void AHookPullsHimOutOfThePitAndABatteryMakesTheSnakeAPhoto()
	{
		using (Play p = Start(202, 1))
		{
			// he falls in and throws his one hook: 100 points besides the six rooms' 10 each
			Walk(p, ToThePit);
			Assert.True(Tourist.IsTrapped());
			Assert.Equal(0, Player.numGrapplingHooks);
			// Six rooms at 10 points make 60, plus 100 for the escape.
			Assert.Equal(60 + 100, Player.score);
			// The hook lies at the pit room's centre, (230, 260).
			Assert.Contains("GrapplingHook(Clone) [Untagged] (230, 0, 260)", p.Do("objects GrapplingHook"));

			// and climbs out where he fell; the HUD comes back
			p.Do("wait 2.5");
			Assert.False(Tourist.IsTrapped());
			At(229.8f, 260f);
			Assert.Contains("Button \"Save & Quit\"", p.Screen());
		}

		using (Play p = Start(229, 1))
		{
			// it comes down on him: a battery goes for the flash, and 100 points besides the eight rooms' 10 each
			Walk(p, ToTheSnake);
			Assert.True(Tourist.IsTrapped());
			Assert.Equal(1, Player.numFlashBatteries);
			Assert.Equal(80 + 100, Player.score);
			// The listing shows the snake once the battery is spent.
			Assert.Contains("SnakeGraphics", p.Do("objects SnakeGraphics"));

			// he photographs it as it comes down: a monster's photo and subtitle, then he may go on
			string photo = p.Do("wait 4", "screen");
			// The article matches the first letter ("A" before a consonant, "An" before a vowel).
			// Next come lower-case words and one of eight nouns, at x 400 to 499 and y 970.
			Assert.Matches("Label \"(A [^aeiou]|An [aeiou])[a-z ]+ (Snake|Monster|Dragon|Reptile|Serpent|Animatronic|Beast|Horror)\" \\(4\\d\\d, 970,", photo);
			Assert.False(Tourist.IsTrapped());
			Assert.False(Tourist.IsDead());
		}
	}

	[Fact]
	public void WithoutAHookOrABatteryItIsGameOverThenQuitOrTryAgain()
	{
		using (Play p = Start(202, 1, "numGrapplingHooks\t0", "numPotions\t0"))
		{
			Walk(p, ToThePit);
			string over = p.Do("wait 1", "screen");
			Assert.Contains("Label \"Game Over\"", over);
			Assert.Contains("Button \"Quit\"", over);
			// With no potions there is no Potion button, and Quit is offered instead.
			Assert.DoesNotContain("Potion", over);
			p.Do("click Quit", "wait 1");
			// Quit leads to the main menu, scene 2.
			Assert.Equal(2, Engine.loadedLevel);
			Assert.Contains("Button \"Explore\"", p.Screen());
		}

		using (Play p = Start(229, 1, "numFlashBatteries\t0", "numPotions\t0"))
		{
			Walk(p, ToTheSnake);
			// it eats him: he ends up in its jaw, and then it is Game Over
			p.Do("wait 3.5");
			Assert.Equal("LowerJaw", Tourist.transform.parent.name);
			Assert.DoesNotContain("Game Over", p.Screen());
			Assert.Contains("Label \"Game Over\"", p.Do("wait 3", "screen"));
			// This is eight rooms at 10 points, with no bonus without a battery.
			Assert.Equal(80, Player.score);

			// Try Again: the score goes, the levels start over from the shop
			string shop = p.Do("click Try Again", "wait 1", "screen");
			Assert.Contains("Label \"SHOP\"", shop);
			Assert.Contains("Button \"Next Level\"", shop);
			Assert.Equal(0, Player.score);
			// After Try Again the level is 0, because the shop comes before level 1.
			Assert.Equal(0, LevelBuilder.Instance().CurrentLevel);
		}
	}

	[Fact]
	public void ArrowsFlyOnlyWhileHeIsInTheirRoomAndOneOnTheirLineKillsHim()
	{
		using (Play p = Start(560, 0))
		{
			// The arrows start at x 244.5 and fly along z = 230.
			Assert.Contains("ArrowStart [Untagged] (244.5, 1, 230)", p.Do("objects Arrow"));
			Assert.Contains("0 objects", p.Do("wait 2", "objects Arrow("));

			// in the room but beside their line: they fly past him
			p.Do("walk 240 234", "wait 1", "walk 240 234", "wait 0.3");
			// He stands at z 234, so the arrow at z 230 passes 4 beside him.
			Assert.Contains("Arrow(Clone) [Untagged] (239.17, 1, 230)", p.Do("objects Arrow("));
			p.Do("wait 2");
			Assert.False(Tourist.IsDead());

			// back in the entry room they stop
			p.Do("walk 240 238", "wait 1", "walk 240 238", "wait 1");
			Assert.Contains("0 objects", p.Do("objects Arrow("));

			// on their line one hits him: he falls and the Game Over screen comes
			p.Do("walk 240 230", "wait 3");
			Assert.True(Tourist.IsDead());
			Assert.Contains("Label \"Game Over\"", p.Do("wait 3", "screen"));
		}
	}

	[Fact]
	public void ASkeletonChasesHimOnceHeIsInSightItsBlowKillsHimThenItGoesBack()
	{
		using (Play p = Start(1, 0))
		{
			// at the door, more than 5 away, it does not see him
			p.Do("walk 240 246", "wait 2");
			// From (240, 246) the skeleton at (241.5, 251.5) is √32.5 ≈ 5.7 away, beyond its sight
			// of 5.
			Assert.Contains("Skeleton(Clone) [Skeleton] (241.5, 0, 251.5)", p.Do("objects Skeleton("));

			p.Do("walk 240 247", "wait 0.5");
			// From (240, 247) it is √22.5 ≈ 4.74 away, in sight, and it has started toward him.
			Assert.Contains("Skeleton(Clone) [Skeleton] (241.21, 0, 250.65)", p.Do("objects Skeleton("));
			p.Do("wait 2.5");
			Assert.True(Tourist.IsDead());
			Assert.Contains("Label \"Game Over\"", p.Do("wait 2.5", "screen"));
			Assert.Contains("Skeleton(Clone) [Skeleton] (241.19, 0, 250.59)", p.Do("wait 3", "objects Skeleton("));
		}
	}

	[Fact]
	public void GameOverShowsScoreAndHighScoreAndAPotionBringsHimBackWhereHeWas()
	{
		using (Play p = Start(202, 1, "numGrapplingHooks\t0", "highScore\t500"))
		{
			Walk(p, ToThePit);
			string over = p.Do("wait 1", "screen");
			// The 60 is six rooms at 10 points each.
			Assert.Contains("Label \"Your Score: 60\"", over);
			Assert.Contains("Label \"Highscore: 500\"", over);
			Assert.Contains("Button \"Try Again\"", over);
			// While a potion is left, Quit is not offered.
			Assert.DoesNotContain("Quit", over);

			p.Do("click Potion", "wait 1");
			Assert.Equal(0, Player.numPotions);
			// He comes back at (220, 260), the centre of the room he came from before the pit
			// room.
			At(220f, 260f);
			Assert.Contains("Button \"Save & Quit\"", p.Screen());

			// the pit has sprung: walking over it again is safe
			p.Do("walk 226 260", "wait 1", "walk 226 260", "wait 1");
			Assert.False(Tourist.IsTrapped());
			At(226f, 260f);
		}
	}

	[Fact]
	public void AGuardianAngelRevivesHimBeforeAPotionIsOffered()
	{
		using (Play p = Start(202, 1, "numGrapplingHooks\t0", "guardianAngelLevel\t1"))
		{
			Assert.Equal(1, Tourist.RevivesLeft);
			Walk(p, ToThePit);
			string over = p.Do("wait 1", "screen");
			Assert.Contains("Button \"Revive\"", over);
			Assert.DoesNotContain("Potion", over);

			p.Do("click Revive", "wait 1");
			Assert.Equal(0, Tourist.RevivesLeft);
			// The revive leaves the default potion untouched.
			Assert.Equal(1, Player.numPotions);
			At(220f, 260f);
			Assert.False(Tourist.IsTrapped());
		}
	}
}
