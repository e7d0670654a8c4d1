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

	public static SceneDef[] Prototype()
	{
		return new SceneDef[] {
			new SceneDef("FogField", global::Prototype.FogField),
			new SceneDef("Again", global::Prototype.Again),
		};
	}

	public static SceneDef[] SortTest()
	{
		return new SceneDef[] {
			new SceneDef("SortTest", SortTestScene.SortTestScreen),
		};
	}
}
