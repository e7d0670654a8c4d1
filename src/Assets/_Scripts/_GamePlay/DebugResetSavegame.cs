using UnityEngine;

/// <summary>
/// This class is for debugging only
/// It simply resets the current savegame to zero
/// </summary>
public class DebugResetSavegame : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        // Runs on every start of a scene containing this component and deletes the player data at
        // index 0.
        PlayerPreferences.DeletePlayerData(0);
    }
}
