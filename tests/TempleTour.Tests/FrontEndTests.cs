/*
 * Drives the built game through start-up, the main menu, the audio settings and saved progress,
 * checking after each step which scene is loaded and what the screen lists. ToMainMenu brings a
 * new play to the main menu (scene 2). The audio and progress tests then restart from the first
 * play, so that values set or saved in one run can be checked as read back in the next.
 */
using UnityEngine;
using Xunit;

// Start-up, main menu, audio settings, saved progress.
public class FrontEndTests
{
	/// <summary>
	/// at 4.5 seconds the logo (scene 1) is still up; Space skips the rest of it, and two frames
	/// later the main menu must be loaded
	/// </summary>
	static Play ToMainMenu(Play p)
	{
		p.Do("wait 4.5", "key Space", "frames 2");
		Assert.Equal(2, Engine.loadedLevel);
		return p;
	}

	[Fact]
	public void StartUpWaitsForKongregateThenTheLogoFadesToTheMainMenu()
	{
		using (Play p = new Play(Builds.TempleTour()))
		{
			Assert.Contains("Label \"Connecting to Kongregate\"", p.Do("frames 1", "screen"));
			// the connecting screen (scene 0) lasts past 3.5 seconds and is gone by 4.5; the logo
			// then stays up to about 9.5 seconds
			p.Do("wait 3.5");
			Assert.Equal(0, Engine.loadedLevel);
			p.Do("wait 1");
			Assert.Equal(1, Engine.loadedLevel);
			Assert.Contains("Texture \"logo\"", p.Screen());
			p.Do("wait 4");
			Assert.Equal(1, Engine.loadedLevel);
			p.Do("wait 1");
			Assert.Equal(2, Engine.loadedLevel);
			Assert.Contains("Button \"Explore\"", p.Do("frames 1", "screen"));
		}
	}

	[Fact]
	public void MainMenuShowsNotConnectedCreditsAndExploreLoadsTheGame()
	{
		using (Play p = ToMainMenu(new Play(Builds.TempleTour())))
		{
			Assert.Contains("Not Connected", p.Screen());
			Assert.DoesNotContain("Not Connected", p.Do("click OK", "screen"));
			Assert.Contains("Label \"Programming\"", p.Do("click Credits", "wait 1", "screen"));
			Assert.Contains("camera click_NIKON.wav", p.Do("click Details", "screen"));
			string menu = p.Do("click Back", "wait 1", "screen");
			Assert.Contains("Button \"Explore\"", menu);
			Assert.DoesNotContain("Programming", menu);

			p.Do("click Explore", "wait 5");
			Assert.Equal(2, Engine.loadedLevel);
			// the log of the next 1.5 seconds must show the request for the user's items, and the
			// game scene (3) must be loaded by its end
			Assert.Contains("Trying to get User Items", p.Do("wait 1.5"));
			Assert.Equal(3, Engine.loadedLevel);
		}
	}

	[Fact]
	public void AudioSlidersChangeTheVolumesAndANewStartReadsThemBack()
	{
		using (Play p = ToMainMenu(new Play(Builds.TempleTour())))
		{
			Assert.Equal(0.5f, MusicController.Instance().MusicMasterVolume);
			p.Do("click OK", "click settingsButton", "wait 2");
			// the music slider is the upper one, the sound slider the lower one (y from the bottom of the screen)
			p.Do("click 259 150", "click 388 85");
			// the clicks fall left of each slider's middle for music and right of it for sound, so
			// music drops below its 0.5 start
			float music = MusicController.Instance().MusicMasterVolume, sound = SoundController.Instance().soundVolume;
			Assert.InRange(music, 0.35f, 0.45f);
			Assert.InRange(sound, 0.7f, 0.8f);
			p.Do("quit");

			using (Play again = p.Restart(Builds.TempleTour()))
			{
				ToMainMenu(again);
				// equal to four decimal places
				Assert.Equal(music, MusicController.Instance().MusicMasterVolume, 4);
				Assert.Equal(sound, SoundController.Instance().soundVolume, 4);
			}
		}
	}

	[Fact]
	public void SavedProgressComesBackAndDefaultsWhenNothingWasSaved()
	{
		using (Play p = new Play(Builds.TempleTour()))
		{
			PlayerData fresh = PlayerPreferences.LoadPlayerData(0);
			// with nothing saved, player 0 gets no gold, level 0 and the standard equipment
			Assert.Equal(new int[] { 0, 0, 3, 1, 2, 1, 5, 3 }, new int[] { fresh.gold, fresh.currentLevel, fresh.numCompasses, fresh.numPotions, fresh.numFlashBatteries, fresh.numGrapplingHooks, fresh.numMagicGems, fresh.numMaps });

			fresh.gold = 250;
			fresh.currentLevel = 7;
			fresh.numPotions = 4;
			fresh.score = 900;
			PlayerPreferences.SavePlayerData(fresh, false);
			PlayerData loaded = PlayerPreferences.LoadPlayerData(0);
			// the saved gold comes back as actualGold too, 250 for 250
			Assert.Equal(new int[] { 250, 250, 7, 4, 900 }, new int[] { loaded.gold, loaded.actualGold, loaded.currentLevel, loaded.numPotions, loaded.score });

			using (Play again = p.Restart(Builds.TempleTour()))
			{
				// a single frame is enough for the restarted game to hold the saved player as
				// CurrentPlayer
				again.Do("frames 1");
				PlayerData current = GameController.Instance().CurrentPlayer;
				Assert.Equal(new int[] { 250, 7, 4 }, new int[] { current.gold, current.currentLevel, current.numPotions });
			}
		}
	}
}
