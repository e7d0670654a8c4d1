/*
 * Draws an in-game store with Unity's immediate-mode GUI, where the player spends gold on
 * consumables, permanent unlocks and tiered upgrades and then continues to the next level. OnGUI
 * rebuilds the whole screen on every GUI event. The main part is a scrolling list of item rows.
 * Each row checks the current player's actualGold, takes the price from both gold and actualGold,
 * reports the spend to Kongregate on builds compiled for it, and writes the changed player back to
 * GameController. Update emulates drag scrolling by moving the shared scrollPosition while the
 * left mouse button is held. Two flags choose between the list, a not-enough-gold dialogue and a
 * buy-gold dialogue, and the Next Level button saves the player and hands control to the game GUI
 * and level builder.
 */
using UnityEngine;

/// <summary>
/// Update and OnGUI hide the base class's versions with new instead of overriding them, so each one
/// calls its base method first to keep the base class's per-frame work running.
/// </summary>
public class ShopMenu : AbstractMenuFading
{
		/// <summary>
		/// Backdrop for the not-enough-gold dialogue. Its pixel width and height also size and
		/// centre that dialogue, and the labels and buttons inside sit at fixed offsets reaching
		/// 668 across and 448 down.
		/// </summary>
		public Texture smallDialogueBox;
		/// <summary>
		/// Backdrop for the buy-gold dialogue, sized and centred the same way. The package grid,
		/// login and Back buttons inside reach offsets of 960 across and 704 down.
		/// </summary>
		public Texture bigDialogueBox;

		public Texture hookIcon;
		public Texture flashIcon;
		public Texture mapIcon;
		public Texture gemIcon;
		public Texture potionIcon;
		public Texture compassIcon;
		public Texture goldUpgradeIcon;
		public Texture goldenCompassIcon;
		public Texture goldenMapIcon;
		public Texture blueGemIcon;
		public Texture guardianAngleIcon;
		/// <summary>
		/// Separator strip drawn across the bottom of every item row at y 240.
		/// </summary>
		public Texture trenner;
		
		/// <summary>
		/// Shown beside the price on every item's buy button.
		/// </summary>
		public Texture coinTexture;
		
		/// <summary>
		/// Three of these drawn side by side show how many of the three upgrade tiers are owned,
		/// for both the gold upgrade and the guardian angel.
		/// </summary>
		public Texture upgradeLevelGraphicInactive;
		public Texture upgradeLevelGraphicActive;
		
		/// <summary>
		/// Shown on the buy-gold package buttons: the single coin on the smallest package and the
		/// pile on the other three.
		/// </summary>
		public Texture kongregateCoinIcon;
		public Texture kongregateCoinPileIcon;
		
		/// <summary>
		/// Cached in Awake from GameController and drawn as the background and its two side borders
		/// on every GUI pass.
		/// </summary>
		private Texture2D backgroundTiledTexture;
		private Texture2D borderTiledTexture;
		
		/// <summary>
		/// Shared by Update, which overwrites it while a drag is in progress, and OnGUI, which
		/// passes it to the scroll view and stores whatever the view returns. Dragging always
		/// resets x to 0.
		/// </summary>
		private Vector2 scrollPosition = new Vector2();
		/// <summary>
		/// While true, the item list is not drawn and the not-enough-gold dialogue is shown. It is
		/// set by any purchase the player cannot afford and cleared by the dialogue's buttons.
		/// </summary>
		private bool showingSmallDialogue = false;
		/// <summary>
		/// Set by the Get more Gold button or by the small dialogue's Yes. The list stays hidden
		/// whenever this is true, but the buy-gold dialogue is only drawn on Kongregate builds
		/// while the small dialogue is closed.
		/// </summary>
		private bool showingBuyGoldDialogue = false;
		
		/// <summary>
		/// True from the frame the left button goes down until it comes up. While it is true, every
		/// frame recomputes the scroll position from the drag.
		/// </summary>
		private bool mouseDown = false;

		private float oldY = 0; // y position of scrollPosition at start traction
		private float holdY = 0; // mouse position at start of traction
	
		// Use this for initialization
		public void Awake ()
		{
				// Requires GameController's instance to exist and hold both tiled textures when
				// this menu wakes, because OnGUI draws them on every pass.
				backgroundTiledTexture = GameController.Instance ().backgroundTiledTexture;
				borderTiledTexture = GameController.Instance ().borderTiledTexture;
				scrollPosition = new Vector2 ();
		}
	
