using UnityEngine;

/// <summary>
/// Info.
/// 
/// This class will hold information about tiered textures.
/// The tiered textures will be able to be switched out 
/// depending on the level.
/// </summary>
[System.Serializable]
public class TextureReplacementInfo
{
    /// <summary>
    /// The material for which the textures should be replaces
    /// </summary>
    public Material material;

    /// <summary>
    /// The tier 1 texture.
    /// </summary>
    public Texture2D Tier1Texture;

    /// <summary>
    /// The tier 2 texture.
    /// </summary>
    public Texture2D Tier2Texture;

    /// <summary>
    /// The tier 3 texture.
    /// </summary>
    public Texture2D Tier3Texture;

    /// <summary>
    /// The tier 4 texture.
    /// </summary>
    public Texture2D Tier4Texture;
}
