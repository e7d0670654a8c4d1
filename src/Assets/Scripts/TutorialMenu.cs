/// <summary>
/// Shows hover help for HUD elements and inventory slots. Start builds fixed headline-and-text
/// entries and their hover rectangles. Update converts the mouse into the scaled GUI space and
/// picks the first entry whose rectangle contains it, checking inventory slots only while the
/// inventory is shown. OnGUI then draws that entry in a box anchored to the bottom of the screen,
/// and a HUD match takes priority over an inventory match. Rectangles depend on ScaledScreenWidth,
/// so they are rebuilt whenever the real screen size changes.
/// </summary>
public class TutorialMenu : AbstractMenuBase {
	
	private TutorialEntry[] tutorialEntries;
	private TutorialEntry[] inventoryTutorialEntries;
		
	/// <summary>
	/// Index of the hovered entry in each array; -1 means nothing is hovered, and OnGUI draws
	/// nothing then.
	/// </summary>
	private int currentTutorialIndex = -1;
	private int currentInventoryIndex = -1;
	
		
	/// <summary>
	/// Last seen real screen size, compared each frame to detect a resolution change.
	/// </summary>
	private int curScreenHeight;
	private int curScreenWidth;	
	
	
	public void Start() {
		base.Start();
		
		tutorialEntries = new TutorialEntry[4];
		
		tutorialEntries[0]= new TutorialEntry();
		tutorialEntries[0].headline = "Inventory";
		tutorialEntries[0].tutorialText = new string[1];
		tutorialEntries[0].tutorialText[0] = "Shows which items you have.";
		
		tutorialEntries[1]= new TutorialEntry();
		tutorialEntries[1].headline = "Photo Flash";
		tutorialEntries[1].tutorialText = new string[3];
		tutorialEntries[1].tutorialText[0] = "Click here or press 'Space' to photograph and stun";
		tutorialEntries[1].tutorialText[1] = "skeletons. Hold here or hold 'Space' to unleash a";
		tutorialEntries[1].tutorialText[2] = "deadly flash (costs one battery).";
		
		tutorialEntries[2]= new TutorialEntry();
		tutorialEntries[2].headline = "Mini-Map";
		tutorialEntries[2].tutorialText = new string[1];
		tutorialEntries[2].tutorialText[0] = "Click here or press 'M' to show the mini-map.";
		
		tutorialEntries[3]= new TutorialEntry();
		tutorialEntries[3].headline = "Compass";
		tutorialEntries[3].tutorialText = new string[2];
		tutorialEntries[3].tutorialText[0] = "Points to the key for the exit. When the key was"; 
		tutorialEntries[3].tutorialText[1] = "found, it points to the exit.";
		
		 
		// All eight slots are allocated first so every element can be read by Update; only the
		// first six receive text here.
		inventoryTutorialEntries = new TutorialEntry[8];
		for(int i = 0; i < inventoryTutorialEntries.Length; i++) {
			inventoryTutorialEntries[i]= new TutorialEntry();
		}
		inventoryTutorialEntries[0].headline = "Grappling Hook";
		inventoryTutorialEntries[0].tutorialText = new string[1];
		inventoryTutorialEntries[0].tutorialText[0] = "Saves you from a pit trap.";
		
		inventoryTutorialEntries[1].headline = "Photo Flash Battery";
		inventoryTutorialEntries[1].tutorialText = new string[1];
		inventoryTutorialEntries[1].tutorialText[0] = "Used to fight snakes and skeletons.";
		
		inventoryTutorialEntries[2].headline = "Map Parts";
		inventoryTutorialEntries[2].tutorialText = new string[1];
		inventoryTutorialEntries[2].tutorialText[0] = "Unveils the mini-map for the current level.";
		
		inventoryTutorialEntries[3].headline = "Magic Compass";
		inventoryTutorialEntries[3].tutorialText = new string[1];
		inventoryTutorialEntries[3].tutorialText[0] = "Used to activate the compass for this level.";
		
		inventoryTutorialEntries[4].headline = "Magic Gem";
		inventoryTutorialEntries[4].tutorialText = new string[1];
		inventoryTutorialEntries[4].tutorialText[0] = "Used to teleport on the mini-map.";
		
		inventoryTutorialEntries[5].headline = "Potion of Life";
		inventoryTutorialEntries[5].tutorialText = new string[1];
		inventoryTutorialEntries[5].tutorialText[0] = "Can be used to revive the tourist.";
		
		
		curScreenHeight = UnityEngine.Screen.height;
		curScreenWidth = UnityEngine.Screen.width;		
		// Hover rectangles must exist before the first Update, which tests them.
		RecalculateMouseOverAreas();
	}
	
