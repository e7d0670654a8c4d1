/*
 * Saves and loads per-player progress, tutorial flags and global volume settings in PlayerPrefs.
 * Per-player keys join the player prefix, the player index and a field suffix, so player 2's gold
 * lives under "player2_gold", and a bare "player2" key marks that a save exists. LoadPlayerData
 * reads stored values only when that marker is present and otherwise returns starter defaults;
 * SavePlayerData writes the marker and every field.
 */
using UnityEngine;

public class PlayerPreferences {

	private static string player = "player";

	private static string _gold = "_gold";
	private static string _hasGoldenCompass = "_hasGoldenCompass";
	private static string _hasGoldenMap = "_hasGoldenMap";
	private static string _goldUpgradeLevel = "_goldUpgradeLevel";
	private static string _hasSilverMap = "_hasSilverMap";
	private static string _hasBlueMagicGem = "_hasBlueMagicGem";
	private static string _guardianAngelLevel = "_guardianAngelLevel";
	private static string _highScore = "_highScore";
	private static string _score = "_score";
	private static string _numCompasses = "_numCompasses";
	private static string _numPotions = "_numPotions";
	private static string _numFlashBatteries = "_numFlashBatteries";
	private static string _numGrapplingHooks = "_numGrapplingHooks";
	private static string _numMagicGems = "_numMagicGems";
	private static string _numMaps = "_numMaps";
	private static string _currentLevel = "_currentLevel";

	/// <summary>
	/// Volume keys carry no player prefix, so all players share them.
	/// </summary>
	private static string musicVolume = "musicVolume";
	private static string soundVolume = "soundVolume";
	
	private static string _tutorial_ = "_tutorial_";

	public static PlayerData LoadPlayerData(int playerIndex)
	{	
		// Starter inventory, used when no save exists for this index.
		PlayerData playerData = new PlayerData();
		playerData.playerIndex = playerIndex;
		playerData.numCompasses = 3;
		playerData.numPotions = 1;
		playerData.numFlashBatteries = 2;
		playerData.numGrapplingHooks = 1;
		playerData.numMagicGems = 5;
		playerData.numMaps = 3;

		// Without the marker no stored value is read, even if field keys from an earlier save are
		// still present.
		if(PlayerPrefs.HasKey(player + playerIndex))
		{
			playerData.playerIndex 			= playerIndex;
			playerData.gold 				= PlayerPrefs.GetInt(player + playerIndex + _gold, 0);
			playerData.hasGoldenCompass   	= (PlayerPrefs.GetInt(player + playerIndex + _hasGoldenCompass, 0) > 0);
			playerData.hasGoldenMap  		= (PlayerPrefs.GetInt(player + playerIndex + _hasGoldenMap, 0) > 0);
			playerData.hasBlueMagicGem 		= (PlayerPrefs.GetInt(player + playerIndex + _hasBlueMagicGem, 0) > 0);
			playerData.guardianAngelLevel   = PlayerPrefs.GetInt(player + playerIndex + _guardianAngelLevel, 0);
			playerData.goldUpgradeLevel 	= PlayerPrefs.GetInt(player + playerIndex + _goldUpgradeLevel, 0);
			playerData.hasSilverMap  		= (PlayerPrefs.GetInt(player + playerIndex + _hasSilverMap, 0) > 0);
			playerData.highScore 			= PlayerPrefs.GetInt(player + playerIndex + _highScore, 0);
			playerData.score				= PlayerPrefs.GetInt(player + playerIndex + _score, 0);
			// The fallbacks repeat the starter values, so a save that lacks one of these keys
			// still gets them.
			playerData.numCompasses 		= PlayerPrefs.GetInt(player + playerIndex + _numCompasses, 3);
			playerData.numPotions 			= PlayerPrefs.GetInt(player + playerIndex + _numPotions, 1);
			playerData.numFlashBatteries 	= PlayerPrefs.GetInt(player + playerIndex + _numFlashBatteries, 2);
			playerData.numGrapplingHooks 	= PlayerPrefs.GetInt(player + playerIndex + _numGrapplingHooks, 1);
			playerData.numMagicGems		= PlayerPrefs.GetInt(player + playerIndex + _numMagicGems, 5);		
			playerData.numMaps 				= PlayerPrefs.GetInt(player + playerIndex + _numMaps, 3);
			playerData.currentLevel			= PlayerPrefs.GetInt(player + playerIndex + _currentLevel, 0);
		}


		// actualGold starts equal to gold; SavePlayerData does not write it.
		playerData.actualGold			= playerData.gold;


		Debug.Log("Loaded Score: " + playerData.score + " from " + player + playerIndex + _score);
		return playerData;
	}

