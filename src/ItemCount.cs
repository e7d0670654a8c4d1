/*
 * Pairs a two-dimensional position with an integer count.
 */
using UnityEngine;

public struct ItemCount 
{
	public Vector2 position;
	public int number;
}
