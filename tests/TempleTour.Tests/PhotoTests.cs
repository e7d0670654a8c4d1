using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// Photographing: artefacts, the flash and its cooldown, the photo menu and its combos.
// Seed 2760 builds level 1 with a statue at (250, 244) in the room east of the entry (240, 240) and,
// one door further south, skeletons at (251.5, 231.5) and (248.5, 228.5). Seed 9 builds it with a skeleton
// at (241.5, 221.5), two doors south of the entry. Subtitles are checked by their form, since the words
// already used are remembered for the whole program run.
public class PhotoTests
{
	// a new game from the start, with the tutorial pop-ups switched off
	static Play NewGame(int seed)
	{
		// Tutorials are off after this, so no tutorial pop-up stops a walk later on.
		Play p = new Play(Builds.TempleTour(), seed);
		p.Do("wait 10", "click OK", "click Explore", "wait 7", "click START", "wait 2", "click Show Tutorial", "click OK", "wait 1");
		// Scene 3 is where a level is played; the commands above must end there.
		Assert.Equal(3, Engine.loadedLevel);
		return p;
	}

	static PlayerData Player { get { return GameController.Instance().CurrentPlayer; } }

	// the subtitle under the photo in the middle of the screen
	static string Subtitle(string screen)
	{
		// The subtitle's rectangle is 740 by 200 at y 970, and its x can be anything from 400 to
		// 499. A photo counts as shown only if a label sits in that rectangle.
		Match m = Regex.Match(screen, "Label \"([^\"]*)\" \\(4\\d\\d, 970, 740, 200\\)");
		Assert.True(m.Success, "no photo is shown");
		return m.Groups[1].Value;
	}

	/// <summary>
	/// The article must agree with the next letter ("A s...", "An a..."). One of the fixed nouns
	/// must close the subtitle.
	/// </summary>
	const string Artefact = "^(A [^aeiou]|An [aeiou])[a-z -]+ (\\.\\.\\. Mask\\?|Face|Artefact|Antiquity|Relic|Rarity|Statue|Thing|Fragment|Souvenir|Figure|Sculpture)$";
	/// <summary>
	/// A name, then "the" with one lower-case word, then a capitalised title.
	/// </summary>
	const string Skeleton = "^[A-Z][a-z]+, the [a-z-]+ [A-Z][A-Za-z ]+$";

	[Fact]
	public void ClickingAnArtefactPhotographsItAndTheFlashStunsThenKillsSkeletonsForACombo()
	{
		using (Play p = NewGame(2760))
		{
			p.Do("walk 246 240", "wait 1", "walk 246 240", "wait 1");
			int score = Player.score;

			// a click on the statue: he turns to it and photographs it; its 10 points, the photo and its subtitle
			p.Do("walk 250 244", "wait 0.5");
			Assert.Equal(score + 10, Player.score);
			// From (246, 240) the statue at (250, 244) lies along about (0.71, 0.71), so x above
			// 0.3 shows he turned to it.
			Assert.True(TouristController.Instance().transform.forward.x > 0.3f);
			string photo = p.Screen();
			Assert.Matches(Artefact, Subtitle(photo));
			// The game stays paused while the photo is presented.
			Assert.True(GameController.Instance().Paused);

			// then it slides into the first of three places at the top, and the game goes on
			string strip = p.Do("wait 6.5", "screen");
			// The first slot is an 84-pixel frame at x 659 with the 64-pixel photo 10 pixels
			// inside it, at 669.
			Assert.Contains("Texture \"photoWhite\" (659, 20, 84, 84)", strip);
			Assert.Contains("Texture \"\" (669, 30, 64, 64)", strip);
			// The second slot would start at 763, 94 to the right, so it must still be empty.
			Assert.DoesNotContain("(763, 30, 64, 64)", strip);
			Assert.False(GameController.Instance().Paused);

			// at the door of the skeletons' room a tap on Space stuns the one in sight and photographs it; no battery is used
			p.Do("walk 250 236", "wait 0.5", "key Space", "wait 0.5");
			Assert.Matches(Skeleton, Subtitle(p.Screen()));
			// A tap only stuns, so both batteries are still there.
			Assert.Equal(2, Player.numFlashBatteries);

			// a step into their room and Space held: the charged flash kills both (+50 each) with one battery; the second one's photo
			p.Do("wait 6", "walk 249 233", "wait 0.3");
			score = Player.score;
			string log = p.Do("keydown Space", "wait 2", "keyup Space");
			Assert.Contains("Photo is Deadly!", log);
			Assert.Equal(1, Player.numFlashBatteries);
			// 2 kills × 50 = 100.
			Assert.Equal(score + 100, Player.score);
			Assert.Matches(Skeleton, Subtitle(p.Screen()));

			// three photos: an artefact and two skeletons make the Adventurer Combo, worth 75 points once it has shown
			string combo = p.Do("wait 4", "screen");
			Assert.Contains("Label \"Adventurer Combo\" (5, 144, 1595, 100)", combo);
			Assert.Contains("Label \"+ 75 points\" (5, 224, 1595, 100)", combo);
			p.Do("wait 7");
			// 100 for the kills and 75 for the combo; the combo is only added after its labels
			// have gone.
			Assert.Equal(score + 175, Player.score);
			Assert.DoesNotContain("Combo", p.Screen());
			// "Skeleton(" also matches the clones' names, so 0 means both skeletons are gone.
			Assert.Contains("0 objects", p.Do("objects Skeleton("));
		}
	}

