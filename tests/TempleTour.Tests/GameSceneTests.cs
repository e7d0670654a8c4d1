using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// A new game in "GameMainScene", and the HUD with its menus and tutorials.
// Seed 1 builds level 1 with the entry room at (240, 240), its door to the south and a skeleton in the room beyond;
// seed 15 builds the same, without the floor vines of seed 1's room beyond (their pop-up would come first).
public class GameSceneTests
{
	// from the start, past the logo and the main menu, to the game scene
	static Play ToGame(int seed = 1)
	{
		Play p = new Play(Builds.TempleTour(), seed);
		// The ten seconds pass the logo without a key.
		p.Do("wait 10", "click OK", "click Explore", "wait 7");
		Assert.Equal(3, Engine.loadedLevel);
		return p;
	}

	static int Count(string screen, string line)
	{
		// Escaping matches brackets and quotes literally. Matches are counted without overlap.
		return Regex.Matches(screen, Regex.Escape(line)).Count;
	}

	[Fact]
	public void ANewGameTellsTheStoryThenStartBuildsLevelOne()
	{
		using (Play p = ToGame(15))
		{
			string story = p.Screen();
			Assert.Contains("Label \"Welcome to the Temple\"", story);
			Assert.Contains("Button \"START\"", story);
			Assert.DoesNotContain("SHOP", story);
			// M toggles only between the HUD and the mini-map: over the story it shows neither
			Assert.DoesNotContain("Save & Quit", p.Do("key M", "wait 1", "screen"));

			p.Do("click START", "wait 2");
			Assert.Equal(11, Count(p.Do("objects Room"), "[Room]"));
			// z 245 is halfway between the entry (240, 240) and the room at (240, 250).
			Assert.Contains("Door [Door] (240, 1.5, 245)", p.Do("objects Door"));
			Assert.Contains("ExitDoor [Door]", p.Do("objects Door"));
			Assert.Contains("Chest(Clone) [Chest]", p.Do("objects Chest"));
			Assert.Contains("Tourist [Player] (240, 0, 240)", p.Do("objects Tourist"));
			Assert.Contains("Entry(Clone) [Untagged] (240, 0, 235)", p.Do("objects Entry"));

			// the level number grows in the middle of the screen over the first tutorial pop-up
			string start = p.Screen();
			// Two textures for the level number while it grows.
			Assert.Equal(2, Count(start, "Texture \"levelNumbers "));
			Assert.Contains("Label \"Moving Around\"", start);
			Assert.Contains("Label \"Click on the floor to walk there. Find the key, then the exit.\"", start);

			// OK resumes the game: the HUD comes back and the tourist walks; in the next room a skeleton's pop-up shows
			string hud = p.Do("click OK", "wait 1", "screen");
			Assert.DoesNotContain("Moving Around", hud);
			Assert.Contains("Button \"Save & Quit\"", hud);
			// The first click stops him at the door, and the second takes him through.
			p.Do("walk 240 250", "wait 2", "walk 240 250", "wait 2");
			Assert.Contains("Label \"Skeletons\"", p.Screen());
		}
	}

	[Fact]
	public void TheHudCountsShowsTheInventoryUsesACompassAndAMapPartAndTheTutorialCanBeSwitchedOff()
	{
		using (Play p = ToGame())
		{
			p.Do("click START", "wait 2", "click Show Tutorial", "click OK", "wait 1");
			string hud = p.Screen();
			// At 0 points each counter shows two textures.
			Assert.Equal(2, Count(hud, "Texture \"pointCounterNumbers "));
			Assert.Equal(2, Count(hud, "Texture \"goldCounterNumbers "));
			Assert.DoesNotContain("hookIcon", hud);

			// hovering a HUD button explains it; a click on the inventory button slides the six counters in
			Assert.Contains("Label \"Shows which items you have.\"", p.Do("mouse 1516 460", "screen"));
			string inventory = p.Do("click 1516 460", "wait 2", "screen");
			foreach (string icon in new string[] { "hook", "flash", "map", "compass", "gem", "potion" })
				Assert.Matches("Texture \"" + icon + "Icon\" \\(135\\d, ", inventory);
			Assert.Equal(6, Count(inventory, "Box \"PointsBox\" (131"));
			// an item hovered explains itself; its help goes with the inventory, which M closes for the mini-map
			Assert.Contains("Label \"Saves you from a pit trap.\"", p.Do("mouse 1450 1130", "screen"));
			Assert.DoesNotContain("pit trap", p.Do("key M", "wait 1", "screen"));
			p.Do("click X", "wait 1", "click 1516 460", "wait 2");

			// three compasses of the standard equipment: one turns the compass on; its needle points to the key (-10, 30 away)
			Assert.Contains("Label \"(3)\"", hud);
			Assert.DoesNotContain("Button \"Activate\"", p.Do("click Activate", "wait 1", "screen"));
			Assert.Contains("Key(Clone) [Key] (230, 0, 270)", p.Do("objects Key"));
			// The needle is 1 from the tourist at (240, 240), pointing along (-10, 30) / √1000 ≈
			// (-0.32, 0.95).
			Assert.Contains("CompassNeedle [Untagged] (239.68, 0, 240.95)", p.Do("objects CompassNeedle"));

			// each room entered gives 10 points: the point counter shows two digits
			p.Do("walk 241 241", "wait 3");
			// At 10 points one more texture shows the second digit.
			Assert.Equal(3, Count(p.Screen(), "Texture \"pointCounterNumbers "));

			// the mini-map asks for a map part, then shows the room visited; X closes it
			string ask = p.Do("key M", "wait 1", "screen");
			Assert.Contains("Box \"Mini Map\"", ask);
			Assert.Contains("Label \"This consumes a map piece.\"", ask);
			string map = p.Do("click Activate Map", "wait 1", "screen");
			// Only the one room visited is drawn.
			Assert.Equal(1, Count(map, "Texture \"miniMapRoom\""));
			Assert.Contains("Texture \"miniMapTourist\"", map);
			Assert.Contains("Label \"Click a room to Teleport\"", map);
			string closed = p.Do("click X", "wait 1", "screen");
			Assert.DoesNotContain("Mini Map", closed);
			Assert.Contains("Button \"MapButton\"", closed);

			// with the tutorial switched off, the skeleton in the next room brings no pop-up
			p.Do("walk 240 250", "wait 2", "walk 240 250", "wait 2");
			Assert.DoesNotContain("Skeletons", p.Screen());
		}
	}
}