		// Update is called once per frame
		public new void Update ()
		{
				// The hidden base method runs first so the base class still gets its per-frame
				// update.
				base.Update ();
				
				// Hack to emulate scroll by drag on mouse down
				float widthFactor = ScaledScreenWidth / Screen.width;
				// widthFactor converts screen pixels into the scaled GUI units the scroll view
				// uses. The press records the current scroll offset and the scaled mouse height,
				// so later frames can apply the difference. The !mouseDown guard keeps a repeated
				// press from moving the anchor in the middle of a drag.
				if (Input.GetMouseButtonDown (0) && !mouseDown) {
						mouseDown = true;
						oldY = scrollPosition.y;
						holdY = Input.mousePosition.y * widthFactor;
				}
				if (mouseDown) {
						// Input.mousePosition.y grows upward while GUI y grows downward, so
						// dragging up raises scrollPosition.y. Example: with widthFactor 2, a
						// press at y 300 with scroll 100 gives holdY 600; moving to y 350 gives
						// 100 + (700 - 600) = 200.
						scrollPosition = new Vector2 (0, oldY + (Input.mousePosition.y * widthFactor - holdY));
				}
				// Released on button up wherever the press began. A drag follows any left press on
				// the screen, including one over the dialogues and buttons.
				if (Input.GetMouseButtonUp (0)) {
						mouseDown = false;
				}
				
		}
	
