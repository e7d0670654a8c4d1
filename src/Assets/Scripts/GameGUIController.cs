/// <summary>
/// This script handles all of the menus in the game.
/// </summary>
using UnityEngine;

/// <summary>
/// Singleton that fades the game's menus in and out and polls the minimap (M) and photograph
/// (Space) keys. The menu and counter fields are set in the inspector.
/// </summary>
public class GameGUIController : MonoBehaviour {

    #region Public members

    /// <summary>
    /// the after level menu that hold basically the results
    /// </summary>
    public AfterLevelMenu afterGameMenu;
    /// <summary>
    /// the menu that is shown after the shop
    /// </summary>
    public PreGameMenu preGameMenu;
    /// <summary>
    /// the menu that is shown after the level, everything should be
    /// reset after this
    /// </summary>
    public ShopMenu shopMenu;
    /// <summary>
    /// the game over screen (after a trap door)
    /// </summary>
    public GameOverScreen gameOverScreen;
    /// <summary>
    /// the confirm quit menu that is shown if escape is pressed
    /// in game
    /// </summary>
    public ConfirmQuitMenu confirmQuit;
    /// <summary>
    /// the mini map that is shown if the corresponding item was found
    /// </summary>
    public MiniMap miniMap;
    /// <summary>
    /// the main ingame gui
    /// </summary>
    public GameGUI gameGUI;
    /// <summary>
    /// the final score that is shown at the end of the game.
    /// </summary>
    public FinalScoreMenu finalScoreMenu;
    /// <summary>
    /// the actual photo menu, not the static ui part!
    /// </summary>
    public PhotoMenu photoMenu;
    /// <summary>
    /// the found skull menu shows a skull and displays
    /// all already collected skulls, if one was found.
    /// </summary>
    public FoundSkullMenu skullMenu;
    /// <summary>
    /// the counter for points
    /// </summary>
    public PointCounter pointCounter;
    /// <summary>
    /// the counter for gold
    /// </summary>
    public PointCounter goldCounter;
    /// <summary>
    /// the counter for hooks
    /// </summary>
    public ItemCounter hookCounter;
    /// <summary>
    /// the counter for flash batteries
    /// </summary>
    public ItemCounter flashCounter;
    /// <summary>
    /// the counter for gems
    /// </summary>
    public ItemCounter gemCounter;
    /// <summary>
    /// the counter for maps
    /// </summary>
    public ItemCounter mapCounter;
    /// <summary>
    /// the counter for heartshaped jewels
    /// </summary>
    public ItemCounter potionCounter;
    /// <summary>
    /// the counter for compasses
    /// </summary>
    public ItemCounter compassCounter;

    /// <summary>
    /// the photo cursor
    /// </summary>
    public PictureCursor photoCursor;
	#endregion

    #region Private/not visible in editor members

    /// <summary>
    /// this class is a singleton class
    /// </summary>
    private static GameGUIController instance;

    /// <summary>
    /// flag determining wether the inventory is shown or not.
    /// </summary>
    private bool showingInventory;

    /// <summary>
    /// Because in update() we check for the F key ~every frame~ and
    /// mutliple calls would start multiple charging sessions we have to prevent
    /// multiple calls with this flag
    /// </summary>
    private bool flashButtonDown = false;
	#endregion

    /// <summary>
    /// sets up some preferences
    /// </summary>
	void Start () {
        // The point and gold counters start hidden. GameGUIStartFadeIn turns them back on.
        pointCounter.gameObject.active = false;
        goldCounter.gameObject.active = false;

        photoCursor.gameObject.active = false;
    }
	
    /// <summary>
    /// mainly polls input this class is interested in (like minimap and photograph)
    /// </summary>
    void Update() {
        // While the tourist is dead, trapped or photographing, nothing is polled, not even the
        // minimap key.
        TouristController tour = TouristController.Instance();
        if (tour.IsDead() || tour.IsTrapped() || tour.IsPhotographing()) {
            return;
        }
        #region MiniMap related polling
        if (Input.GetKeyUp(KeyCode.M) && !shopMenu.IsActive()
            && !gameOverScreen.IsActive() && !afterGameMenu.IsActive()
            && !(TouristController.Instance().IsDead())) {
            ToggleMiniMap();
        }
        #endregion

        #region Photogrpah related input polling
        // During the photo cooldown only the Space handling is skipped. The minimap toggle above
        // still runs.
        if (tour.PhotoCoolingDown()) 
            return;

        if (Input.GetKeyDown(KeyCode.Space)) {
            // GetKeyDown fires once per press. The flag also keeps a second charging session from
            // starting before the key is released.
            if (!flashButtonDown) {
                flashButtonDown = true;

                // With batteries, holding Space charges the flash and releasing it takes the
                // photo. Without batteries, the photo is taken at once and the flag is cleared, so
                // the key-up branch does nothing.
                if (GameController.Instance().CurrentPlayer.numFlashBatteries > 0) {
                    TouristController.Instance().StartChargingFlash();
                }
                else {
                    TouristController.Instance().StartPhotoGraphing(false);
                    flashButtonDown = false;
                }
            }
        }
        else if (Input.GetKeyUp(KeyCode.Space) && flashButtonDown) {
            flashButtonDown = false;

            // If a photograph is already in progress, releasing the key neither stops charging nor
            // starts a second photo.
            if (!TouristController.Instance().IsPhotographing()) {
                TouristController.Instance().StopChargingFlash();
                TouristController.Instance().StartPhotoGraphing(false);
            }
        }
        #endregion

    }

