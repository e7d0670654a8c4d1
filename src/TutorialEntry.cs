using UnityEngine;

/// <summary>
/// This class represents an element in the level 1 tutorial
/// </summary>
[System.Serializable]
public class TutorialEntry
{
    /// <summary>
    /// The headline, will be printed above the text
    /// </summary>
    public string headline;
    /// <summary>
    /// The text that will be involved in the tutorial.
    /// </summary>
    public string[] tutorialText;
    /// <summary>
    /// The mouse over area. A rect (defined in pixels)
    /// that will trigger the displaying of the tutorial text when
    /// hovered over.
    /// </summary>
    public Rect mouseOverArea;
}
