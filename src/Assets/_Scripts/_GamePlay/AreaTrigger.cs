using UnityEngine;

/// <summary>
/// This class can be used to trigger a set of TriggerableObjects.
/// The player triggers this AreaTrigger when entering its collider.
/// </summary>
[RequireComponent(typeof(Collider))]
public class AreaTrigger : MonoBehaviour
{
    /// <summary>
    /// The TriggerableObjects to be triggered when the player enters the areas collider.
    /// </summary>
	public TriggerableObject[] objectsToTrigger;



    public void Awake()
    {
        // Set in Awake, so the tag is in place before any Start runs.
        gameObject.tag = "Trigger";
    }

    public void Trigger()
    {
        // Every entry must be assigned. An empty array triggers nothing.
        foreach (TriggerableObject triggerable in objectsToTrigger)
        {
            triggerable.Activate();
        }
    }
}
