/*
 * Draws a pannable overhead map of the temple parts inside a fading menu, and lets the player
 * spend magic gems to teleport to a clicked room. The owner fills it in order: ResetMapData clears
 * the state and creates the list, AddMapData appends each part, and CalculateCoordinates finds the
 * grid center and the pan limits. Update turns a left-button drag into a clamped pixel offset.
 * OnGUI places each visited or revealed part at 64 pixels per grid cell, around that center plus
 * the offset. While the tourist has no map, the panel instead offers to consume a map part, or
 * says where to buy one.
 */
using System.Collections.Generic;

public class MiniMap : AbstractMenuFading {
	
	public UnityEngine.Texture2D roomTexture;
	public UnityEngine.Texture2D pillarTexture;
	public UnityEngine.Texture2D doorTextureNS;
	public UnityEngine.Texture2D doorTextureWE;
	public UnityEngine.Texture2D reliefTexture;
	public UnityEngine.Texture2D chestTextureNS;
	public UnityEngine.Texture2D chestTextureWE;
	public UnityEngine.Texture2D keyTexture;
	public UnityEngine.Texture2D arrowTextureN;
	public UnityEngine.Texture2D arrowTextureS;
	public UnityEngine.Texture2D arrowTextureW;
	public UnityEngine.Texture2D arrowTextureE;
	public UnityEngine.Texture2D characterTexture;
	
	public UnityEngine.Texture2D gemIcon;
	public UnityEngine.Texture2D mapIcon;
	
	
	/// <summary>
	/// Parts shown on the map, kept in the order they were added; null until ResetMapData runs, and
	/// OnGUI draws nothing inside the map area while it is null.
	/// </summary>
	private List<TemplePartCreator> mapData;
	/// <summary>
	/// Center of the parts' grid bounding box in grid units, set by CalculateCoordinates; drawing
	/// subtracts it so the middle of the level lands in the middle of the panel.
	/// </summary>
	private float medianPosX;
	private float medianPosY;
	/// <summary>
	/// Scaled mouse position, with y negated, captured when the drag began; only differences from
	/// it are used.
	/// </summary>
	private UnityEngine.Vector2 holdPosition;
	/// <summary>
	/// Pan offset committed when the last drag ended; a new drag adds its mouse delta to this.
	/// </summary>
	private UnityEngine.Vector2 mapOffset;
	/// <summary>
	/// Live pan offset in GUI pixels, already clamped, added to every drawn part and to the player
	/// marker.
	/// </summary>
	private UnityEngine.Vector2 currentOffset;
	
	/// <summary>
	/// Pan limits from CalculateCoordinates; at either extreme the outermost row or column of parts
	/// sits at the panel center.
	/// </summary>
	float minOffsetX;
	float maxOffsetX;
	float minOffsetY;
	float maxOffsetY;
	/// <summary>
	/// True between a left-button press and its release while not fading; cleared by StartFadeOut.
	/// </summary>
	private bool holdMouseButton;
	
	
	public void Start() {
		base.Start();
		
		// Each missing texture is only logged; drawing still goes ahead with the null reference.
		if(!roomTexture)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: roomTexture reference missing.");
		if(!pillarTexture)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: pillarTexture reference missing.");
		
		if(!doorTextureNS)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: doorTextureNS reference missing.");
		if(!doorTextureWE)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: doorTextureWE reference missing.");
		
		if(!reliefTexture)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: reliefTexture reference missing.");
		
		if(!chestTextureNS)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: chestTextureNS reference missing.");
		if(!chestTextureWE)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: chestTextureWE reference missing.");
		if(!keyTexture)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: keyTexture reference missing.");
		
		if(!arrowTextureN)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: arrowTextureN reference missing.");
		if(!arrowTextureS)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: arrowTextureS reference missing.");
		if(!arrowTextureW)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: arrowTextureW reference missing.");
		if(!arrowTextureE)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: arrowTextureE reference missing.");
		if(!characterTexture)
			UnityEngine.Debug.LogError(gameObject.name + ": " + GetType() + ".Start: characterTexture reference missing.");
		
		// Starts unpanned, so the level's center is in the middle of the panel.
		holdPosition = UnityEngine.Vector2.zero;
		mapOffset = UnityEngine.Vector2.zero;
		currentOffset = UnityEngine.Vector2.zero;
	}
	