    /// <summary>
    /// forces the inventory to be shown
    /// </summary>
    /// <param name="showing"></param>
    public void ShowInventory(bool showing) {
        // Only the six item counters are affected. The point and gold counters are left as they
        // are.
        hookCounter.ForceOpen = showing;
        flashCounter.ForceOpen = showing;
        gemCounter.ForceOpen = showing;
        mapCounter.ForceOpen = showing;
        potionCounter.ForceOpen = showing;
        compassCounter.ForceOpen = showing;

        showingInventory = showing;
    }

    /// <summary>
    /// toggles the minimap menu
    /// </summary>
    public void ToggleMiniMap() {
        // The map opens only while the game GUI is up. It replaces that GUI and blocks tourist
        // input. Closing reverses this and then resets the tourist's movement bools.
        if (!miniMap.IsActive() && gameGUI.IsActive()) {
            GameGUIStartFadeOut();
            MiniMapStartFadeIn();
            TouristController.Instance().IgnoreInput = true;
        }
        else if (miniMap.IsActive()) {
            MiniMapStartFadeOut();
            GameGUIStartFadeIn();
            TouristController.Instance().IgnoreInput = false;
            TouristController.Instance().ResetMovementBools();
        }
    }

    #region start and end calls for menus

    public void AfterGameMenuStartFadeIn() {
        afterGameMenu.StartFadeIn();
        // The text is requested after the fade starts. If no label style exists yet,
        // SetEndingString defers itself to Update.
        afterGameMenu.SetEndingString();
    }

    public void AfterGameMenuStartFadeOut() {
        afterGameMenu.StartFadeOut();
    }

    public void PreGameMenuStartFadeIn() {
        preGameMenu.StartFadeIn();
    }

    public void PreGameMenuStartFadeOut() {
        preGameMenu.StartFadeOut();
    }

    public void ShopMenuStartFadeIn() {
        shopMenu.StartFadeIn();
    }

    public void ShopMenuStartFadeOut() {
        shopMenu.StartFadeOut();
    }

    public void GameGUIStartFadeIn() {
        gameGUI.StartFadeIn();
        photoMenu.StartFadeIn();

        pointCounter.gameObject.active = true;
        goldCounter.gameObject.active = true;
    }

    public void GameGUIStartFadeOut() {
        gameGUI.StartFadeOut();
        photoMenu.StartFadeOut();

        pointCounter.gameObject.active = false;
        goldCounter.gameObject.active = false;

        // Fading out the game GUI also ends any forced inventory display.
        ShowInventory(false);
    }

    public void GameOverScreenStartFadeIn() {
        gameOverScreen.StartFadeIn();
    }

    public void GameOverScreenStartFadeOut() {
        gameOverScreen.StartFadeOut();
    }

    public void ConfirmQuitStartFadeIn() {
        confirmQuit.StartFadeIn();
    }

    public void ConfirmQuitStartFadeOut() {
        confirmQuit.StartFadeOut();
    }

    public void MiniMapStartFadeIn() {
        miniMap.StartFadeIn();
    }

    public void MiniMapStartFadeOut() {
        miniMap.StartFadeOut();
    }

    public void FinalScoreStartFadeIn() {
        Debug.Log("Showing final score.");
        finalScoreMenu.StartFadeIn();
    }

    public void FinalScoreStartFadeOut() {
        finalScoreMenu.StartFadeOut();
    }

    public void SkullMenuStartFadeIn() {
        skullMenu.StartFadeIn();
    }

    public void SkullMenuStartFadeOut() {
        skullMenu.StartFadeOut();
    }
    #endregion

    public void TogglePointCounter() {
        // Each counter is flipped on its own, so the two stay in step only if they start in step.
        pointCounter.gameObject.active = !pointCounter.gameObject.active;
        goldCounter.gameObject.active = !goldCounter.gameObject.active;
    }

    public void SetCurrenPhotograph(Photograph photograph) {
        photoMenu.AddPhotograph(photograph);
    }

    public void SetPhotoCursorActive(bool active){
        // The system cursor and the photo cursor are never shown together.
        Screen.showCursor = !active;
        photoCursor.gameObject.active = active;
    }

    public void ImmediatelyUpdateGold() {
        goldCounter.ImmediateUpdate();
    }

    #region Getter and Setter

    public bool ShowingInventory {
        get { return showingInventory; }
    }
    #endregion

    public void OnLevelWasLoaded(int levelInt) {
        // Only scene index 3 triggers a menu: the shop if actual gold is above zero, otherwise the
        // pre-game menu.
        if (levelInt == 3) {
            if (GameController.Instance().CurrentPlayer.actualGold > 0) {
                Debug.Log("Player has gold, showing shop.");
                GameGUIController.Instance().ShopMenuStartFadeIn();
            }
            else {
                Debug.Log("Player has no gold, showing pre-game screen.");
                GameGUIController.Instance().PreGameMenuStartFadeIn();
            }
        }
    }

    /// <summary>
    /// The instance is cached, then looked up in the scene, and only as a last resort created. A
    /// created instance has no inspector fields assigned.
    /// </summary>
    public static GameGUIController Instance() {
        // Check wether an actual instance exists in the scene
        if (instance == null) {
            instance = FindObjectOfType(typeof(GameGUIController)) as GameGUIController;
        }

        // Check wether and instance was already created, e.g. in the menu
        // scene or one level before (because, we have a singleton here)
        if (instance == null) {
            // If we cant find an instance, we create it
            GameObject controllerObject = new GameObject("GameGUIController");
            instance = controllerObject.AddComponent(typeof(GameGUIController)) as GameGUIController;
        }
        
        return instance;

    }
}