	[Fact]
	public void APhotographedArtefactGivesNothingMoreAndTheFlashWaitsForItsCooldown()
	{
		using (Play p = NewGame(2760))
		{
			// The wait of 4 after the photo ends inside the flash's cooldown.
			p.Do("walk 246 240", "wait 1", "walk 246 240", "wait 1", "walk 250 244", "wait 4");
			int score = Player.score;
			TouristController tourist = TouristController.Instance();

			// the photo's cooldown (counted while the game runs) greys the flash button, and Space does nothing
			p.Do("key Space");
			Assert.False(tourist.IsPhotographing());
			Assert.Contains("Texture \"flashButtonDisabled\" (1452, 814, 128, 128)", p.Screen());
			// Two seconds later the cooldown is over and the button can be pressed again.
			Assert.Contains("RepeatButton \"FlashButton\" (1452, 814, 128, 128)", p.Do("wait 2", "screen"));

			// the statue again: he takes the photo, but it is not presented and gives no points
			p.Do("walk 250 244", "wait 0.2");
			Assert.True(tourist.IsPhotographing());
			string screen = p.Do("wait 1", "screen");
			Assert.Equal(score, Player.score);
			// No label in the subtitle's rectangle, so the repeated photo is not presented.
			Assert.DoesNotMatch("\\(4\\d\\d, 970, 740, 200\\)", screen);
			Assert.Contains("flashButtonDisabled", screen);
			Assert.False(GameController.Instance().Paused);
		}
	}

	[Fact]
	public void TheFlashButtonStunsOnAClickKillsWhenHeldAndWithoutABatteryOnlyStuns()
	{
		// the flash button's centre, (1516, 878) on the GUI, from the bottom of the screen
		using (Play p = NewGame(9))
		{
			p.Do("walk 240 236", "wait 1", "walk 240 236", "wait 1", "walk 240 226", "wait 0.5");
			int score = Player.score;
			// The screen is 1200 high and clicks count y from the bottom, so GUI y 878 becomes
			// 1200 − 878 = 322.
			Assert.DoesNotContain("Photo is Deadly!", p.Do("click 1516 322", "wait 0.5"));
			Assert.Matches(Skeleton, Subtitle(p.Screen()));
			Assert.Equal(2, Player.numFlashBatteries);
			Assert.Equal(score, Player.score);

			// A 2-second hold charges the deadly flash, which uses one battery and gives 50 for
			// the one skeleton.
			Assert.Contains("Photo is Deadly!", p.Do("wait 6", "hold 1516 322", "wait 2", "release"));
			Assert.Equal(1, Player.numFlashBatteries);
			Assert.Equal(score + 50, Player.score);
		}

		using (Play p = NewGame(9))
		{
			// starting position: no flash battery left
			PlayerData player = Player;
			player.numFlashBatteries = 0;
			// The changed data is set back on the controller so that the game plays with no
			// batteries.
			GameController.Instance().CurrentPlayer = player;

			p.Do("walk 240 236", "wait 1", "walk 240 236", "wait 1", "walk 240 226", "wait 0.5");
			int score = Player.score;
			// the photo is taken at once (a held button soon skips its presentation); holding on charges nothing
			p.Do("hold 1516 322", "wait 0.5");
			Assert.Matches(Skeleton, Subtitle(p.Screen()));
			Assert.DoesNotContain("Photo is Deadly!", p.Do("wait 1.5", "release"));
			Assert.Equal(score, Player.score);
			Assert.Equal(0, Player.numFlashBatteries);
		}
	}

	[Fact]
	public void SixPhotosInARowMakeTwoCombosAndBothAreScored()
	{
		using (Play p = NewGame(9))
		{
			int score = Player.score;
			PhotoTriplet three = new PhotoTriplet();
			for (int i = 0; i < 6; i++)
			{
				Photograph photo = new Photograph { photoSubtitle = "A statue", type = PhotoType.Artefact, photoTexture = new Texture2D(64, 64, TextureFormat.RGB24, false) };
				if (i < 3) three.AddPhoto(photo);
				// All six go straight into the photo menu. Only the first three fill the triplet
				// used to work out the expected points.
				GameGUIController.Instance().SetCurrenPhotograph(photo);
			}
			// a key held skips each presentation, so the second triplet is full before the first combo is scored
			p.Do("keydown A", "wait 4", "keyup A", "wait 16");
			// Six artefacts make two equal triplets, so the score grows by twice one triplet's
			// points.
			Assert.Equal(score + 2 * three.result.points, Player.score);
		}
	}
}
