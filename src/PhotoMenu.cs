/*
 * Presents queued photographs one at a time as a full-screen framed print that slides in from the
 * right, holds for a set time, then slides out to the left, pausing the game while any are
 * pending. AddPhotograph appends to a list that Update takes from the end, so the most recently
 * added photo is shown first. Each photo that leaves the screen is copied into a new texture and
 * stored in a PhotoTriplet. When the oldest triplet is full, its combo result is shown for seven
 * seconds and then its points are awarded. OnGUI draws from the slots and offsets that Update
 * sets: the incoming print, the outgoing print, the three-slot strip of the oldest triplet, and
 * either the combo text or a hover label.
 */
using UnityEngine;
using System.Collections.Generic;

public class PhotoMenu : AbstractMenuFading {
	public Texture white;
	public Texture reflectionEffect;
	
	public float timeToShowPhotograph = 3;
	public int photoSize = 700;
	public float slideSpeed = 30;
	
	/// <summary>
	/// Waiting photos; Update removes from the end, so this list acts as a stack.
	/// </summary>
	private List<Photograph> photographsToPresent;
	
	/// <summary>
	/// Slot that is sliding out, drawn with offset2; a slot whose photoTexture is unset counts as
	/// empty.
	/// </summary>
	private Photograph currentPhotograph;
	/// <summary>
	/// Slot that is sliding in or on display, drawn with offset1; it is refilled from
	/// photographsToPresent only when empty.
	/// </summary>
	private Photograph nextPhotograph;
	/// <summary>
	/// Seconds left on display; positive only after the incoming slide has finished, which is also
	/// the only time a key press skips ahead.
	/// </summary>
	private float currentTimeToShowPhotograph;
	
	/// <summary>
	/// Set 1 frames nextPhotograph and set 2 frames currentPhotograph. With the default photoSize
	/// of 700, the border is 780 wide and 960 tall, leaving 40 px around the photo and room below
	/// for the title, which starts 20 px under the photo's bottom edge.
	/// </summary>
	private Rect drawRect1;
	private Rect borderRect1;
	private Rect titleRect1;
	
	private Rect drawRect2;
	private Rect borderRect2;
	private Rect titleRect2;
	
	/// <summary>
	/// Horizontal shift of the incoming group, running from screen width down to 0, and of the
	/// outgoing group, running from -0.1 toward minus screen width.
	/// </summary>
	private float offset1;
	private float offset2;
	
	private List<PhotoTriplet> miniPhotographTriplets;
	
	/// <summary>
	/// Seconds left to show the oldest triplet's combo; its points are paid when this reaches zero.
	/// </summary>
	private float showComboTimeLeft;

	public void Start () {
		base.Start ();
		photographsToPresent = new List<Photograph>();
		miniPhotographTriplets = new List<PhotoTriplet>();
		
		drawRect1 = new Rect((ScaledScreenWidth - photoSize) / 2,  (nativeVerticalResolution - photoSize) / 2, photoSize, photoSize);
		borderRect1 = new Rect((ScaledScreenWidth - photoSize - 40 - 40) / 2, (nativeVerticalResolution - photoSize - 40 - 40) / 2, photoSize + 40 + 40, photoSize + 40 + 220);
		titleRect1 = new Rect((ScaledScreenWidth - photoSize - 40) / 2, (nativeVerticalResolution + photoSize + 40) / 2, photoSize + 40, 200);
		
		drawRect2 = new Rect((ScaledScreenWidth - photoSize) / 2,  (nativeVerticalResolution - photoSize) / 2, photoSize, photoSize);
		borderRect2 = new Rect((ScaledScreenWidth - photoSize - 40 - 40) / 2, (nativeVerticalResolution - photoSize - 40 - 40) / 2, photoSize + 40 + 40, photoSize + 40 + 220);
		titleRect2 = new Rect((ScaledScreenWidth - photoSize - 40) / 2, (nativeVerticalResolution + photoSize + 40) / 2, photoSize + 40, 200);
		
	}
	
