/*
 * Base for scene objects that react to an Activate call.
 */
using UnityEngine;

public abstract class TriggerableObject : MonoBehaviour
{
	public abstract void Activate();
}
