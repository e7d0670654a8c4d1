/*
 * Holds a fade effect's type and its starting scale, offset, alpha and linear value.
 */
using UnityEngine;

public struct GUIFadeEffect
{
	public GUIFadeEffectType type;
	public Vector2			initialScale;
	public Vector2			startPositionOffset;
	public float			startAlpha;
	public float			startLinearEffectValue;
}
