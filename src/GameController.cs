using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour
{
    public bool compiledForKongregate = true;
    #region 9-Slice Textures
    public Texture2D backgroundTexture;
    public Texture2D borderTexture;

    public Texture2D backgroundTiledTexture { get; set; }
    public Texture2D borderTiledTexture { get; set; }

    public void Awake()
    {
        itemsFoundThisRound = new List<ItemType>();
        // The player and the item list are set up before the texture check below, so a controller
        // created by Instance() still has both.
        currentPlayer = PlayerPreferences.LoadPlayerData(0);
        // a controller made at runtime by Instance() has no textures to tile
        if (!backgroundTexture || !borderTexture)
            return;

        // The source tile is copied in steps of its own size until 1200x1200 is covered. For
        // example, a 256-pixel tile is written at x = 0, 256, 512, 768 and 1024, and the last copy
        // reaches past 1200.
        backgroundTiledTexture = new Texture2D(1200, 1200, TextureFormat.ARGB32, false);
        for (int x = 0; x < backgroundTiledTexture.width; x += backgroundTexture.width)
        {
            for (int y = 0; y < backgroundTiledTexture.height; y += backgroundTexture.height)
            {
                for (int i=0; i < backgroundTexture.width; i++)
                {
                    for (int j=0; j < backgroundTexture.height; j++)
                    {
                        backgroundTiledTexture.SetPixel(x+i, y+j, backgroundTexture.GetPixel(i, j));
                    }
                }
            }
        }
        // Apply uploads the SetPixel changes, and until then the texture doesn't show them.
        backgroundTiledTexture.Apply();

        // The border keeps the source width and only repeats vertically to 1200 pixels.
        borderTiledTexture = new Texture2D(borderTexture.width, 1200, TextureFormat.ARGB32, false);
        for (int y = 0; y < borderTiledTexture.height; y += borderTexture.height)
        {
            for (int i=0; i < borderTexture.width; i++)
            {
                for (int j=0; j < borderTexture.height; j++)
                {
                    borderTiledTexture.SetPixel(i, y+j, borderTexture.GetPixel(i, j));
                }
            }
        }
        borderTiledTexture.Apply();
    }
    #endregion

    #region Static Variables

    // holds the public instance of the gamecontroller
    static GameController instance;

    #endregion

    #region Private Variables

    // holds the player data of the current player
    private PlayerData currentPlayer;
    
    // This tell how many points were received this round (level)
    private int pointsReceivedThisRound;
    // This tell how much gold was received this round (level)
    private int goldReceivedThisRound;
    // This tells what items were received this round (Kongregate mod)
    private List<ItemType> itemsFoundThisRound;

    // this tells if the game is paused or not. use the Paused property for access if possible
    private bool paused = false;

    #endregion

    #region Methods

    private void Start()
    {
        // This keeps the controller, its player data and the round totals alive across scene
        // loads.
        DontDestroyOnLoad(this.gameObject);
    }

    /// <summary>
    /// Gets or sets the current player.
    /// </summary>
    /// <value>The current player.</value>
    public PlayerData CurrentPlayer
    {
        get { return currentPlayer; }
        set { currentPlayer = value; }
    }

    /// <summary>
    /// Adds the gold.
    /// </summary>
    /// <param name="goldAmount">Gold amount.</param>
    public void AddGold(int goldAmount)
    {
        // gold and actualGold grow together, and the PointCounter gold display reads actualGold.
        currentPlayer.gold += goldAmount;
        currentPlayer.actualGold += goldAmount;
        goldReceivedThisRound += goldAmount;
    }

    /// <summary>
    /// Gets the received gold.
    /// </summary>
    /// <returns>The received gold.</returns>
    public int GetReceivedGold()
    {
        return goldReceivedThisRound;
    }

    /// <summary>
    /// Adds the points.
    /// </summary>
    /// <param name="pointAmount">Point amount.</param>
    public void AddPoints(int pointAmount)
    {
        currentPlayer.score += pointAmount;
        pointsReceivedThisRound += pointAmount;
    }

    /// <summary>
    /// Gets the received points.
    /// </summary>
    /// <returns>The received points.</returns>
    public int GetReceivedPoints()
    {
        return pointsReceivedThisRound;
    }

    /// <summary>
    /// Adds the item.
    /// </summary>
    /// <param name="type">Type.</param>
    public void AddItem(ItemType type)
    {
        switch (type)
        {
            case ItemType.FlashBattery:
                currentPlayer.numFlashBatteries++;
                break;
            case ItemType.GrappleHook:
                currentPlayer.numGrapplingHooks++;
                break;
            case ItemType.Map:
                currentPlayer.numMaps++;
                break;
            case ItemType.Compass:
                currentPlayer.numCompasses++;
                break;
            case ItemType.Gem:
                currentPlayer.numMagicGems++;
                break;
            case ItemType.Potion:
                currentPlayer.numPotions++;
                break;
        }
        // Every type is recorded for the round, even one without a matching case above.
        itemsFoundThisRound.Add(type);
    }

    public List<ItemType> GetItemsReceived()
    {
        // This returns the live list. ResetCurrentLevelPoints replaces it rather than clearing it,
        // so a list handed out earlier keeps the old items.
        return itemsFoundThisRound;
    }

    /// <summary>
    /// Resets the current level points.
    /// </summary>
    public void ResetCurrentLevelPoints()
    {
        // Only the per-round totals are reset; the player's own totals are untouched.
        goldReceivedThisRound = 0;
        pointsReceivedThisRound = 0;
        itemsFoundThisRound = new List<ItemType>();
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="GameController"/> is paused.
    /// </summary>
    /// <value><c>true</c> if paused; otherwise, <c>false</c>.</value>
    public bool Paused
    {
        get 
        { 
            return paused;
        }
        set 
        {
            // Propagation only happens on a real change, so setting the same value again doesn't
            // rescan the scene with FindObjectsOfType.
            if(paused != value)
            {
                // The field is set before notifying other objects, so anything that reads Paused
                // while being notified sees the new value.
                this.paused = value;
                // 1. set tourist paused state
                TouristController.Instance().Paused = value;
                
                // 2. set all arrow traps paused state
                ArrowTrap[] arrowTraps = FindObjectsOfType(typeof(ArrowTrap)) as ArrowTrap[];
                foreach(ArrowTrap trap in arrowTraps)
                {
                    trap.Paused = value;
                }
                
                // 3. set all arrows paused state
                ArrowTrapArrow[] arrows = FindObjectsOfType(typeof(ArrowTrapArrow)) as ArrowTrapArrow[];
                foreach(ArrowTrapArrow arrow in arrows)
                {
                    arrow.Paused = value;
                }
                
                // 4. set all door's paused state
                Door[] doors = FindObjectsOfType(typeof(Door)) as Door[];
                foreach(Door door in doors)
                {
                    door.Paused = value;
                }
                
                // 5. set all skeletons paused state
                Skeleton[] skeletons = FindObjectsOfType(typeof(Skeleton)) as Skeleton[];
                foreach(Skeleton skeleton in skeletons)
                {
                    skeleton.Paused = value;
                }

                if(paused)
                {
                    Debug.Log("Game Was Paused");
                }
            }
        }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Gets the public instance of the game controller.
    /// </summary>
    /// <returns>The instance of the game controller in the scenegraph.</returns>
    public static GameController Instance()
    {
        // Unity's bool test treats a destroyed object as missing, so a destroyed instance is
        // looked up again.
        if(!instance)
        {
            instance = FindObjectOfType(typeof(GameController)) as GameController;
        }
        if(!instance)
        {
            // The fallback controller has no inspector textures, so Awake skips tiling and both
            // tiled textures stay null.
            GameObject container = new GameObject("GameController");
            instance = container.AddComponent(typeof(GameController)) as GameController;
        }
        return instance;
    }

    #endregion
}
