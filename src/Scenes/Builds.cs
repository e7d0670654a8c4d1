using UnityEngine;

// The builds that src/ holds, each the list of its scenes in build order.
public static class Builds
{
	public static SceneDef[] TempleTour()
	{
		return new SceneDef[] {
			new SceneDef("KongregateLoader", FrontEnd.KongregateLoader),
			new SceneDef("Logo", FrontEnd.Logo),
			new SceneDef("MainMenu", FrontEnd.MainMenu),
			new SceneDef("GameMainScene", GameScene.GameMainScene),
		};
	}
}
