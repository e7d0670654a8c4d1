using UnityEngine;

// Scene 3, "GameMainScene": the level, the tourist, the cameras and the in-game menus.
public static class GameScene
{
	public static void GameMainScene()
	{
	}
}
