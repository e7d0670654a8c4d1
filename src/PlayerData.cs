/// <summary>
/// Holds one player's index, scores, gold, item counts, special item flags, upgrade levels and
/// current level; as a struct, it is copied on assignment.
/// </summary>
public struct PlayerData
{
	public int playerIndex;
	public int highScore;
	public int score;
	
	public int gold;
	public int actualGold;
	public int numGrapplingHooks;
	public int numFlashBatteries;
	public int numCompasses;
	public int numMaps;
	public int numPotions;	
	public int numMagicGems;
	public bool hasGoldenCompass;
	public bool hasSilverMap;
	public bool hasGoldenMap;
	public bool hasBlueMagicGem;
	
	public int goldUpgradeLevel;
	public int guardianAngelLevel;
	
	public int currentLevel;
}
