/*
 * Shows the current level as a label image followed by digit images cut from one texture atlas,
 * centred on screen. Start converts each configured pixel rectangle into texture coordinates.
 * Restart reads the level, builds its digit string and total width, and begins the animation.
 * Update grows the display for growTime seconds, then fades and shrinks it, and OnGUI draws it
 * while alpha is above zero.
 */
using UnityEngine;

public class CurrentLevelDisplay : AbstractMenuBase
{
	public Texture numbersTexture;
	
	/// <summary>
	/// Source rectangles are in atlas pixels, with the origin at the top-left.
	/// </summary>
	public Rect oneRect, twoRect, threeRect, fourRect, fiveRect, sixRect, sevenRect, eightRect, nineRect, zeroRect;
	
	public Rect levelRect;
	
	public float animationSpeed = 2f;
	
	public float growTime = 5; 
	
	private float size = 1;
	
	/// <summary>
	/// Starts at zero, so nothing is drawn until Restart runs.
	/// </summary>
	private float alpha;
	
	private float growTimeLeft;
	
	private Rect normalizedoneRect, normalizedtwoRect, normalizedthreeRect, normalizedfourRect, normalizedfiveRect, normalizedsixRect, normalizedsevenRect, normalizedeightRect, normalizednineRect, normalizedzeroRect;

	private Rect normalizedLevelRect;
	
	private float currentDisplayWidth;

	private float currentDisplayHeight;

	private string currentLevelString = "0";
	
	private void Update()
	{
		// During the growth phase, size rises by 0.1*animationSpeed per second; afterwards alpha
		// falls by animationSpeed per second and size by half that. With the defaults 2 and 5,
		// size reaches 2.0 after five seconds, then alpha hits zero 0.5 s later with size near
		// 1.5.
		if (growTimeLeft > 0)
		{
			growTimeLeft -= Time.deltaTime;
			
			size += Time.deltaTime * animationSpeed * 0.1f;
		}
		else if (alpha > 0)
		{
			alpha -= Time.deltaTime * animationSpeed;
			
			size -= Time.deltaTime * animationSpeed / 2f;
		}
	}
	
	public void Start()
	{
		// The base Start runs first; numbersTexture must be assigned, because its size is read for
		// every rectangle below.
		base.Start();
		
		// normalize
		normalizedoneRect = NormalizeRect(oneRect, numbersTexture.width, numbersTexture.height);
		normalizedtwoRect = NormalizeRect(twoRect, numbersTexture.width, numbersTexture.height);
		normalizedthreeRect = NormalizeRect(threeRect, numbersTexture.width, numbersTexture.height);	
		normalizedfourRect = NormalizeRect(fourRect, numbersTexture.width, numbersTexture.height);		
		normalizedfiveRect = NormalizeRect(fiveRect, numbersTexture.width, numbersTexture.height);	
		normalizedsixRect = NormalizeRect(sixRect, numbersTexture.width, numbersTexture.height);
		normalizedsevenRect = NormalizeRect(sevenRect, numbersTexture.width, numbersTexture.height);
		normalizedeightRect = NormalizeRect(eightRect, numbersTexture.width, numbersTexture.height);		
		normalizednineRect = NormalizeRect(nineRect, numbersTexture.width, numbersTexture.height);		
		normalizedzeroRect = NormalizeRect(zeroRect, numbersTexture.width, numbersTexture.height);
		
		normalizedLevelRect = NormalizeRect(levelRect, numbersTexture.width, numbersTexture.height);
		
		// Height stays the unscaled label height; OnGUI multiplies it by size only for the group's
		// height.
		currentDisplayHeight = levelRect.height;
	}
	
