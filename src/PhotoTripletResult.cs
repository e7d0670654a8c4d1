/*
 * Pairs an integer point value with a name string.
 */
using UnityEngine;

public struct PhotoTripletResult{
	public int points;
	public string name;
}
