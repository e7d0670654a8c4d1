using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A class to hold information about the usage of artefacts
/// </summary>
[System.Serializable]
public class ArtefactInfo
{
    /// <summary>
    /// The prefab that should be used for instantiation.
    /// </summary>
    public GameObject prefab;

    /// <summary>
    /// The minimum level it can be instantiated on.
    /// </summary>
    public int minimumLevel;
    /// <summary>
    /// The maximum level it can be instantiated on.
    /// </summary>
    public int maximumLevel;

    /// <summary>
    /// Can it be placed in the middle position?
    /// </summary>
    public bool middlePosition;
    /// <summary>
    /// Can it be placed in either of the side positions?
    /// </summary>
    public bool sidePositions;

    /// <summary>
    /// The individual probability to be instantiated.
    /// </summary>
    public float individualProbability;

    // This is a work variable that holds all the positions that are assigned
    // to possible placements of the artefact
    private List<Transform> possiblePositions;

    /// <summary>
    /// Resets the possible positions.
    /// </summary>
    public void ResetPositions()
    {
        // This must be called before AddPosition, because the list starts as null until the first
        // reset.
        possiblePositions = new List<Transform>();
    }

    /// <summary>
    /// Adds the position as a potential placement of the artefact.
    /// </summary>
    /// <param name="position">Position.</param>
    public void AddPosition(Transform position)
    {
        possiblePositions.Add(position);
    }

    /// <summary>
    /// Gets the possible positions the artefact can be placed.
    /// </summary>
    /// <returns>The possible positions.</returns>
    public List<Transform> GetPossiblePositions()
    {
        // This returns the live list. A later ResetPositions replaces it rather than clearing it,
        // so a list already handed out keeps its old positions.
        return possiblePositions;
    }
}