	public void Update () {
		base.Update ();
		
		// Nothing advances while the menu fades or is inactive, so slides and timers freeze.
		if(IsFading() || !gameObject.active)
			return;
		
		if(photographsToPresent.Count > 0) {
			// The game stays paused from the first queued photo until the last one has slid out.
			if(!GameController.Instance().Paused)
				GameController.Instance().Paused = true;
			
			if(!nextPhotograph.photoTexture) {
				nextPhotograph = photographsToPresent[photographsToPresent.Count - 1];
				// Starting one screen width to the right puts the new print fully off screen.
				offset1 = ScaledScreenWidth;
				photographsToPresent.RemoveAt(photographsToPresent.Count - 1);
			}
		}
		
		if(currentPhotograph.photoTexture || nextPhotograph.photoTexture) {
			// A key during the hold ends it at once, doing the same hand-over as the timer below.
			if(Input.anyKey && currentTimeToShowPhotograph > 0) {
				currentPhotograph = nextPhotograph;
				nextPhotograph = new Photograph();
				offset2 = -0.1f;
				currentTimeToShowPhotograph = 0;
			}
			if(offset1 > 0) {
				// Each frame removes half the remaining distance, scaled by deltaTime and
				// slideSpeed, which gives an ease-out. With slideSpeed 30 and a 1/60 s frame,
				// offset1 shrinks by a quarter. Since it would never reach zero this way, it snaps
				// to 0 once under 1 px and starts the hold timer.
				offset1 -= (((offset1) / 2) * Time.deltaTime) * slideSpeed;
				if(offset1 < 1) {
					offset1 = 0;
					currentTimeToShowPhotograph = timeToShowPhotograph;
				}
			}
			if(currentTimeToShowPhotograph > 0) {
				currentTimeToShowPhotograph -= Time.deltaTime;
				if(currentTimeToShowPhotograph <= 0) {
					currentPhotograph = nextPhotograph;
					nextPhotograph = new Photograph();
					offset2 = -0.1f;
				}
			}
			if(currentPhotograph.photoTexture) {
				// Offset2 is negative, so adding its own scaled value makes it grow more negative.
				// With slideSpeed 30 and a 1/60 s frame it doubles each frame, which gives an
				// ease-in. The -0.1 start keeps it from staying at zero.
				offset2 += ((offset2) * 2 * Time.deltaTime) * slideSpeed;
				if(offset2 < -ScaledScreenWidth) {
					// Photos are appended to the newest triplet, and a new one is opened when
					// there is none or the newest is full.
					if(miniPhotographTriplets.Count == 0)
						miniPhotographTriplets.Add(new PhotoTriplet());
					if(miniPhotographTriplets[miniPhotographTriplets.Count - 1].IsTripletFull())
						miniPhotographTriplets.Add(new PhotoTriplet());
					
					Photograph photo = new Photograph();
					photo.photoSubtitle = currentPhotograph.photoSubtitle;
					// The shown texture is copied into a new RGB24 texture so the original can be
					// destroyed below while the strip keeps its own image.
					photo.photoTexture = new Texture2D(currentPhotograph.photoTexture.width, currentPhotograph.photoTexture.height, TextureFormat.RGB24, false);
					photo.type = currentPhotograph.type;
					photo.photoTexture.SetPixels(currentPhotograph.photoTexture.GetPixels());
					photo.photoTexture.Apply();
					miniPhotographTriplets[miniPhotographTriplets.Count - 1].AddPhoto(photo);
					
					// Only the oldest triplet drives the combo display.
					if(miniPhotographTriplets[0].IsTripletFull())
						showComboTimeLeft = 7;
					
					Destroy(currentPhotograph.photoTexture);
					currentPhotograph = new Photograph();
					
					// currentPhotograph was just cleared, so this unpauses only when nothing is
					// queued or sliding in.
					if(photographsToPresent.Count == 0 && !currentPhotograph.photoTexture && !nextPhotograph.photoTexture)
						GameController.Instance().Paused = false;
				}
			}
		}
		
		if(showComboTimeLeft > 0) {
			showComboTimeLeft -= Time.deltaTime;
			if(showComboTimeLeft <= 0) {
				// Once the combo has been shown, the oldest triplet's points are added and its
				// copied textures freed. If the next triplet is already full, it starts its own
				// seven seconds.
				GameController.Instance().AddPoints(miniPhotographTriplets[0].result.points);
				foreach(Photograph photograph in miniPhotographTriplets[0].photographs)
					Destroy(photograph.photoTexture);
				miniPhotographTriplets.RemoveAt(0);
				if(miniPhotographTriplets.Count > 0 && miniPhotographTriplets[0].IsTripletFull())
					showComboTimeLeft = 7;
			}
		}
	}