		/// <summary>
		/// Layout and click handling happen in one pass per GUI event: backdrop, header, gold line,
		/// the scroll list when no dialogue is open, at most one dialogue, then the Next Level
		/// button. The Begin and End calls for groups and the scroll view must stay balanced across
		/// all branches.
		/// </summary>
		public new void OnGUI ()
		{
				// The base GUI is drawn first, so the shop draws over it. The 1200-wide background
				// is then centred, with each border strip centred on one of its edges. For a
				// scaled width of 1920 and a 64-wide border, the background spans 360 to 1560 and
				// the borders 328 to 392 and 1528 to 1592.
				base.OnGUI ();
				
				// Assigned and used only inside the list branch. Each purchase changes this local
				// and then stores it back through CurrentPlayer.
				PlayerData player;
				
				// background
				GUI.DrawTexture (new Rect ((ScaledScreenWidth - 1200) / 2, 0, 1200, nativeVerticalResolution), backgroundTiledTexture);
				//Left border
				GUI.DrawTexture (new Rect ((ScaledScreenWidth - 1200 - borderTiledTexture.width) / 2, 0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
				// Right border
				GUI.DrawTexture (new Rect ((ScaledScreenWidth + 1200 - borderTiledTexture.width) / 2, 0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
				// Headline
				GUI.Label (new Rect ((ScaledScreenWidth - 150) / 2, 20, 150, 50), "SHOP", "HeadlineLabel");
				
				// Content frame 1100 wide, centred horizontally and placed as if 1100 tall, though
				// it is 1000 tall. Its top 100 units hold the gold line and the Get more Gold
				// button, and the inner group below holds the 900-high list.
				GUI.BeginGroup (new Rect ((ScaledScreenWidth - 1100) / 2, (nativeVerticalResolution - 1100) / 2, 1100, 1000));
				
				// Shows actualGold, the same value every purchase is checked against.
				GUI.Label (new Rect (0, 0, 300, 50), "Gold: " + GameController.Instance ().CurrentPlayer.actualGold);
				
				// Button to get more gold when logged in on Kongregate
				if (GameController.Instance ().compiledForKongregate) {
						// Appears only on Kongregate builds and opens the buy-gold dialogue
						// directly, skipping the not-enough-gold step.
						if (GUI.Button (new Rect (750, 0, 350, 100), "Get more Gold", "BackgroundButton")) {
								showingBuyGoldDialogue = true;
						}
				}
				// Inner frame starting 100 down. Its EndGroup runs even when a dialogue hides the
				// list, which keeps the nesting balanced.
				GUI.BeginGroup (new Rect (0, 100, 1100, 900));
				
				if (!showingSmallDialogue && !showingBuyGoldDialogue) {
						// The whole list is skipped while either dialogue flag is set, so its
						// buttons cannot be clicked behind a dialogue. The content height 2910 is
						// eleven 260-high rows (2860) plus the 50 inset of the group below.
						scrollPosition = GUI.BeginScrollView (new Rect (0, 0, 1100, 900), scrollPosition, new Rect (0, 0, 1050, 2910)); // last must be equal or bigger to group!
						// Insets every row by 50 from the scroll view's top-left corner. It is
						// closed just before the scroll view ends.
						GUI.BeginGroup (new Rect (50, 50, 1050, 2910));
						
						// Read once per GUI pass. Every row below reads and changes this same
						// local.
						player = GameController.Instance ().CurrentPlayer;

						// Compass
						GUI.BeginGroup (new Rect (0, 0, 1000, 260));
						// Every row uses the same layout inside its own 260-high group: a 128 icon
						// at y 61, the headline, a description at y 90, a count or status at y
						// 170, the price button at 744,102 and the separator at y 240.
						GUI.DrawTexture (new Rect (0, 61, 128, 128), compassIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Compass", "HeadlineLabel");
						
						// Compasses are sold only while the golden compass is not owned. Once it
						// is, this row shows a status and no button.
						if (!player.hasGoldenCompass) {
								GUI.Label (new Rect (150, 90, 594, 50), "Points to key or exit (one level)");
								GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numCompasses);
								
								// Every row follows this purchase pattern. The check uses
								// actualGold; both gold and actualGold drop by the price; the
								// spend is submitted as CoinsSpent on Kongregate builds; the item
								// changes; and the player is written back. Failing the check only
								// raises the not-enough-gold dialogue and changes nothing.
								// Example: actualGold 30 buys one compass and leaves 5, while
								// actualGold 20 opens the dialogue.
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("25", coinTexture), "BackgroundButton")) {
										if (player.actualGold >= 25) {
												player.gold -= 25;
												player.actualGold -= 25;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 25);
												}
												player.numCompasses += 1;
												GameController.Instance ().CurrentPlayer = player;
										} else {
												showingSmallDialogue = true;
										}
								}
						} else {
								GUI.Label (new Rect (150, 90, 594, 50), "You need no more.");
								GUI.Label (new Rect (150, 170, 594, 50), "You have the golden compass");
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
		
						// Map Part
						GUI.BeginGroup (new Rect (0, 260, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), mapIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Map Part", "HeadlineLabel");
						
						// As with compasses, map parts stop being sold once the complete map is
						// owned.
						if (!player.hasGoldenMap) {
								GUI.Label (new Rect (150, 90, 594, 50), "Unlock mini-map for one level.");
								GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numMaps);
								
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("50", coinTexture), "BackgroundButton")) {
										if (player.actualGold >= 50) {
												player.gold -= 50;
												player.actualGold -= 50;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 50);
												}
												player.numMaps += 1;
												GameController.Instance ().CurrentPlayer = player;
										} else {
												showingSmallDialogue = true;
										}
								}
						} else {
								GUI.Label (new Rect (150, 90, 594, 50), "You need no more.");
								GUI.Label (new Rect (150, 170, 594, 50), "You have the complete map");
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
				
						// Gem
						GUI.BeginGroup (new Rect (0, 520, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), gemIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Magic Gem", "HeadlineLabel");
						
						// Magic gems likewise stop being sold once the blue gem is owned.
						if (!player.hasBlueMagicGem) {
								GUI.Label (new Rect (150, 90, 594, 50), "Teleport on mini-map.");
								GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numMagicGems);
								
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("25", coinTexture), "BackgroundButton")) {
										if (player.actualGold >= 25) {
												player.gold -= 25;
												player.actualGold -= 25;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 25);
												}
												player.numMagicGems += 1;
												GameController.Instance ().CurrentPlayer = player;
										} else {
												showingSmallDialogue = true;
										}
								}
						} else {
								GUI.Label (new Rect (150, 90, 594, 50), "You need no more.");
								GUI.Label (new Rect (150, 170, 594, 50), "You have the Blue Magic Gem");
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();

						// Flash Battery
						GUI.BeginGroup (new Rect (0, 780, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), flashIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Flash Battery", "HeadlineLabel");
						// Flash batteries, hooks and potions have no permanent version in this
						// menu, so their buttons are always shown.
						GUI.Label (new Rect (150, 90, 594, 50), "Repel snakes and kill skeletons.");
						
						GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numFlashBatteries);
			
						if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("200", coinTexture), "BackgroundButton")) {
								if (player.actualGold >= 200) {
										player.gold -= 200;
										player.actualGold -= 200;
										if (GameController.Instance ().compiledForKongregate) {
												KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 200);
										}
										player.numFlashBatteries += 1;
										GameController.Instance ().CurrentPlayer = player;
								} else {
										showingSmallDialogue = true;
								}
						}
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();

						// Hook
						GUI.BeginGroup (new Rect (0, 1040, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), hookIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Grappling Hook", "HeadlineLabel");
						GUI.Label (new Rect (150, 90, 594, 50), "Saves you from a pit Trap");
						
						GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numGrapplingHooks);
			
						if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("300", coinTexture), "BackgroundButton")) {
								if (player.actualGold >= 300) {
										player.gold -= 300;
										player.actualGold -= 300;
										if (GameController.Instance ().compiledForKongregate) {
												KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 300);
										}
										player.numGrapplingHooks += 1;
										GameController.Instance ().CurrentPlayer = player;
								} else {
										showingSmallDialogue = true;
								}
						}
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
						
						// Potion
						GUI.BeginGroup (new Rect (0, 1300, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), potionIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Potion", "HeadlineLabel");
						GUI.Label (new Rect (150, 90, 594, 50), "Revives you.");
						
						GUI.Label (new Rect (150, 170, 594, 50), "You have " + GameController.Instance ().CurrentPlayer.numPotions);
			
						if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("1000", coinTexture), "BackgroundButton")) {
								if (player.actualGold >= 1000) {
										player.gold -= 1000;
										player.actualGold -= 1000;
										if (GameController.Instance ().compiledForKongregate) {
												KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 1000);
										}
										player.numPotions += 1;
										GameController.Instance ().CurrentPlayer = player;
								} else {
										showingSmallDialogue = true;
								}
						}
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
		
						// Gold Multiplicator
						GUI.BeginGroup (new Rect (0, 1560, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), goldUpgradeIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Gold Upgrade", "HeadlineLabel");
						
						// goldUpgradeLevel selects one of four states. Levels 0 to 2 light that
						// many tier icons and sell the next tier for 2000, 5000 or 10000. Level 3
						// lights all three icons and shows no button. Any other value draws only
						// the headline and the separator.
						switch (player.goldUpgradeLevel) {
								case 0:
										GUI.Label (new Rect (150, 90, 594, 50), "You find 20% more gold.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("2000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 2000) {
														player.gold -= 2000;
														player.actualGold -= 2000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 2000);
														}
														// Each tier sets the level to a fixed next value
														// rather than adding one, so a click always moves
														// exactly one step up the ladder.
														player.goldUpgradeLevel = 1;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;
								case 1:
										GUI.Label (new Rect (150, 90, 594, 50), "You find 50% more gold.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("5000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 5000) {
														player.gold -= 5000;
														player.actualGold -= 5000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 5000);
														}
														player.goldUpgradeLevel = 2;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;		
								case 2:
										GUI.Label (new Rect (150, 90, 594, 50), "You find 100% more gold.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("10000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 10000) {
														player.gold -= 10000;
														player.actualGold -= 10000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 10000);
														}
														player.goldUpgradeLevel = 3;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;
								case 3:
										GUI.Label (new Rect (150, 90, 594, 50), "Fully Upgraded.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicActive);
										break;
						}
		
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
						
						// Golden Compass
						GUI.BeginGroup (new Rect (0, 1820, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), goldenCompassIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Golden Compass", "HeadlineLabel");
		
						GUI.Label (new Rect (150, 90, 594, 50), "Permanently unlocks compass.");
						if (GameController.Instance ().CurrentPlayer.hasGoldenCompass) {
								GUI.Label (new Rect (150, 170, 594, 50), "Already Unlocked");
						} else {
								GUI.Label (new Rect (150, 170, 594, 50), "Your compasses lower the price.");
								// Each held compass takes 25 off the 2500 base, clamped at zero.
								// Example: 40 compasses give a price of 1500, and 100 or more make
								// it 0.
								int goldenCompassPrice = 2500 - GameController.Instance ().CurrentPlayer.numCompasses * 25;
								if (goldenCompassPrice < 0) {
										goldenCompassPrice = 0;
								}
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent (goldenCompassPrice.ToString (), coinTexture), "BackgroundButton")) {
										// At a price of 0 this check always passes, so the unlock
										// goes through and a CoinsSpent stat of 0 is submitted on
										// Kongregate builds.
										if (player.actualGold >= goldenCompassPrice) {
												player.gold -= goldenCompassPrice;
												player.actualGold -= goldenCompassPrice;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, goldenCompassPrice);
												}
												player.hasGoldenCompass = true;
												// Held compasses are set to 0 after unlocking,
												// matching the discount already taken. With the
												// golden compass owned, the compass row above stops
												// selling them.
												player.numCompasses = 0;
												GameController.Instance ().CurrentPlayer = player;
										} else {
												showingSmallDialogue = true;
										}
								}
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
						
						// Complete Map
						GUI.BeginGroup (new Rect (0, 2080, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), goldenMapIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Complete Map", "HeadlineLabel");
		
						GUI.Label (new Rect (150, 90, 594, 50), "Permanently unlocks mini-map.");
						if (GameController.Instance ().CurrentPlayer.hasGoldenMap) {
								GUI.Label (new Rect (150, 170, 594, 50), "Already Unlocked");
						} else {
								GUI.Label (new Rect (150, 170, 594, 50), "Your map parts lower the price.");
								// Each map part takes 50 off the 5000 base, clamped at zero.
								// Example: 30 parts give 3500, and 100 or more give 0.
								int goldenMapPrice = 5000 - GameController.Instance ().CurrentPlayer.numMaps * 50;
								if (goldenMapPrice < 0) {
										goldenMapPrice = 0;
								}
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent (goldenMapPrice.ToString (), coinTexture), "BackgroundButton")) {
										if (player.actualGold >= goldenMapPrice) {
												player.gold -= goldenMapPrice;
												player.actualGold -= goldenMapPrice;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, goldenMapPrice);
												}
												player.hasGoldenMap = true;
												player.numMaps = 0;
												// After the write-back, the mini-map is also
												// switched on at once through TouristController, a
												// step the other unlocks in this menu do not take.
												GameController.Instance ().CurrentPlayer = player;
				
												// Activate mini-map
												TouristController.Instance ().HasMiniMap = true;
										} else {
												showingSmallDialogue = true;
										}
								}
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
						
						// Blue magic Gem
						GUI.BeginGroup (new Rect (0, 2340, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), blueGemIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Blue Magic Gem", "HeadlineLabel");
						GUI.Label (new Rect (150, 90, 594, 50), "Unlimited teleport-gem.");
						if (GameController.Instance ().CurrentPlayer.hasBlueMagicGem) {
								GUI.Label (new Rect (150, 170, 594, 50), "Already Unlocked");
						} else {
								GUI.Label (new Rect (150, 170, 594, 50), "Your gems lower the price.");
								// Each gem takes only 25 off the 7500 base, so the price reaches
								// zero at 300 gems. Example: 60 gems give 6000.
								int blueGemPrice = 7500 - GameController.Instance ().CurrentPlayer.numMagicGems * 25;
								if (blueGemPrice < 0) {
										blueGemPrice = 0;
								}
								if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent (blueGemPrice.ToString (), coinTexture), "BackgroundButton")) {
										if (player.actualGold >= blueGemPrice) {
												player.gold -= blueGemPrice;
												player.actualGold -= blueGemPrice;
												if (GameController.Instance ().compiledForKongregate) {
														KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, blueGemPrice);
												}
												player.hasBlueMagicGem = true;
												// Held gems are set to 0 after unlocking, and the
												// gem row above then stops selling them.
												player.numMagicGems = 0;
												GameController.Instance ().CurrentPlayer = player;
										} else {
												showingSmallDialogue = true;
										}
								}
						}
						
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
						
						// Last row, ending at 2860 within the scroll content height.
						GUI.BeginGroup (new Rect (0, 2600, 1000, 260));
						GUI.DrawTexture (new Rect (0, 61, 128, 128), guardianAngleIcon);
						GUI.Label (new Rect (150, 20, 594, 50), "Guardian Angel", "HeadlineLabel");
		
						// Same four-state ladder as the gold upgrade, with tiers priced at 15000,
						// 30000 and 60000, each double the one before.
						switch (player.guardianAngelLevel) {
								case 0:
										GUI.Label (new Rect (150, 90, 594, 50), "Revives once per level.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("15000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 15000) {
														player.gold -= 15000;
														player.actualGold -= 15000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 15000);
														}
														player.guardianAngelLevel = 1;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;
								case 1:
										GUI.Label (new Rect (150, 90, 594, 50), "Revives twice per level.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicInactive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("30000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 30000) {
														player.gold -= 30000;
														player.actualGold -= 30000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 30000);
														}
														player.guardianAngelLevel = 2;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;
								case 2:
										GUI.Label (new Rect (150, 90, 594, 50), "Revives thrice per level.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicInactive);
										if (GUI.Button (new Rect (744, 102, 256, 128), new GUIContent ("60000", coinTexture), "BackgroundButton")) {
												if (player.actualGold >= 60000) {
														player.gold -= 60000;
														player.actualGold -= 60000;
														if (GameController.Instance ().compiledForKongregate) {
																KongregateAPI.Instance ().SubmitStat (KongregateAPI.CoinsSpent, 60000);
														}
														player.guardianAngelLevel = 3;
														GameController.Instance ().CurrentPlayer = player;
												} else {
														showingSmallDialogue = true;
												}
										}
										break;
								case 3:
										GUI.Label (new Rect (150, 90, 594, 50), "Fully Upgraded.");
										GUI.DrawTexture (new Rect (150, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (220, 150, 64, 64), upgradeLevelGraphicActive);
										GUI.DrawTexture (new Rect (290, 150, 64, 64), upgradeLevelGraphicActive);
										break;
						}
						GUI.DrawTexture (new Rect (50, 240, 900, 16), trenner);
						GUI.EndGroup ();
		
						// Closes the inset row group opened inside the scroll view, which must
						// happen before the view itself ends.
						GUI.EndGroup ();
		
						GUI.EndScrollView ();
		
				}
				
				
				// This EndGroup and the next close the inner list frame and the content frame.
				// Both run whether or not the list was drawn.
				GUI.EndGroup ();

				GUI.EndGroup ();
				
				// Drawn after the frames so it appears on top of them. Only one dialogue is shown,
				// and the small one wins if both flags are set.
				if (showingSmallDialogue) {
						GUI.BeginGroup (new Rect ((ScaledScreenWidth - smallDialogueBox.width) / 2, (nativeVerticalResolution - smallDialogueBox.height) / 2, smallDialogueBox.width, smallDialogueBox.height));
						GUI.DrawTexture (new Rect (0, 0, smallDialogueBox.width, smallDialogueBox.height), smallDialogueBox);
						
						// On Kongregate builds the dialogue becomes an offer to buy gold. On other
						// builds it is only a notice with a Back button.
						if (GameController.Instance ().compiledForKongregate) {
								GUI.Label (new Rect (0, 64, smallDialogueBox.width, 100), "Buy Gold", "HeadlineLabel");
						} else {
								GUI.Label (new Rect (0, 64, smallDialogueBox.width, 100), "Not enough Gold", "HeadlineLabel");
						}
						GUI.Label (new Rect (64, 164, 640, 50), "You don't have enough gold.");
						
						if (GameController.Instance ().compiledForKongregate) {
								GUI.Label (new Rect (64, 214, 640, 50), "Do you want to get more?");
								
								// Yes clears one flag and sets the other in the same click, so the
								// buy-gold dialogue replaces this one on the next pass.
								if (GUI.Button (new Rect (100, 348, 200, 100), "Yes", "BackgroundButton")) {
										showingSmallDialogue = false;
										showingBuyGoldDialogue = true;
								}
								
								// back
								if (GUI.Button (new Rect (468, 348, 200, 100), "No", "BackgroundButton")) {
										showingSmallDialogue = false;
								}
				
						} else {
								// back
								if (GUI.Button (new Rect (468, 348, 200, 100), "Back", "BackgroundButton")) {
										showingSmallDialogue = false;
								}
						}
						GUI.EndGroup ();
				} else if (showingBuyGoldDialogue && GameController.Instance ().compiledForKongregate) {
						// Reached only on Kongregate builds while the small dialogue is closed. It
						// is centred from bigDialogueBox's size in the same way as the small
						// dialogue.
						GUI.BeginGroup (new Rect ((ScaledScreenWidth - bigDialogueBox.width) / 2, (nativeVerticalResolution - bigDialogueBox.height) / 2, bigDialogueBox.width, bigDialogueBox.height));
						GUI.DrawTexture (new Rect (0, 0, bigDialogueBox.width, bigDialogueBox.height), bigDialogueBox);	
						GUI.Label (new Rect (0, 64, bigDialogueBox.width, 100), "Buy Gold", "HeadlineLabel");
						// Gold packages are offered only to a connected user who is not a guest.
						// Otherwise a login prompt takes their place.
						if (KongregateAPI.Instance ().ConnectedToKongregate () && !KongregateAPI.Instance ().IsGuest ()) {
								// 1000 Gold
								GUI.BeginGroup (new Rect (64, 164, 512 - 64, 384 - 164));
								// Four 448 by 220 cells form a two-by-two grid at x 64 or 512 and
								// y 164 or 384. Each button only passes its item identifier to
								// PurchaseItem and changes no state in this menu.
								GUI.DrawTexture (new Rect (0, 46, 128, 128), goldUpgradeIcon);
								GUI.Label (new Rect (148, 0, 300, 50), "1000");
								if (GUI.Button (new Rect (198, 70, 200, 100), new GUIContent ("1", kongregateCoinIcon), "BackgroundButton")) {
										KongregateAPI.Instance ().PurchaseItem ("gold1000");
								}
								GUI.EndGroup ();
								// 10.000 Gold
								GUI.BeginGroup (new Rect (512, 164, 512 - 64, 384 - 164));
								GUI.DrawTexture (new Rect (0, 46, 128, 128), goldUpgradeIcon);
								GUI.Label (new Rect (148, 0, 300, 50), "10.000");
								if (GUI.Button (new Rect (198, 70, 200, 100), new GUIContent ("9", kongregateCoinPileIcon), "BackgroundButton")) {
										KongregateAPI.Instance ().PurchaseItem ("gold10000");
								}
								GUI.EndGroup ();
								// 50.000 Gold
								GUI.BeginGroup (new Rect (64, 384, 512 - 64, 604 - 384));
								GUI.DrawTexture (new Rect (0, 46, 128, 128), goldUpgradeIcon);
								GUI.Label (new Rect (148, 0, 300, 50), "50.000");
								if (GUI.Button (new Rect (198, 70, 200, 100), new GUIContent ("40", kongregateCoinPileIcon), "BackgroundButton")) {
										KongregateAPI.Instance ().PurchaseItem ("gold50000");
								}
								GUI.EndGroup ();
								// 100.000 Gold
								GUI.BeginGroup (new Rect (512, 384, 512 - 64, 604 - 384));
								GUI.DrawTexture (new Rect (0, 46, 128, 128), goldUpgradeIcon);
								GUI.Label (new Rect (148, 0, 300, 50), "100.000");
								if (GUI.Button (new Rect (198, 70, 200, 100), new GUIContent ("70", kongregateCoinPileIcon), "BackgroundButton")) {
										KongregateAPI.Instance ().PurchaseItem ("gold100000");
								}
								GUI.EndGroup ();
						} else {
								GUI.Label (new Rect (64, 164, 960 - 64, 604 - 164), "You are not logged in. You need to be logged in to buy gold.", "TutorialText");
								if (GUI.Button (new Rect (64, 604, 320 - 64, 100), "Login", "BackgroundButton")) {
										// Opens the platform login box while this dialogue stays
										// open. Connection is checked again on every pass, so the
										// package grid appears once the user counts as connected
										// and not a guest.
										KongregateAPI.Instance ().ShowLoginBox ();
								}
						}
						
						
						// Back is drawn in both branches and only clears this flag, which brings
						// the list back.
						if (GUI.Button (new Rect (760, 604, 200, 100), "Back", "BackgroundButton")) {
								showingBuyGoldDialogue = false;
						}
						GUI.EndGroup ();
				}

				// Drawn outside the dialogue branches, so it can be clicked even while a dialogue
				// is open. GUI.Button is evaluated before !IsFading(), so the button is still
				// drawn during a fade but a click then is ignored, which prevents a second
				// transition.
				if (GUI.Button (new Rect ((ScaledScreenWidth - 1000) / 2 + 750, (nativeVerticalResolution - 900) / 2 + 925, 300, 100), "Next Level", "BackgroundButton") && !IsFading ()) {
						// These steps run in order: the shop starts fading out, the player is
						// saved with the purchases made here, the game GUI fades in, its gold
						// display is updated at once, and the next level starts building.
						GameGUIController.Instance ().ShopMenuStartFadeOut ();
						PlayerPreferences.SavePlayerData (GameController.Instance ().CurrentPlayer, false);
						GameGUIController.Instance ().GameGUIStartFadeIn ();
						GameGUIController.Instance ().ImmediatelyUpdateGold ();
			
						LevelBuilder.Instance ().StartCreatingNextLevel ();	
				}
		}
}
