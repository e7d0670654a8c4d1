/*
 * Drives the game's shop through simulated clicks and drags, then checks the screen's labels, the
 * live player data and the saved data. Shop starts a save between levels and makes sure the shop
 * is showing. Show scrolls a row into view, and Buy clicks that row's price, which it finds from
 * the position of the row's label. Logged cuts out the log text that a single action adds. The
 * portal tests call the portal's callbacks by hand, so gold from packs arrives only when
 * SetUserItems is called, and it is counted apart from the saved gold.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The shop (items, upgrades, not enough gold, Next Level) and the real-money gold packs through Kongregate.
public class ShopTests
{
	// the shop's rows, top to bottom
	static readonly string[] Rows = { "Compass", "Map Part", "Magic Gem", "Flash Battery", "Grappling Hook", "Potion",
		"Gold Upgrade", "Golden Compass", "Complete Map", "Blue Magic Gem", "Guardian Angel" };

	/// <summary>
	/// Read afresh at each use, so an assertion sees the player data as it stands after the last
	/// action.
	/// </summary>
	static PlayerData Player { get { return GameController.Instance().CurrentPlayer; } }

	static Play Shop(PlayerData save)
	{
		Play p = BetweenLevelsTests.Start(save);
		Assert.Contains("Label \"SHOP\"", p.Screen());
		return p;
	}

	// drags the list as the shop lets a player (press, move, let go): back to the top, then down until the row is
	// in view (a drag past an end stops there); gives back the screen
	static string Show(Play p, string item)
	{
		// Five upward drags from 850 to 350 bring the list back to its start whatever was shown
		// before, because extra drags stop at the end.
		for (int i = 0; i < 5; i++) p.Do("hold 400 850", "mouse 400 350", "release");
		// Each row lies 260 pixels further down and is dragged in steps of at most 500. Grappling
		// Hook, at index 4, needs 1040, so it takes drags of 500, 500 and 40. Compass, at index 0,
		// needs none, and a name missing from Rows gives -1 and no drag.
		for (int left = 260 * Array.IndexOf(Rows, item); left > 0; left -= 500)
			p.Do("hold 400 350", "mouse 400 " + (350 + Math.Min(500, left)), "release");
		return p.Screen();
	}

	// clicks the price beside the row's headline; gives back the screen after
	static string Buy(Play p, string item)
	{
		// Captures the y of the headline label's rectangle, whose x is 450.
		Match row = Regex.Match(Show(p, item), "Label \"" + item + "\" \\(450, (\\d+),");
		Assert.True(row.Success, item + " is not in view");
		// The click y is 1200 minus the label's y minus a further 146. A headline at y 300 gives a
		// click at y 754, at x 1172, where the price sits.
		return p.Do("click 1172 " + (1200 - int.Parse(row.Groups[1].Value) - 146), "screen");
	}

	// what the game logged while it did this
	static string Logged(Play p, Action action)
	{
		// Only text appended after this length belongs to the action.
		int start = p.Output.GetStringBuilder().Length;
		action();
		return p.Output.ToString().Substring(start);
	}

	[Fact]
	public void BoughtItemsCostTheirPriceAndGoIntoTheNextLevel()
	{
		// Level 3 with 400 gold. The counts after buying one of each show that the save already
		// holds 3 compasses and 1 grappling hook.
		using (Play p = Shop(BetweenLevelsTests.NewSave(3, 400, 900)))
		{
			Assert.Contains("Label \"Gold: 400\"", p.Screen());
			string shop = Buy(p, "Compass");
			// 400 - 25 for the compass = 375.
			Assert.Contains("Label \"Gold: 375\"", shop);
			Assert.Contains("Label \"You have 4\"", shop);
			Assert.Contains("Label \"You have 2\"", Buy(p, "Grappling Hook"));
			// 375 - 300 for the hook = 75.
			Assert.Contains("Label \"Gold: 75\"", p.Screen());

			string level = p.Do("click Next Level", "wait 2", "click OK", "wait 1", "screen");
			PlayerData saved = PlayerPreferences.LoadPlayerData(0);
			// The saved level stays 3 while the builder already runs level 4, and the bought items
			// are in the save.
			Assert.Equal(new int[] { 75, 4, 2, 3 }, new int[] { saved.gold, saved.numCompasses, saved.numGrapplingHooks, saved.currentLevel });
			Assert.Equal(4, LevelBuilder.Instance().CurrentLevel);
			Assert.DoesNotContain("SHOP", level);
			Assert.Contains("Label \"(4)\"", level);
			Assert.Equal(new int[] { 75, 4, 2 }, new int[] { Player.actualGold, Player.numCompasses, Player.numGrapplingHooks });
		}
	}

	[Fact]
	public void EachItemHasItsPriceAndWithoutEnoughGoldNothingChanges()
	{
		// 1600 gold is exactly the sum of the six prices (25 + 50 + 25 + 200 + 300 + 1000), so the
		// loop ends on 0 gold and the Potion after it cannot be afforded.
		using (Play p = Shop(BetweenLevelsTests.NewSave(3, 1600, 0)))
		{
			var items = new (string row, int price, Func<PlayerData, int> count)[] {
				("Compass", 25, d => d.numCompasses), ("Map Part", 50, d => d.numMaps), ("Magic Gem", 25, d => d.numMagicGems),
				("Flash Battery", 200, d => d.numFlashBatteries), ("Grappling Hook", 300, d => d.numGrapplingHooks), ("Potion", 1000, d => d.numPotions) };
			foreach (var item in items)
			{
				PlayerData before = Player;
				Buy(p, item.row);
				// Both actualGold and gold drop by the price, since no portal gold is involved in
				// this save.
				Assert.Equal(before.actualGold - item.price, Player.actualGold);
				Assert.Equal(before.gold - item.price, Player.gold);
				Assert.Equal(item.count(before) + 1, item.count(Player));
			}
			Assert.Equal(0, Player.actualGold);

			PlayerData broke = Player;
			string dialogue = Buy(p, "Potion");
			Assert.Contains("Label \"Buy Gold\"", dialogue);
			Assert.Contains("Label \"You don't have enough gold.\"", dialogue);
			Assert.Contains("Label \"Do you want to get more?\"", dialogue);
			Assert.DoesNotContain("Label \"Potion\"", dialogue);
			Assert.Equal(broke, Player);
			// Refusing the offer with No leaves the player data as it was, just like opening the
			// dialogue did.
			string back = p.Do("click No", "screen");
			Assert.DoesNotContain("enough gold", back);
			Assert.Contains("Label \"Potion\"", back);
			Assert.Equal(broke, Player);
		}
	}

	[Fact]
	public void UpgradesGoUpLevelByLevelUntilFullyUpgraded()
	{
		// 122000 gold is the sum of the six upgrade prices, three levels each of Gold Upgrade and
		// Guardian Angel, so the last purchase ends on 0.
		using (Play p = Shop(BetweenLevelsTests.NewSave(3, 2000 + 5000 + 10000 + 15000 + 30000 + 60000, 0)))
		{
			string[] gold = { "You find 50% more gold.", "You find 100% more gold.", "Fully Upgraded." };
			string[] angel = { "Revives twice per level.", "Revives thrice per level.", "Fully Upgraded." };
			int[] goldPrices = { 2000, 5000, 10000 }, angelPrices = { 15000, 30000, 60000 };
			for (int level = 0; level < 3; level++)
			{
				int left = Player.actualGold;
				// After each purchase the row shows the next level's description, and after the
				// third it shows Fully Upgraded.
				Assert.Contains("Label \"" + gold[level] + "\"", Buy(p, "Gold Upgrade"));
				Assert.Equal(new int[] { level + 1, left - goldPrices[level] }, new int[] { Player.goldUpgradeLevel, Player.actualGold });
			}
			for (int level = 0; level < 3; level++)
			{
				int left = Player.actualGold;
				Assert.Contains("Label \"" + angel[level] + "\"", Buy(p, "Guardian Angel"));
				Assert.Equal(new int[] { level + 1, left - angelPrices[level] }, new int[] { Player.guardianAngelLevel, Player.actualGold });
			}
			// fully upgraded rows have no price left to click
			string shop = Buy(p, "Guardian Angel");
			Assert.DoesNotContain("Button \"60000\"", shop);
			Assert.Equal(0, Player.actualGold);
			Assert.Equal(new int[] { 3, 3 }, new int[] { Player.goldUpgradeLevel, Player.guardianAngelLevel });
		}
	}

	[Fact]
	public void GoldenItemsCostLessForEachSingleOneTheyReplace()
	{
		// The gold covers exactly the two golden items that are priced. The single counts are set
		// so that each price shows reduced.
		PlayerData save = BetweenLevelsTests.NewSave(3, 2400 + 4500, 0);
		save.numCompasses = 4;
		save.numMaps = 10;
		save.numMagicGems = 320;
		using (Play p = Shop(save))
		{
			Assert.Contains("Button \"2400\"", Show(p, "Golden Compass"));
			Buy(p, "Golden Compass");
			Assert.True(Player.hasGoldenCompass);
			Assert.Contains("Button \"4500\"", Show(p, "Complete Map"));
			Buy(p, "Complete Map");
			Assert.True(Player.hasGoldenMap);
			// Buying the complete map also turns on the tourist's mini map.
			Assert.True(TouristController.Instance().HasMiniMap);
			// 320 gems would take the price below nothing: it stays at 0
			Assert.Contains("Button \"0\"", Show(p, "Blue Magic Gem"));
			string shop = Buy(p, "Blue Magic Gem");
			Assert.True(Player.hasBlueMagicGem);
			Assert.Equal(3, Regex.Matches(shop, "Label \"Already Unlocked\"").Count);
			// Each golden item takes away the singles it replaces, so compasses, maps and gems all
			// end at 0 along with the gold.
			Assert.Equal(new int[] { 0, 0, 0, 0 }, new int[] { Player.actualGold, Player.numCompasses, Player.numMaps, Player.numMagicGems });

			// Once a golden item is owned, its single row only shows a message and charges
			// nothing.
			Assert.Contains("Label \"You have the golden compass\"", Buy(p, "Compass"));
			Assert.Contains("Label \"You have the complete map\"", Buy(p, "Map Part"));
			Assert.Contains("Label \"You have the Blue Magic Gem\"", Buy(p, "Magic Gem"));
			Assert.Equal(0, Player.actualGold);
		}
	}

	[Fact]
	public void GoldPacksGoToTheMissingPortalAndOnlyItsAnswerAddsGold()
	{
		// Level 2 with 30 gold and no portal callback yet, so the API starts disconnected.
		using (Play p = Shop(BetweenLevelsTests.NewSave(2, 30, 0)))
		{
			Assert.False(KongregateAPI.Instance().ConnectedToKongregate());
			string offer = p.Do("click Get more Gold", "screen");
			Assert.Contains("Label \"You are not logged in. You need to be logged in to buy gold.\"", offer);
			Assert.DoesNotContain("Label \"10.000\"", offer);
			// Login only asks the page to show the portal's registration box; nothing connects
			// until the callback arrives.
			Assert.Contains("ExternalCall: kongregate.services.showRegistrationBox();()", p.Do("click Login"));
			Assert.False(KongregateAPI.Instance().ConnectedToKongregate());
			p.Do("click Back");

			// the portal's own callback, as its page would send it after a sign-in
			Assert.Contains("ExternalEval: getUserItems()", Logged(p, () => KongregateAPI.Instance().OnKongregateAPILoaded("7|tourist|token")));
			offer = p.Do("click Get more Gold", "screen");
			// Once signed in, the dialogue lists four packs instead of the login notice.
			foreach (string pack in new string[] { "1000", "10.000", "50.000", "100.000" }) Assert.Contains("Label \"" + pack + "\"", offer);
			// Clicking 1 only sends the purchase of gold1000 to the page; gold stays at 30 until
			// the portal answers.
			string log = p.Do("click 1");
			Assert.Contains("KongregateAPI.PurchaseItem: purchasing gold1000", log);
			Assert.Contains("ExternalCall: purchaseItem(gold1000)", log);
			Assert.Equal(30, Player.actualGold);

			// The portal's item list is what adds the gold: 30 + 1000 = 1030.
			KongregateAPI.Instance().SetUserItems("gold1000");
			Assert.Equal(1030, Player.actualGold);
			Assert.Contains("Label \"Gold: 1030\"", p.Do("click Back", "screen"));
			Assert.Contains("ExternalCall: kongregate.stats.submit(CoinsSpent, 25)", Logged(p, () => Buy(p, "Compass")));
			// The 25 for the compass comes off the saved gold (30 - 25 = 5), while actualGold
			// keeps the bought 1000 (1030 - 25 = 1005).
			Assert.Equal(new int[] { 1005, 5 }, new int[] { Player.actualGold, Player.gold });
		}
	}

	[Fact]
	public void WithoutASignedInUserNothingIsBoughtAndNoStatGoesOut()
	{
		using (Play p = Shop(BetweenLevelsTests.NewSave(2, 25, 0)))
		{
			// With 25 gold the compass is bought, but its spent-coins stat only produces a warning
			// and is not sent.
			string log = Logged(p, () => Buy(p, "Compass"));
			Assert.Contains("Warning: KongregateAPI.SubmitStat: you are not connected to Kongregate.", log);
			Assert.DoesNotContain("ExternalCall", log);

			// not enough gold, "Yes": the gold packs' dialogue, which asks for a sign-in
			Buy(p, "Compass");
			Assert.Contains("Label \"You are not logged in. You need to be logged in to buy gold.\"", p.Do("click Yes", "screen"));
			// Calling PurchaseItem directly while disconnected gives both warnings, not connected
			// and not logged in.
			log = Logged(p, () => KongregateAPI.Instance().PurchaseItem("gold10000"));
			Assert.Contains("Warning: KongregateAPI.PurchaseItem: you are not connected to Kongregate.", log);
			Assert.Contains("Warning: KongregateAPI.PurchaseItem: you are not logged in.", log);

			// a guest on the portal: connected, but still no user to buy for
			log = Logged(p, () => KongregateAPI.Instance().OnKongregateAPILoaded("0|Guest|"));
			// The guest callback does not ask for the user's items, and the dialogue keeps asking
			// for a sign-in.
			Assert.DoesNotContain("ExternalEval", log);
			Assert.Contains("Label \"You are not logged in. You need to be logged in to buy gold.\"", p.Screen());
			log = Logged(p, () => KongregateAPI.Instance().PurchaseItem("gold10000"));
			// The API is connected now, so only the login warning remains.
			Assert.DoesNotContain("not connected", log);
			Assert.Contains("Warning: KongregateAPI.PurchaseItem: you are not logged in.", log);
			Assert.Equal(0, Player.actualGold);
		}
	}

	// a signed-in player's start: the portal's callback, Explore, which waits for the user's items, and the portal's list of them
	static void SignedInStart(Play p)
	{
		p.Do("wait 5", "key Space", "frames 2", "click OK");
		KongregateAPI.Instance().OnKongregateAPILoaded("7|tourist|token");
		Assert.Contains("Label \"Preparing...\"", p.Do("click Explore", "wait 8", "screen"));
		// Without the user's items the game stays in level 2.
		Assert.Equal(2, Engine.loadedLevel);
		// 1000 + 10000 = 11000 bought gold, which is added on top of the saved gold.
		KongregateAPI.Instance().SetUserItems("gold1000,gold10000");
		p.Do("frames 2", "wait 1");
		Assert.Equal(3, Engine.loadedLevel);
	}

	[Fact]
	public void BoughtGoldComesOnTopOfTheSavedGoldAtEachStart()
	{
		// Writes a fresh save with 0 gold before the game starts, so the 11000 shown is the bought
		// gold alone.
		BetweenLevelsTests.NewSave(0, 0, 0);
		using (Play p = new Play(Builds.TempleTour(), 1, Engine.PrefsPath))
		{
			SignedInStart(p);
			Assert.Contains("Label \"Gold: 11000\"", p.Screen());
			Buy(p, "Potion");
			p.Do("click Next Level", "wait 2", "quit");
			// The potion's 1000 comes off the saved gold, which goes below zero (0 - 1000 =
			// -1000), while the bought gold is not saved.
			Assert.Equal(-1000, PlayerPreferences.LoadPlayerData(0).gold);

			using (Play again = p.Restart(Builds.TempleTour()))
			{
				SignedInStart(again);
				// At the next start the same 11000 bought gold lands on the saved -1000, giving
				// 10000.
				Assert.Contains("Label \"Gold: 10000\"", again.Screen());
			}
		}
	}
}