	/// <summary>
	/// With reset true (the default), the stored score and current level are written as 0 instead
	/// of the player's values, while gold, upgrades and inventory are kept.
	/// </summary>
	public static void SavePlayerData(PlayerData playerData, bool reset = true)
	{
		PlayerPrefs.SetInt(player + playerData.playerIndex, 1);

		PlayerPrefs.SetInt(player + playerData.playerIndex + _gold, playerData.gold);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _hasGoldenCompass, playerData.hasGoldenCompass ? 1 : 0);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _hasGoldenMap, playerData.hasGoldenMap ? 1 : 0);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _hasBlueMagicGem, playerData.hasBlueMagicGem ? 1 : 0);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _goldUpgradeLevel, playerData.goldUpgradeLevel);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _hasSilverMap, playerData.hasSilverMap ? 1 : 0);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _guardianAngelLevel, playerData.guardianAngelLevel);
		
		// Compares against playerData.highScore as held in memory, not the stored value; for
		// example, score 500 with highScore 800 leaves the stored high score untouched.
		if(playerData.score > playerData.highScore)
		{
			PlayerPrefs.SetInt(player + playerData.playerIndex + _highScore, playerData.score);
		}		

		if(reset){
			Debug.Log("Reset Score to Zero");
			PlayerPrefs.SetInt(player + playerData.playerIndex + _score, 0);
		}else{
			Debug.Log("PlayerPreferences.SavePlayerData: saved score = " + playerData.score + " at " +  player + playerData.playerIndex + _score);
			PlayerPrefs.SetInt(player + playerData.playerIndex + _score, playerData.score);
		}		
	
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numCompasses, playerData.numCompasses);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numPotions, playerData.numPotions);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numFlashBatteries, playerData.numFlashBatteries);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numGrapplingHooks, playerData.numGrapplingHooks);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numMagicGems, playerData.numMagicGems);
		PlayerPrefs.SetInt(player + playerData.playerIndex + _numMaps, playerData.numMaps);

		
		if(reset){
			PlayerPrefs.SetInt(player + playerData.playerIndex + _currentLevel, 0);
		}else{
			PlayerPrefs.SetInt(player + playerData.playerIndex + _currentLevel, playerData.currentLevel);
		}	
		
		// Flushes all the keys set above to disk at once.
		PlayerPrefs.Save();

	}

	/// <summary>
	/// Removes only the save marker and the high score. The other field keys stay, but
	/// LoadPlayerData ignores them until a new save writes the marker again.
	/// </summary>
	public static void DeletePlayerData(int playerIndex)
	{
		PlayerPrefs.DeleteKey(player + playerIndex);
		PlayerPrefs.DeleteKey(player + playerIndex + _highScore);
	}

	/// <summary>
	/// Defaults apply when nothing is stored: 1.0 for sound, 0.5 for music.
	/// </summary>
	public static float GetSoundVolume()
	{
		return (PlayerPrefs.GetFloat(soundVolume, 1.0f));
	}

	public static float GetMusicVolume(){
		return (PlayerPrefs.GetFloat(musicVolume, 0.5f));
	}

	public static void SetSoundVolume(float volume){
		PlayerPrefs.SetFloat(soundVolume, volume);
		PlayerPrefs.Save();
	}
	
	public static void SetMusicVolume(float volume){
		PlayerPrefs.SetFloat(musicVolume, volume);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Flags are kept per player and per key; for example, key "intro" for player 0 reads
	/// "player0_tutorial_intro". Only a stored 1 counts as shown.
	/// </summary>
	public static bool GetTutorialEntry(string key, int playerIndex){
		return (PlayerPrefs.GetInt(player + playerIndex + _tutorial_ + key, 0) == 1);
	}

	/// <summary>
	/// Unlike the volume setters, this does not call PlayerPrefs.Save, so the flag reaches disk
	/// with the next Save, such as the one in SavePlayerData.
	/// </summary>
	public static void SetTutorialEntry(string key, int playerIndex, bool value){
		PlayerPrefs.SetInt(player + playerIndex + _tutorial_ + key, value ? 1 : 0);
	}

}
