/*
 * Lists fade effect kinds: none, alpha, four directions, scale and linear.
 */
using UnityEngine;

public enum GUIFadeEffectType {
	none,
	alpha,
	left,
	right,
	up,
	down,
	scale,
	linear,
}
