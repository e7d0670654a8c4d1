/*
 * Holds a current level part, a target part type and a count of rooms till the end.
 */
using UnityEngine;

public struct LevelPartPath {
	public LevelPart currentStep;
	public LevelPartType pathToType;
	public int numberOfRoomsTillEnd;
	
}
