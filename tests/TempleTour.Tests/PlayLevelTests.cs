using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Walking through the level's rooms, collecting, and what a pause holds still.
// Seed 39 builds level 1 with the entry room at (240, 240), south of it (240, 230), then west (+x) (250, 230);
// seed 371 builds the same three rooms, with floor vines at (254, 230).
// Seed 353 builds level 1 without a skeleton: the entry room at (240, 240) leads east (-x) to (230, 240), north to
// (230, 260), to the key's room (220, 260), north to (220, 290), east to (210, 290), south to (210, 280) and east to
// the exit room (200, 280).
// Seed 708: the entry room at (240, 240) leads east (-x) to (230, 240) and (220, 240), south to (220, 230), to the
// key's room (210, 230), north to (210, 250) and west (+x) to the chest at (220, 254) in (220, 250).
public class PlayLevelTests
{
	// a new game from the start (or from a saved game), START (or the shop's Next Level), then OK on the first pop-up
	static Play Begin(int seed, string prefs = null, bool tutorials = true)
	{
		Play p = new Play(Builds.TempleTour(), seed, prefs);
		// The scene list needs this sequence to get from start to the shop or the START screen.
		p.Do("wait 5", "key Space", "frames 2", "click OK", "click Explore", "wait 7");
		// A saved game past level 1 lands in the shop, which has Next Level instead of START.
		p.Do(p.Screen().Contains("Button \"Next Level\"") ? "click Next Level" : "click START", "wait 2");
		if (!tutorials) p.Do("click Show Tutorial");
		p.Do("click OK", "wait 1");
		return p;
	}

