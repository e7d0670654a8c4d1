using UnityEngine;

/// <summary>
/// This class represents an element in the level 4 tutorial
/// </summary>
[System.Serializable]
public class DynamicTutorialEntry
{
    /// <summary>
    /// The title, will be printed above the picture
    /// </summary>
    public string title;
    /// <summary>
    /// The text that will be involved in the tutorial.
    /// </summary>
    public string tutorialText;
    /// <summary>
    /// The picture that will be displayed on to the right of the text.
    /// </summary>
    public Texture picture;
    /// <summary>
    /// The tutorial entry key, can be used to identify tutorial blurbs 
    /// that have the same headline twice.
    /// </summary>
    public string tutorialEntryKey;
    /// <summary>
    /// The tutorial index number. It tells at which point this 
    /// info will be killed, so don't use like two of index 3.
    /// </summary>
    public TutorialIndex index;

    /// <summary>
    /// This tells us whether the tutorial blurb has been acknowledged by the player or not.
    /// </summary>
    public bool hasBeenShown { get; set; }
    /// <summary>
    /// The picture size. Use this if your picture is larger than the given area.
    /// The picture will be shrunk to maximally the given size in both directions
    /// </summary>
    public Vector2 pictureSize = new Vector2(128,128); 
}