	public void OnGUI () {
		base.OnGUI ();
		
		// Each print draws, in order, the white border, the photo, its subtitle and the reflection
		// overlay across the whole border. The group's x offset slides all of them together.
		if(nextPhotograph.photoTexture) {
			GUI.BeginGroup(new Rect(offset1, 0, ScaledScreenWidth, nativeVerticalResolution));
			
			GUI.DrawTexture(borderRect1, white, ScaleMode.StretchToFill);
			GUI.DrawTexture(drawRect1, nextPhotograph.photoTexture, ScaleMode.StretchToFill);
			GUI.Label (titleRect1, nextPhotograph.photoSubtitle, "PhotoTitle");
			GUI.DrawTexture(borderRect1, reflectionEffect, ScaleMode.StretchToFill);
			
			GUI.EndGroup();
		}
		if(currentPhotograph.photoTexture) {
			GUI.BeginGroup(new Rect(offset2, 0, ScaledScreenWidth, nativeVerticalResolution));
			
			GUI.DrawTexture(borderRect2, white, ScaleMode.StretchToFill);
			GUI.DrawTexture(drawRect2, currentPhotograph.photoTexture, ScaleMode.StretchToFill);
			GUI.Label (titleRect2, currentPhotograph.photoSubtitle, "PhotoTitle");
			GUI.DrawTexture(borderRect2, reflectionEffect, ScaleMode.StretchToFill);
			
			GUI.EndGroup();
		}
		
		// The strip holds three 84 px slots on a 94 px pitch, 282 px wide in total, centred near
		// the top. A filled slot shows its photo inset 10 px as a 64 px square, and an empty slot
		// shows a half-transparent white square.
		GUI.BeginGroup(new Rect((ScaledScreenWidth - 282) / 2, 20, 94 * 3, 104));
		
		float accumulated = 0;
		if(miniPhotographTriplets.Count > 0) {
			foreach(Photograph photograph in miniPhotographTriplets[0].photographs) {
				if(photograph.photoTexture) {
					GUI.DrawTexture(new Rect(accumulated, 0, 84, 84), white);
					GUI.DrawTexture(new Rect(accumulated + 10, 10, 64, 64), photograph.photoTexture);
				} else {
					// GUI.color is saved and restored so the transparency affects only this
					// square.
					Color color = GUI.color;
					Color transparentColor = color;
					transparentColor.a = 0.5f;
					GUI.color = transparentColor;
					
					GUI.DrawTexture(new Rect(accumulated, 0, 84, 84), white);
					
					GUI.color = color;
				}
				accumulated += 94;
			}
		}
		
		GUI.EndGroup();
		
		if(showComboTimeLeft > 0) {
			// Four black copies, shifted 5 px left, right, up and down behind the centred coloured
			// label, give the text an outline.
			GUI.Label(new Rect(10, 144,ScaledScreenWidth, 100), miniPhotographTriplets[0].result.name, "ComboLabelBlack");
			GUI.Label(new Rect(0, 144,ScaledScreenWidth, 100), miniPhotographTriplets[0].result.name, "ComboLabelBlack");
			GUI.Label(new Rect(5, 139,ScaledScreenWidth, 100), miniPhotographTriplets[0].result.name, "ComboLabelBlack");
			GUI.Label(new Rect(5, 149,ScaledScreenWidth, 100), miniPhotographTriplets[0].result.name, "ComboLabelBlack");
			GUI.Label(new Rect(5, 144,ScaledScreenWidth, 100), miniPhotographTriplets[0].result.name, "ComboLabel");
			GUI.Label(new Rect(10, 224,ScaledScreenWidth, 100), "+ " + miniPhotographTriplets[0].result.points + " points", "ComboLabelBlack");
			GUI.Label(new Rect(0, 224,ScaledScreenWidth, 100), "+ " + miniPhotographTriplets[0].result.points + " points", "ComboLabelBlack");
			GUI.Label(new Rect(5, 219,ScaledScreenWidth, 100), "+ " + miniPhotographTriplets[0].result.points + " points", "ComboLabelBlack");
			GUI.Label(new Rect(5, 229,ScaledScreenWidth, 100), "+ " + miniPhotographTriplets[0].result.points + " points", "ComboLabelBlack");
			GUI.Label(new Rect(5, 224,ScaledScreenWidth, 100), "+ " + miniPhotographTriplets[0].result.points + " points", "ComboLabel");
		} else {
			// Input.mousePosition has its origin at the bottom left while GUI uses the top left,
			// so y is flipped and both axes are scaled to the GUI's coordinate width.
			float scale = ScaledScreenWidth / Screen.width;
			Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y) * scale;
			
			if(miniPhotographTriplets.Count > 0) {
				for(int i = 0;i < 3;i++) {
					// Slots fill in order, so the loop stops at the first index not below
					// currentPhoto. Hovering a filled slot labels its photo type, with "Error" for
					// any other type.
					if(miniPhotographTriplets[0].currentPhoto > i) {
						Rect rect = new Rect(((ScaledScreenWidth - 282) / 2) + (i * 94),20,84,84);
						if(rect.Contains(mousePosition)) {
							string type = "Error";
							switch(miniPhotographTriplets[0].photographs[i].type) {
							case PhotoType.Artefact: type = "Artefact"; break;
							case PhotoType.Monster: type = "Monster"; break;
							case PhotoType.Plant: type = "Plant"; break;
							case PhotoType.Skeleton: type = "Skeleton"; break;
							}
							
							GUI.Label(new Rect(10, 144,ScaledScreenWidth, 100), type, "ComboLabelBlack");
							GUI.Label(new Rect(0, 144,ScaledScreenWidth, 100), type, "ComboLabelBlack");
							GUI.Label(new Rect(5, 139,ScaledScreenWidth, 100), type, "ComboLabelBlack");
							GUI.Label(new Rect(5, 149,ScaledScreenWidth, 100), type, "ComboLabelBlack");
							GUI.Label(new Rect(5, 144,ScaledScreenWidth, 100), type, "ComboLabel");
						}
					} else {
						break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Queues a photo; the next Update pauses the game and begins presenting it.
	/// </summary>
	public void AddPhotograph(Photograph photograph) {
		photographsToPresent.Add(photograph);
	}

}
