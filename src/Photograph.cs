/*
 * Bundles a photo's texture, its subtitle text and its subject type.
 */
using UnityEngine;

public struct Photograph{
	public Texture2D photoTexture;
	public string	photoSubtitle;
	public PhotoType type;
}
