using UnityEngine;

/// <summary>
/// Structure to store data about a level
/// </summary>
[System.Serializable]
public class LevelData
{
	/// <summary>
	/// How many treasures can spawn on a level.
	/// </summary>
	public int numberOfTreasures;
	/// <summary>
	/// How many traps can the byway hide.
	/// </summary>
	public int numberOfBywayTraps;
	/// <summary>
	/// How many 1/3 chance traps can the byway hide.
	/// </summary>
	public int numberOfOneThirdChanceTraps;
	/// <summary>
	/// How many 2/3 chance traps can the byway hide.
	/// </summary>
	public int numberOfTwoThirdChanceTraps;
	/// <summary>
	/// How many obstacle traps can the byway hide.
	/// </summary>
	public int numberOfObstacleTraps;
}