	// a saved game: "key=value" for player 0
	static string Saved(params string[] values)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "templetour-" + Guid.NewGuid().ToString("N") + ".txt");
		string[] lines = new string[values.Length + 1];
		// The first line marks player 0 as saved. Each "key=value" becomes
		// "player0_key<TAB>value", so "gold=1000" is written as "player0_gold\t1000".
		lines[0] = "player0\t1";
		for (int i = 0; i < values.Length; i++) lines[i + 1] = "player0_" + values[i].Replace('=', '\t');
		File.WriteAllLines(prefs, lines);
		return prefs;
	}

	static Vector3 At { get { return TouristController.Instance().transform.position; } }
	static PlayerData Player { get { return GameController.Instance().CurrentPlayer; } }

	// walks to (x, z) as a player would: clicks the floor there and rests the mouse below the screen's middle;
	// when a pop-up stops him on the way, keeps its text, clicks OK and clicks the floor again
	static string Go(Play p, float x, float z)
	{
		string popups = "";
		// Up to five tries: each pop-up met on the way uses one try.
		for (int i = 0; i < 5; i++)
		{
			p.Do("walk " + x + " " + z, "mouse 800 600", "wait 1");
			string screen = p.Screen();
			if (screen.Contains("Button \"OK\""))
			{
				popups += screen;
				p.Do("click OK", "wait 0.5");
				continue;
			}
			// Close enough is under 0.5 squared, about 0.71 units from the target.
			if ((At.x - x) * (At.x - x) + (At.z - z) * (At.z - z) < 0.5f) return popups;
		}
		// Assert.Fail throws, so the return after it is never reached.
		Assert.Fail("the tourist did not reach " + x + ", " + z + " but stands at " + At);
		return popups;
	}

	// from room to room (their centres, x and z in turn) through the doors between them: up to each door, which
	// opens as he reaches it, then 2 beyond it; a room entered and left through walls side by side keeps him off its middle
	static string Through(Play p, params float[] rooms)
	{
		string popups = "";
		// Pairs of numbers are one room each. Each step goes from the room at i − 2 to the room at
		// i.
		for (int i = 2; i + 1 < rooms.Length; i += 2)
		{
			// Room centres are 10 apart, so dx and dz form a unit step. From (240, 240) to (230,
			// 240), dx is −1, and he goes to 236.2 (short of the door at 235) and then to 233.
			float ax = rooms[i - 2], az = rooms[i - 1], dx = (rooms[i] - ax) / 10, dz = (rooms[i + 1] - az) / 10;
			popups += Go(p, ax + dx * 3.8f, az + dz * 3.8f);
			popups += Go(p, ax + dx * 7, az + dz * 7);
		}
		return popups;
	}

	// presses or moves the mouse where the floor point (x, 0, z) shows through the main camera (as "walk" aims)
	static void Aim(Play p, string command, float x, float z)
	{
		// WorldToScreenPoint counts y from the bottom, as the mouse commands do.
		Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, 0, z));
		p.Do(command + " " + s.x + " " + s.y);
	}

	// the coins lying on the floor (x, z), by their graphics as "objects Coin" lists them (a coin picked up drops its graphics)
	static Vector3[] Coins(Play p)
	{
		MatchCollection found = Regex.Matches(p.Do("objects Coin"), @"CoinGraphics \[Untagged\] \(([-\d.]+), 1, ([-\d.]+)\)");
		Vector3[] coins = new Vector3[found.Count];
		for (int i = 0; i < found.Count; i++)
			coins[i] = new Vector3(float.Parse(found[i].Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), 0, float.Parse(found[i].Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
		return coins;
	}

	static int Count(string listed, string text) { return Regex.Matches(listed, Regex.Escape(text)).Count; }

	static void Near(float expected, float actual, float within = 0.2f) { Assert.InRange(actual, expected - within, expected + within); }

	[Fact]
	public void ClickingTheFloorWalksHimThroughDoorsAndEachNewRoomScoresAndShowsOnTheMiniMap()
	{
		using (Play p = Begin(39))
		{
			Assert.Equal(0, Player.score);
			// the click shows the target ring; he turns to it and walks; the first room entered gives 10 points
			Assert.Contains("TargetCursor", p.Do("walk 242 243", "frames 2", "objects TargetCursor"));
			// From (240, 240) the target (242, 243) lies along about (0.55, 0.83), so both parts
			// are above 0.5.
			Assert.True(TouristController.Instance().transform.forward.x > 0.5f && TouristController.Instance().transform.forward.z > 0.5f);
			p.Do("wait 1");
			Near(242, At.x, 0.35f);
			Near(243, At.z, 0.35f);
			Assert.Equal(10, Player.score);
			// the room's camera area holds the camera at the room's view; out of it, in a corner, the camera follows him
			Near(240, Camera.main.transform.position.x, 0.05f);
			Near(233, Camera.main.transform.position.z, 0.05f);
			Go(p, 244.2f, 244.2f);
			// Outside the camera area it keeps the same offset: (244.2, 244.2) gives (244.2,
			// 237.2).
			Near(244.2f, Camera.main.transform.position.x);
			Near(237.2f, Camera.main.transform.position.z);

			// south into the next room (its door stands open: the mouse passed over it at START); the door west opens as he reaches it
			Go(p, 240, 236);
			Go(p, 240, 233);
			Assert.Equal(20, Player.score);
			// Walking south, he faces −z; the check is to one decimal place.
			Assert.Equal(-1, TouristController.Instance().transform.forward.z, 1);
			// A closed door stands at y 1.5, and an opened one sinks to −1.5.
			Assert.Contains("Door [Door] (245, 1.5, 230)", p.Do("objects Door"));
			Go(p, 243.8f, 230);
			Assert.Contains("Door [Door] (245, -1.5, 230)", p.Do("objects Door"));
			Go(p, 247, 230);
			Assert.Equal(30, Player.score);
			// back into a room already visited: no more points
			Go(p, 243, 230);
			Go(p, 240, 233);
			Assert.Equal(30, Player.score);

			// a door under the mouse opens while he stands: back west, the door in the south wall of (250, 230)
			Go(p, 243.8f, 230);
			Go(p, 247, 230);
			Assert.Contains("Door [Door] (250, 1.5, 235)", p.Do("objects Door"));
			Vector3 standing = At;
			Vector3 door = Camera.main.WorldToScreenPoint(new Vector3(250, 2, 235));
			p.Do("mouse " + door.x + " " + door.y, "wait 1");
			Assert.Contains("Door [Door] (250, -1.5, 235)", p.Do("objects Door"));
			// Opening a door by pointing at it does not move him.
			Assert.Equal(standing, At);
			Assert.Equal(30, Player.score);

			// the mini-map (a map part activates it) shows the three rooms visited
			string map = p.Do("key M", "wait 1", "click Activate Map", "wait 1", "screen");
			Assert.Equal(3, Count(map, "Texture \"miniMapRoom\""));
			Assert.Equal(2, Player.numMaps);
		}
	}

	[Fact]
	public void AClickWhereNoFloorIsDoesNothingAndAWallStopsHim()
	{
		using (Play p = Begin(39))
		{
			// east of the entry room there is no room: the click finds no floor, shows no ring and he stays
			p.Do("walk 233 240", "frames 1");
			Assert.DoesNotContain("TargetCursor", p.Do("objects TargetCursor"));
			p.Do("wait 1");
			Assert.Equal(new Vector3(240, 0, 240), At);
			Assert.Equal(0, Player.score);

			// the floor of the room west of the wall: he walks to the wall (x 245, half a unit thick) and stops there, idle
			p.Do("walk 248 240", "wait 1");
			// The wall's face is at 244.75 (245 less half its thickness); he stops 0.4 before it.
			Near(244.35f, At.x, 0.05f);
			Near(240, At.z, 0.05f);
			Assert.Equal("idle", TouristController.Instance().graphics.animation.clip.name);
			p.Do("wait 1");
			Near(244.35f, At.x, 0.05f);
		}
	}

	[Fact]
	public void TheExitStaysLockedUntilHeHasPickedUpTheKey()
	{
		using (Play p = Begin(353))
		{
			// round the key in the middle of its room (220, 260), on to the exit room and up to the exit's door
			Through(p, 240, 240, 230, 240, 230, 250, 230, 260, 220, 260, 220, 270, 220, 280, 220, 290, 210, 290, 210, 280, 200, 280);
			Assert.Contains("Label \"Locked Exit\"", Go(p, 198, 280));
			Assert.False(TouristController.Instance().HasKey);
			Assert.Contains("ExitDoor [Door] (196.5, 1.5, 280)", p.Do("wait 1", "objects ExitDoor"));

			// back to the key: its pop-up, and the HUD shows it
			Through(p, 200, 280, 210, 280, 210, 290, 220, 290, 220, 280, 220, 270, 220, 260);
			Assert.Contains("Label \"Key\"", Go(p, 220, 260));
			Assert.True(TouristController.Instance().HasKey);
			Assert.Contains("Texture \"keySymbol\"", p.Screen());
			Assert.DoesNotContain("Key(Clone)", p.Do("objects Key"));

			// with the key the exit's door unlocks and sinks as he reaches it
			Through(p, 220, 260, 220, 270, 220, 280, 220, 290, 210, 290, 210, 280, 200, 280);
			// With the key, no pop-up meets him at the exit.
			Assert.Equal("", Go(p, 198, 280));
			Assert.Contains("ExitDoor [Door] (196.5, -1.5, 280)", p.Do("objects ExitDoor"));
		}
	}

	[Fact]
	public void CoinsAndAChestAddGoldAndARoomsCoinsDropOnce()
	{
		using (Play p = Begin(708))
		{
			// the entry room drops no coins; the next room's middle drops three, one by one from above
			Go(p, 241, 238);
			p.Do("wait 2");
			Assert.Empty(Coins(p));
			Go(p, 236, 240);
			Go(p, 230, 240);
			p.Do("wait 3");
			// Coins he already picked up on the way in count toward the three.
			Assert.Equal(3, Coins(p).Length + Player.gold);

			// each coin picked up is a gold piece; the first brings the gold pop-up
			Vector3[] coins = Coins(p);
			Assert.Contains("Label \"Gold\"", Go(p, coins[0].x, coins[0].z));
			Go(p, coins[1].x, coins[1].z);
			// The third coin may also lie on his way, so 2 or 3.
			Assert.InRange(Player.gold, 2, 3);
			Assert.Equal(3 - Player.gold, Coins(p).Length);
			// out of the coins' area and back: no more coins
			int left = Coins(p).Length, gold = Player.gold;
			Go(p, 234, 244);
			Go(p, 230, 240);
			p.Do("wait 3");
			// Only the coins he picked up have gone, and no new ones dropped.
			Assert.Equal(left - (Player.gold - gold), Coins(p).Length);

			// the chest beyond the key's room: its room's neighbour tells of it; it opens once, here with 30 to 70 gold
			string popups = Through(p, 230, 240, 220, 240, 220, 230, 210, 230, 210, 240, 210, 250, 220, 250);
			Assert.Contains("Label \"Treasure\"", popups);
			TreasureChest chest = (TreasureChest)UnityEngine.Object.FindObjectOfType(typeof(TreasureChest));
			Assert.False(chest.Triggered);
			int before = Player.gold;
			Go(p, 220, 253.1f);
			Assert.True(chest.Triggered);
			// 30 to 70 from the chest, plus up to 3 of the room's coins on the way.
			Assert.InRange(Player.gold - before, 30, 73);
			// (a coin or two of the room's may lie on the way)
			int after = Player.gold;
			Go(p, 220, 251);
			Go(p, 220, 253.1f);
			// A second visit gets no gold from the chest, only coins lying on the way.
			Assert.InRange(Player.gold - after, 0, 4);
			// the HUD's gold counter counts up to it: as many digit pieces as the number has digits, and the word
			Assert.Equal(after.ToString().Length + 1, Count(p.Do("wait 3", "screen"), "Texture \"goldCounterNumbers"));
		}
	}

	[Fact]
	public void AChestGivesAnItemWithItsPopUpOrGoldInsteadOfAGoldenItemAlreadyOwned()
	{
		// seed 172: the chest in (300, 230), reached round the key's room (270, 230), holds a compass
		float[] way = { 240, 240, 250, 240, 260, 240, 270, 240, 270, 230, 280, 230, 290, 230, 300, 230 };
		using (Play p = Begin(172))
		{
			Through(p, way);
			// A new game starts with 3 compasses.
			Assert.Equal(3, Player.numCompasses);
			int gold = Player.gold;
			Assert.Contains("Label \"Compass\"", Go(p, 300, 233.1f));
			Assert.Equal(4, Player.numCompasses);
			Assert.Equal(gold, Player.gold);
			Assert.Contains("Label \"(4)\"", p.Do("wait 1", "screen"));
		}
		// with the golden compass the same draw gives gold
		using (Play p = Begin(172, Saved("hasGoldenCompass=1")))
		{
			Through(p, way);
			int compasses = Player.numCompasses, gold = Player.gold;
			Assert.DoesNotContain("Label \"Compass\"", Go(p, 300, 233.1f));
			Assert.Equal(compasses, Player.numCompasses);
			// Instead of the compass, the chest gives 30 to 70 gold, plus up to 3 coins picked up
			// on the way.
			Assert.InRange(Player.gold - gold, 30, 73);
		}
	}

	[Fact]
	public void FloorVinesGiveCoinsOnlyWhileHeMovesInThem()
	{
		using (Play p = Begin(371, null, false))
		{
			Through(p, 240, 240, 240, 230, 250, 230);
			Go(p, 251, 229.2f);
			// into the vines at (254, 230), the mouse held there: standing in them finds nothing
			Aim(p, "hold", 253.6f, 229.6f);
			p.Do("wait 2");
			int gold = Player.gold;
			p.Do("wait 2");
			Assert.Equal(gold, Player.gold);
			Assert.Contains("VinesSparkle [Untagged] (254, 0.5, 230)", p.Do("objects VinesSparkle"));
			// moving to and fro in them, he finds their coins (each falls on him); then they sparkle no more
			for (int i = 0; i < 180; i++) Aim(p, "mouse", i % 2 == 0 ? 253.6f : 254.4f, i % 2 == 0 ? 229.6f : 230.4f);
			int found = Player.gold - gold;
			Assert.InRange(found, 1, 4);
			Assert.DoesNotContain("(254, 0.5, 230)", p.Do("objects VinesSparkle"));
			// Moving on in the emptied vines must find nothing more.
			for (int i = 0; i < 60; i++) Aim(p, "mouse", i % 2 == 0 ? 253.6f : 254.4f, i % 2 == 0 ? 229.6f : 230.4f);
			p.Do("release");
			Assert.Equal(gold + found, Player.gold);
		}
	}

	[Fact]
	public void WalkingIntoAVaseBreaksItIntoShardsAndACoinOrTwoWithTheGoldUpgrade()
	{
		// a saved game at level 10 (index 9), seed 13: a vase stands just inside the door to the room south of the entry
		foreach (int upgrade in new int[] { 0, 3 })
			using (Play p = Begin(13, Saved("currentLevel=9", "goldUpgradeLevel=" + upgrade), false))
			{
				Go(p, 240, 236.2f);
				Assert.Contains("Vase(Clone) [Trigger] (240, 0, 234)", p.Do("objects Vase"));
				// The shards appear within a few frames of his stepping into the vase.
				Assert.Contains("VaseShards(Clone)", p.Do("walk 240 232.7", "frames 5", "objects VaseShards"));
				p.Do("wait 0.5");
				Assert.DoesNotContain("Vase(Clone) [Trigger] (240, 0, 234)", p.Do("objects Vase"));
				Assert.Equal(upgrade == 3 ? 2 : 1, Player.gold);
			}
	}

	[Fact]
	public void TheMagicWellSellsAPotionOnceAndOnlyForEnoughGold()
	{
		// a saved game at level 17 (index 16), seed 461: the well stands at the east wall of the room south of the entry
		using (Play p = Begin(461, Saved("currentLevel=16", "gold=1000")))
		{
			Go(p, 240, 236);
			Assert.Contains("Label \"Magic Well\"", Go(p, 237.2f, 230.5f));
			string offer = p.Screen();
			Assert.Contains("Label \"but demands an offering.\"", offer);
			Assert.True(GameController.Instance().Paused);
			int potions = Player.numPotions;
			Assert.Contains("SpringParticles", p.Do("objects SpringParticles"));
			p.Do("click Pay 648", "wait 1");
			// 1000 − 648 = 352.
			Assert.Equal(352, Player.gold);
			Assert.Equal(potions + 1, Player.numPotions);
			Assert.False(GameController.Instance().Paused);
			Assert.DoesNotContain("SpringParticles", p.Do("objects SpringParticles"));
			// the well is spent: back into it, no offer
			Go(p, 238.5f, 232);
			Go(p, 237.2f, 230.5f);
			Assert.DoesNotContain("Magic Well", p.Screen());
		}
		using (Play p = Begin(461, Saved("currentLevel=16")))
		{
			Go(p, 240, 236);
			Go(p, 237.2f, 230.5f);
			string offer = p.Screen();
			Assert.Contains("Label \"but you don't have enough gold.\"", offer);
			Assert.DoesNotContain("Pay", offer);
			int potions = Player.numPotions;
			p.Do("click Leave", "wait 1");
			Assert.False(GameController.Instance().Paused);
			Assert.Equal(potions, Player.numPotions);
			Assert.Equal(0, Player.gold);
			// it stays full: back into it, it asks again
			p.Do("walk 238.5 232", "wait 0.3", "walk 237.2 230.5", "wait 0.5");
			Assert.Contains("Label \"but you don't have enough gold.\"", p.Screen());
		}
	}

	[Fact]
	public void WhileAPopUpOrMenuPausesTheGameTheTouristArrowsDoorsAndSkeletonsStandStill()
	{
		// seed 866: south of the entry an arrow trap's room (240, 230), south of it two skeletons in (240, 220)
		using (Play p = Begin(866))
		{
			Go(p, 240, 236);
			// on his way in, the arrow trap's pop-up stops him short and the trap shoots nothing
			p.Do("walk 240 232", "wait 1");
			Assert.Contains("Label \"Arrow Trap\"", p.Screen());
			Vector3 stopped = At;
			// The pop-up stops him with z above 234, short of the 232 he was walking to.
			Assert.True(stopped.z > 234);
			p.Do("wait 2");
			Assert.Equal(stopped, At);
			Assert.DoesNotContain("Arrow(Clone)", p.Do("objects Arrow"));
			// OK: he walks on to where he was going, and arrows fly across the room
			p.Do("click OK", "wait 1.2");
			Near(232, At.z, 0.35f);
			string flying = p.Do("objects Arrow(Clone)");
			Assert.Contains("Arrow(Clone)", flying);

			// the quit menu holds an arrow where it is until No
			p.Do("click Save & Quit");
			string held = p.Do("objects Arrow(Clone)");
			// Paused, one more second leaves every arrow where it was.
			Assert.Equal(held, p.Do("wait 1", "objects Arrow(Clone)"));
			// After No, two frames are enough for the arrows to move.
			Assert.NotEqual(held, p.Do("click No", "frames 2", "objects Arrow(Clone)"));

			// through the door south: the skeletons see him, and their pop-up holds them and a door under the mouse
			Go(p, 240, 226.5f);
			p.Do("walk 240 223.5", "wait 1");
			Assert.Contains("Label \"Skeletons\"", p.Screen());
			string skeletons = p.Do("objects Skeleton(Clone)");
			Vector3 door = Camera.main.WorldToScreenPoint(new Vector3(245, 2, 220));
			// The door under the mouse must stay shut while the pop-up holds the game.
			p.Do("mouse " + door.x + " " + door.y, "wait 1.5");
			Assert.Equal(skeletons, p.Do("objects Skeleton(Clone)"));
			Assert.Contains("Door [Door] (245, 1.5, 220)", p.Do("objects Door"));
			p.Do("click OK", "frames 15");
			Assert.NotEqual(skeletons, p.Do("objects Skeleton(Clone)"));
			Assert.Contains("Door [Door] (245, -1.5, 220)", p.Do("objects Door"));
		}
	}
}