	void Update() {
		float scale = nativeVerticalResolution / UnityEngine.Screen.height;
		// Mouse y is flipped against Screen.height because GUI coordinates start at the top left,
		// then both axes are scaled into the virtual GUI space.
		UnityEngine.Vector2 mousePosition = new UnityEngine.Vector2( UnityEngine.Input.mousePosition.x * scale, (UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y) * scale);
		currentTutorialIndex = -1;	
		// Recomputed from scratch every frame; the break keeps the lowest index when rectangles
		// overlap.
		for(int i = 0; i < tutorialEntries.Length; i++) {
			if(tutorialEntries[i].mouseOverArea.Contains( mousePosition)) {
				currentTutorialIndex = i;
				break;
			}
		}
		
		currentInventoryIndex = -1;	
		if(GameGUIController.Instance().ShowingInventory) {
			for(int i = 0; i < inventoryTutorialEntries.Length; i++) {
				if(inventoryTutorialEntries[i].mouseOverArea.Contains( mousePosition)) {
					currentInventoryIndex = i;
					break;
				}
			}
		}
		
		
		// Check for screen resolution changes and re-calculate mouse over areas...
		if(UnityEngine.Screen.height != curScreenHeight || UnityEngine.Screen.width != curScreenWidth) {
			curScreenHeight = UnityEngine.Screen.height;
			curScreenWidth = UnityEngine.Screen.width;
			
			RecalculateMouseOverAreas();
		}
	}
	
	public void OnGUI() {
		base.OnGUI();

		if(currentTutorialIndex >= 0) {
			
			// Draw tutorial text...
			float height = tutorialEntries[currentTutorialIndex].tutorialText.Length * 50 + 20 + 100;
			UnityEngine.GUI.Box( new UnityEngine.Rect((ScaledScreenWidth - 1000) / 2, nativeVerticalResolution - height, 1000, height), string.Empty);
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((ScaledScreenWidth - 1000) / 2, nativeVerticalResolution - height, 1000, height));
			UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, 500, 100), tutorialEntries[currentTutorialIndex].headline, "HeadlineLabel");
			for(int i = 0; i < tutorialEntries[currentTutorialIndex].tutorialText.Length; i++) {
				UnityEngine.GUI.Label(new UnityEngine.Rect(0,100 + i * 50, 1000, 50), tutorialEntries[currentTutorialIndex].tutorialText[i]);
			}
			UnityEngine.GUI.EndGroup();
			
		} else if(currentInventoryIndex >= 0) {
			
			// Draw tutorial text...
			float height = inventoryTutorialEntries[currentInventoryIndex].tutorialText.Length * 50 + 20 + 100;
			UnityEngine.GUI.Box( new UnityEngine.Rect((ScaledScreenWidth - 1000) / 2, nativeVerticalResolution - height, 1000, height), string.Empty);
			UnityEngine.GUI.BeginGroup(new UnityEngine.Rect((ScaledScreenWidth - 1000) / 2, nativeVerticalResolution - height, 1000, height));
			UnityEngine.GUI.Label(new UnityEngine.Rect(0, 0, 750, 100), inventoryTutorialEntries[currentInventoryIndex].headline, "HeadlineLabel");
			for(int i = 0; i < inventoryTutorialEntries[currentInventoryIndex].tutorialText.Length; i++) {
				UnityEngine.GUI.Label(new UnityEngine.Rect(0,100 + i * 50, 1000, 50), inventoryTutorialEntries[currentInventoryIndex].tutorialText[i]);
			}
			UnityEngine.GUI.EndGroup();
		}
	}
	
	/// <summary>
	/// HUD rectangles are placed from the right and bottom edges of the scaled screen; the compass
	/// rectangle sits at the bottom left. Inventory slots form a right-aligned column 104 pixels
	/// apart, starting at y 20: 20, 124, 228 and so on up to 540.
	/// </summary>
	private void RecalculateMouseOverAreas() {
		tutorialEntries[0].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 524, 128, 128);
		tutorialEntries[1].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 276, nativeVerticalResolution - 386, 256, 256);
		tutorialEntries[2].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 148, nativeVerticalResolution - 662, 128, 128);
		tutorialEntries[3].mouseOverArea = new UnityEngine.Rect(10, nativeVerticalResolution - 210, 300, 200);
		
		inventoryTutorialEntries[0].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 20, 250, 104);
		inventoryTutorialEntries[1].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 124, 250, 104);
		inventoryTutorialEntries[2].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 228, 250, 104);
		inventoryTutorialEntries[3].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 332, 250, 104);
		inventoryTutorialEntries[4].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 436, 250, 104);
		inventoryTutorialEntries[5].mouseOverArea = new UnityEngine.Rect(ScaledScreenWidth - 250, 540, 250, 104);
	}
}