	public void Update() {
		base.Update();
		if(!IsFading()) {
			// Converts real screen pixels into the scaled GUI space used by OnGUI, so a drag moves
			// the map by the same distance the cursor moved on screen.
			float scale = ScaledScreenWidth / UnityEngine.Screen.width;
			
			if(UnityEngine.Input.GetMouseButtonDown(0) && !holdMouseButton) {
				holdMouseButton = true;
				// Input.mousePosition grows upward while GUI y grows downward, so y is negated;
				// only differences of these values are used, so the sign flip alone is enough.
				holdPosition = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, -UnityEngine.Input.mousePosition.y) * scale;
			}
		
			if(UnityEngine.Input.GetMouseButtonUp(0) && holdMouseButton) {
				// Commits the clamped offset, so the next drag continues from where this one
				// stopped.
				mapOffset = currentOffset;
				holdMouseButton = false;
			}

			if(holdMouseButton) {
				// Offset is the committed pan plus how far the cursor moved since the press; e.g.
				// mapOffset (0,0), pressed at (100,-200), now at (160,-180) gives (60,20) before
				// clamping.
				currentOffset = mapOffset + (new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, -UnityEngine.Input.mousePosition.y) * scale - holdPosition);
				// Each axis is clamped on its own to the range from CalculateCoordinates.
				if(currentOffset.x < minOffsetX) {
					currentOffset.x = minOffsetX;
				} else if(currentOffset.x > maxOffsetX) {
					currentOffset.x = maxOffsetX;
				}
			
				if(currentOffset.y < minOffsetY) {
					currentOffset.y = minOffsetY;
				} else if(currentOffset.y > maxOffsetY) {
					currentOffset.y = maxOffsetY;
				}
			}
		}		
	}
	
	public void OnGUI() {
		base.OnGUI();
		// The panel is a square nativeVerticalResolution wide, centered horizontally in the scaled
		// screen.
		UnityEngine.GUI.Box(new UnityEngine.Rect((ScaledScreenWidth - nativeVerticalResolution) / 2, 10, nativeVerticalResolution, nativeVerticalResolution - 20), "Mini Map");
		if(UnityEngine.GUI.Button(new UnityEngine.Rect((ScaledScreenWidth + nativeVerticalResolution) / 2 - 70, 20, 50, 50), "X")) {
			// Clicks during a fade are ignored; movement flags are reset before the map closes.
			if(!IsFading()) {
				TouristController.Instance().ResetMovementBools();
				GameGUIController.Instance().ToggleMiniMap();
			}
		}		
		// Map area, inset 20 pixels at the sides and laid out in group-local coordinates, which
		// the posX and posY formulas below use.
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((ScaledScreenWidth - (nativeVerticalResolution - 40)) / 2, 70, nativeVerticalResolution - 40, nativeVerticalResolution - 160));
			if(mapData == null) {
				// The group must be closed before the early return to keep BeginGroup and EndGroup
				// balanced; the hint bar below is skipped in this case.
				UnityEngine.GUI.EndGroup();
				return;
			}
				if(TouristController.Instance().HasMiniMap) {
						// A revealed map shows every part; otherwise only parts the tourist has
						// visited are drawn.
						bool showMap = TouristController.Instance().MiniMapRevealed;
						foreach(TemplePartCreator templePart in mapData) {
							if(templePart.Visited || showMap) {
									// X is mirrored around the center and y is not, 64 pixels per
									// grid cell. For example, with medianPosX 4, a part at x 6
									// sits 128 pixels left of the area center before the pan
									// offset.
									float posX = (nativeVerticalResolution - 40) / 2 - (templePart.LevelPartData.x - medianPosX) * 64 + currentOffset.x;
									float posY = (nativeVerticalResolution - 160) / 2 + (templePart.LevelPartData.y - medianPosY) * 64 + currentOffset.y;
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX, posY, 64, 64 ), roomTexture);
								
								// Overlays are drawn in order, relief and key first, then doors,
								// chests and arrows, so later ones paint over earlier ones in the
								// same cell.
								if(templePart.hasRelief) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 16, posY  + 16, 32, 32 ), reliefTexture);
								}
					
								if(templePart.hasPillarNW) {
									// Pillars are 6-pixel squares set 9 pixels in from each corner
									// of the 64-pixel cell.
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 9, posY  + 9, 6, 6 ), pillarTexture);
								}
								if(templePart.hasPillarNE) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 48, posY  + 9, 6, 6 ), pillarTexture);
								}
								if(templePart.hasPillarSW) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 9, posY  + 48, 6, 6 ), pillarTexture);
								}
								if(templePart.hasPillarSE) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 48, posY  + 48, 6, 6 ), pillarTexture);
								}
			
								if(templePart.LevelPartData.hasKey) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 16, posY + 16, 32, 32 ), keyTexture);
								}
					
								
								if(templePart.HasDoorEast()) {
									// Door markers overhang the cell edge by 8 pixels, so they
									// straddle the border shared with the neighboring cell.
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 64 - 8, posY + 16, 16, 32 ), doorTextureWE);
								}
								if(templePart.HasDoorWest()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX - 8, posY + 16, 16, 32 ), doorTextureWE);
								}
								if(templePart.HasDoorNorth()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 16, posY - 8, 32, 16 ), doorTextureNS);
								}
								if(templePart.HasDoorSouth()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 16, posY + 64 - 8, 32, 16 ), doorTextureNS);
								}
								
								if(templePart.HasChestEast()) {
									// Chests sit just inside the wall on their side: 12 pixels in
									// from that edge and centered along it.
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 64 - 20, posY + 24, 8, 16 ), chestTextureWE);
								}
								if(templePart.HasChestWest()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 12, posY + 24, 8, 16 ), chestTextureWE);
								}
								if(templePart.HasChestNorth()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 12, 16, 8 ), chestTextureNS);
								}
								if(templePart.HasChestSouth()) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 64 - 20, 16, 8 ), chestTextureNS);
								}
								
								if(templePart.entryPositionE) {
									// An entry arrow uses the same spot as the exit arrow on that
									// side but points the opposite way.
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 64 - 24, posY + 24, 16, 16 ), arrowTextureW);
								}
								if(templePart.entryPositionW) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 8, posY + 24, 16, 16 ), arrowTextureE);
								}
								if(templePart.entryPositionN) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 8, 16, 16 ), arrowTextureS);
								}
								if(templePart.entryPositionS) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 64 - 24, 16, 16 ), arrowTextureN);
								}
								
								
								if(templePart.exitPositionE) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 64 - 24, posY + 24, 16, 16 ), arrowTextureE);
								}
								if(templePart.exitPositionW) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 8, posY + 24, 16, 16 ), arrowTextureW);
								}
								if(templePart.exitPositionN) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 8, 16, 16 ), arrowTextureN);
								}
								if(templePart.exitPositionS) {
									UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(posX + 24, posY + 64 - 24, 16, 16 ), arrowTextureS);
								}
								// Each drawn cell becomes a transparent teleport button while the
								// player owns a magic gem or the blue magic gem.
								if(GameController.Instance().CurrentPlayer.numMagicGems > 0 || GameController.Instance().CurrentPlayer.hasBlueMagicGem) {
									if(UnityEngine.GUI.Button(new UnityEngine.Rect(posX, posY, 64, 64), string.Empty, "MapOverlayButton")) {
										// Clicking the room the tourist is already in does
										// nothing; otherwise the map closes before the move.
										if(TouristController.Instance().CurrentTemplePart != templePart && !IsFading()) {
											GameGUIController.Instance().ToggleMiniMap();
											// The blue gem makes teleporting free; otherwise one
											// gem is taken by reading CurrentPlayer into a local,
											// decrementing it and assigning it back.
											if(!GameController.Instance().CurrentPlayer.hasBlueMagicGem) {
												PlayerData tmpPlayerData = GameController.Instance().CurrentPlayer;
												--tmpPlayerData.numMagicGems;
												if(GameController.Instance().compiledForKongregate) {
													KongregateAPI.Instance().SubmitStat(KongregateAPI.MagicGemsUsed, 1);
												}
												GameController.Instance().CurrentPlayer = tmpPlayerData;
											}
											// An occupied center in a room that is neither entry
											// nor exit puts the tourist 2 units along +z from the
											// center.
											if(templePart.CenterPositionOccupied && !templePart.LevelPartData.isExit && !templePart.LevelPartData.isEntry) {
												TouristController.Instance().SetPosition(templePart.transform.position + new UnityEngine.Vector3(0, 0, 2));
											} else {
												// With an arrow trap, the tourist is placed 2 units
												// off center, on the same side of the room as their
												// current position along the trap's cross axis.
												if(templePart.HasArrowTrapNS) {
													if(TouristController.Instance().transform.position.x > templePart.transform.position.x) {
														TouristController.Instance().SetPosition(templePart.transform.position + new UnityEngine.Vector3(2, 0, 0));
													} else {
														TouristController.Instance().SetPosition(templePart.transform.position + new UnityEngine.Vector3(-2, 0, 0));
													}
												} else if(templePart.HasArrowTrapWE) {
													if(TouristController.Instance().transform.position.z > templePart.transform.position.z) {
														TouristController.Instance().SetPosition(templePart.transform.position + new UnityEngine.Vector3(0, 0, 2));
													} else {
														TouristController.Instance().SetPosition(templePart.transform.position + new UnityEngine.Vector3(0, 0, -2));
													}
												} else {
													TouristController.Instance().SetPosition(templePart.transform.position);
												}
											}
											// Teleporting into a room with skeletons makes the
											// tourist invulnerable.
											if(templePart.HasSkeletons) {
												TouristController.Instance().MakeInvulnerable();
											}
											TouristController.Instance().ResetMovementBools();
										}
									}
								}
							}
						}
						
						// World position divided by 10 gives grid units, mapped like the parts.
						// Adding 32 and subtracting 8 centers the 16-pixel marker in its 64-pixel
						// cell; the world z axis feeds the map's y.
						float playerPosX = (nativeVerticalResolution - 40) / 2 - (TouristController.Instance().transform.position.x / 10 - medianPosX) * 64 + 32 - 8 + currentOffset.x;
						float playerPosY = (nativeVerticalResolution - 160) / 2 + (TouristController.Instance().transform.position.z / 10 - medianPosY) * 64 + 32 - 8 + currentOffset.y;
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(playerPosX, playerPosY, 16, 16 ), characterTexture);
				} else {
					// With map parts in stock, one click consumes one part and sets HasMiniMap,
					// which takes effect from the next OnGUI pass.
					if(GameController.Instance().CurrentPlayer.numMaps > 0) {
						if(UnityEngine.GUI.Button(new UnityEngine.Rect((nativeVerticalResolution - 300) / 2, (nativeVerticalResolution - 200) / 2, 300, 100), "Activate Map", "BackgroundButton")) {
							PlayerData tmpPlayerData = GameController.Instance().CurrentPlayer;
							--tmpPlayerData.numMaps;
							if(GameController.Instance().compiledForKongregate) {
								KongregateAPI.Instance().SubmitStat(KongregateAPI.MapPartsUsed, 1);
							}
							GameController.Instance().CurrentPlayer = tmpPlayerData;
							TouristController.Instance().HasMiniMap = true;
						}
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect((nativeVerticalResolution -  150) / 2, (nativeVerticalResolution + 50) / 2, 50, 50), mapIcon);
						UnityEngine.GUI.Label(new UnityEngine.Rect(nativeVerticalResolution / 2, (nativeVerticalResolution + 50) / 2, 300, 100), "(" + GameController.Instance().CurrentPlayer.numMaps.ToString() + ")");
						UnityEngine.GUI.Label(new UnityEngine.Rect((nativeVerticalResolution - 550) / 2, (nativeVerticalResolution + 150) / 2, 550, 50), "This consumes a map piece.");	
					} else {
						UnityEngine.GUI.Label(new UnityEngine.Rect((nativeVerticalResolution - 550) / 2, (nativeVerticalResolution - 150) / 2, 550, 50), "You need to use a map part");
						UnityEngine.GUI.Label(new UnityEngine.Rect((nativeVerticalResolution - 550) / 2, (nativeVerticalResolution - 50) / 2, 550, 50), "to show the mini map.");
						UnityEngine.GUI.Label(new UnityEngine.Rect((nativeVerticalResolution - 550) / 2, (nativeVerticalResolution + 50) / 2, 550, 50), "Buy them in the shop.");
					}
				}
		UnityEngine.GUI.EndGroup();
		
		// Hint bar below the map area; it is drawn only once the map is active.
		UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((ScaledScreenWidth - (nativeVerticalResolution - 40)) / 2, nativeVerticalResolution - 90, nativeVerticalResolution - 40, 50));
			if(TouristController.Instance().HasMiniMap) {
				// Inner 900-pixel group centered in the bar, so the hint and gem count line up
				// regardless of the panel width.
				UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((nativeVerticalResolution - 900) / 2, 0, 900, 100));
					if(GameController.Instance().CurrentPlayer.hasBlueMagicGem) {
						UnityEngine.GUI.Label(new UnityEngine.Rect(50, 0, 580, 50), "Click a room to Teleport");
					} else if(GameController.Instance().CurrentPlayer.numMagicGems > 0) {
						UnityEngine.GUI.Label(new UnityEngine.Rect(50, 0, 580, 50), "Click a room to Teleport");
						UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(600, 0, 50, 50), gemIcon);
						UnityEngine.GUI.Label(new UnityEngine.Rect(670, 0, 80, 50), "(" + GameController.Instance().CurrentPlayer.numMagicGems + ")");
					} else {
						UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, 900, 50), "You can use gems to teleport to other rooms.");
					}
				UnityEngine.GUI.EndGroup();
			}
		UnityEngine.GUI.EndGroup();
	}
	
	/// <summary>
	/// Clears panning and centering and creates an empty list; must run before AddMapData, which
	/// appends to that list.
	/// </summary>
	public void ResetMapData() {
		holdPosition = UnityEngine.Vector2.zero;
		mapOffset = UnityEngine.Vector2.zero;
		currentOffset = UnityEngine.Vector2.zero;
		medianPosX = 0;
		medianPosY = 0;
		mapData = new System.Collections.Generic.List<TemplePartCreator>();
	}
	
	public void AddMapData(TemplePartCreator data) {
		mapData.Add(data);
	}

	/// <summary>
	/// Finds the grid bounding box, its center and the pan limits. Parts at x 2 to 6 give
	/// medianPosX 4, minOffsetX (4-6)*64 = -128 and maxOffsetX (4-2)*64 = 128. With an empty list,
	/// the seeds stay and the center becomes 25.
	/// </summary>
	public void CalculateCoordinates() {
		// Seeds of 50 for the minima and 0 for the maxima are replaced by any part coordinate
		// below 50 or above 0.
		float currentMinX = 50;
		float currentMaxX = 0;
		float currentMinY = 50;
		float currentMaxY = 0;
		foreach(TemplePartCreator templePart in mapData) {
			if(templePart.LevelPartData.x < currentMinX) currentMinX = templePart.LevelPartData.x;
			if(templePart.LevelPartData.x > currentMaxX) currentMaxX = templePart.LevelPartData.x;
			if(templePart.LevelPartData.y < currentMinY) currentMinY = templePart.LevelPartData.y;
			if(templePart.LevelPartData.y > currentMaxY) currentMaxY = templePart.LevelPartData.y;
		}
		medianPosX = (currentMinX + currentMaxX) / 2.0f;
		medianPosY = (currentMinY + currentMaxY) / 2.0f;
		
		minOffsetX = (medianPosX - currentMaxX) * 64;
		maxOffsetX = (medianPosX - currentMinX) * 64;
		minOffsetY = (medianPosY - currentMaxY) * 64;
		maxOffsetY = (medianPosY - currentMinY) * 64;

	}
	
	public void StartFadeOut() {
		// Input is not read while fading, so a release during the fade would be missed; clearing
		// the flag stops a drag from resuming when the map reappears.
		holdMouseButton = false;
		base.StartFadeOut();
	}
}
