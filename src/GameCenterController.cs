using UnityEngine;

/// <summary>
/// Structure to store data about a achievement
/// </summary>
[System.Serializable]
public class AchievementData
{
    /// <summary>
    /// ID of the achievement in the iTunes store
    /// </summary>
	public string achievementID;
    /// <summary>
    /// Localizable text of achievement
    /// </summary>
	public string achievementText;
    /// <summary>
    /// picture to show to the player when the achievement pops up.
    /// </summary>
	public Texture achievementPicture;
}


/// <summary>
/// It declares no members of its own; AchievementData above is a separate serializable class.
/// </summary>
public class GameCenterController : MonoBehaviour 
{
}
