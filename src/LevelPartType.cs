/*
 * Lists level part kinds: empty, start, exit, chest, key, traps, obstacles and a pillar.
 */
using UnityEngine;

public enum LevelPartType{
	Empty,
	// two special ones
	Start,
	Exit,
	
	Chest,
	Key,
	
	BywayTrap,
	OneThirdTrap,
	TwoThirdTrap,
	
	PitTrapEnd,
	SnakeTrapEnd,
	RandomTrapEnd,
	
	ObstaclePitTrap,
	ObstacleSnakeTrap,
	ObstacleRandomTrap,
	
	SkullPillar,
}
