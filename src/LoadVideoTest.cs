/*
 * Has no members; it only requires a MeshRenderer and an AudioSource on its object.
 */
using UnityEngine;

[RequireComponent( typeof ( MeshRenderer ))]
[RequireComponent( typeof (AudioSource))]
public class LoadVideoTest : MonoBehaviour {

}