	public void Restart()
	{	
		alpha = 1;
		
		size = 1;
		
		growTimeLeft = growTime;

		// Shows the stored level index plus one; for example, index 4 displays "5".
		currentLevelString = (GameController.Instance().CurrentPlayer.currentLevel + 1).ToString();
		
		currentDisplayWidth = 0f;
		
		// Sums the width of each digit's rectangle; characters outside 0-9 add nothing here and
		// are drawn as empty rectangles later.
		foreach (char c in currentLevelString) 
		{
			switch (c) 
			{ 
				case '0':
					currentDisplayWidth += zeroRect.width; break; 
				case '1': 
					currentDisplayWidth += oneRect.width; break; 
				case '2': 
					currentDisplayWidth += twoRect.width; break; 
				case '3': 
					currentDisplayWidth += threeRect.width; break; 
				case '4': 
					currentDisplayWidth += fourRect.width; break; 
				case '5': 
					currentDisplayWidth += fiveRect.width; break; 
				case '6': 
					currentDisplayWidth += sixRect.width; break; 
				case '7': 
					currentDisplayWidth += sevenRect.width; break; 
				case '8': 
					currentDisplayWidth += eightRect.width; break; 
				case '9': 
					currentDisplayWidth += nineRect.width; break;
			} 
		}
		
		// Adds the label width plus the 20-unit gap placed between the label and the digits.
		currentDisplayWidth += 20 + levelRect.width;
	}
	
	public void OnGUI() 
	{ 
		base.OnGUI();
		
		GUI.depth = 10;
		
		if (alpha > 0)
		{
			Color tmpColor = GUI.color;
			
			// The fade works through the alpha of GUI.color, which affects every texture drawn in
			// the group.
			tmpColor.a = (alpha);
			
			GUI.color = tmpColor;
			
			// layout
			GUI.BeginGroup(new Rect((ScaledScreenWidth - currentDisplayWidth * size)/2, (nativeVerticalResolution - currentDisplayHeight )/2, currentDisplayWidth*size, currentDisplayHeight*size));
			
			// Widths, heights and the 20-unit gap are all multiplied by size and accumulate left
			// to right. The group is centred on the scaled width of the whole string, so it stays
			// centred as size changes.
			float displayStartX = 0f;
			
			GUI.DrawTextureWithTexCoords(new Rect(displayStartX, 0, levelRect.width*size, levelRect.height*size), numbersTexture, normalizedLevelRect);

			displayStartX += (20 + levelRect.width) * size;
			
			foreach (char c in currentLevelString) 
			{ 
				Rect currentTextureRect = new Rect(); 
				Rect currentNormalizedTextureRect = new Rect(); 
				
				switch (c) 
				{ 
					case '0': currentTextureRect = zeroRect; 
					currentNormalizedTextureRect = normalizedzeroRect; 
					break; 
					case '1': currentTextureRect = oneRect; 
					currentNormalizedTextureRect = normalizedoneRect; 
					break; 
					case '2': currentTextureRect = twoRect; 
					currentNormalizedTextureRect = normalizedtwoRect; 
					break; 
					case '3': currentTextureRect = threeRect; 
					currentNormalizedTextureRect = normalizedthreeRect; 
					break; 
					case '4': currentTextureRect = fourRect; 
					currentNormalizedTextureRect = normalizedfourRect; 
					break; 
					case '5': currentTextureRect = fiveRect; 
					currentNormalizedTextureRect = normalizedfiveRect; 
					break; 
					case '6': currentTextureRect = sixRect; 
					currentNormalizedTextureRect = normalizedsixRect; 
					break; 
					case '7': currentTextureRect = sevenRect; 
					currentNormalizedTextureRect = normalizedsevenRect; 
					break; 
					case '8': currentTextureRect = eightRect; 
					currentNormalizedTextureRect = normalizedeightRect; 
					break; 
					case '9': currentTextureRect = nineRect; 
					currentNormalizedTextureRect = normalizednineRect; 
					break; 
				}
				
				GUI.DrawTextureWithTexCoords(new Rect(displayStartX, 0, currentTextureRect.width * size, currentTextureRect.height * size), numbersTexture, currentNormalizedTextureRect); 
				
				displayStartX += currentTextureRect.width * size; 
			} 
			
			GUI.EndGroup();
		}
	}
	
	private Rect NormalizeRect(Rect rectToNormalize, int width, int height)
	{
		// Converts a top-left pixel rectangle to bottom-left texture coordinates by flipping y.
		// Example: a 512x512 atlas and the rect (0, 0, 64, 128) give (0, 0.75, 0.125, 0.25).
		return new Rect(rectToNormalize.x/width, 1-(rectToNormalize.y + rectToNormalize.height)/height, rectToNormalize.width/width, rectToNormalize.height/height);
	}
}
