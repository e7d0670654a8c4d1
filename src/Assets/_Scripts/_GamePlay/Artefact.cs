using UnityEngine;

/// <summary>
/// This class realised the behaviour of the artefacts used in the game.
/// They give the player points when he photographs them.
/// </summary>
[RequireComponent(typeof(Collider))]
public class Artefact : MonoBehaviour
{
    /// <summary>
    /// Represents the photo points you get by photographing this artefact
    /// </summary>
    public int pointWorth = 10;

    /// <summary>
    /// The type of photo you can achieve with this Artefact
    /// </summary>
    public PhotoType photoType;

    /// <summary>
    /// This is the name of the shader to apply when hovering over the artefact
    /// </summary>
    public string mouseOverShaderName = "Diffuse";

    // Stored for applying the shader to this artefact
    private Shader oldShader;

    // ================================================================

    void Start()
    {
        // Without an explicit target, the artefact photographs itself.
        if (!photoTarget)
            photoTarget = transform;

        // Only the first material is touched. Reading Renderer.materials gives this renderer its
        // own material instances, so the swap does not affect other objects.
        oldShader = GetComponent<Renderer>().materials[0].shader;
    }

    // ================================================================

    private bool photographed;

    /// <summary>
    /// The transform to be photographed. Defaults to the artefact's own transform.
    /// </summary>
    public Transform photoTarget;

    /// <summary>
    /// Used to determine whether the tourist has photographed the artefact in this area or not.
    /// </summary>
    public bool Photographed
    {
        get
        {
            return photographed;
        }
        set
        {
            photographed = value;
        }
    }

    /// <summary>
    /// Sets the mouse over shader of the artefact on rollover
    /// </summary>
    public void SetMouseOverShader()
    {
        // Looked up by name on each rollover. The shader must be included in the build for
        // Shader.Find to return it.
        GetComponent<Renderer>().materials[0].shader = Shader.Find(mouseOverShaderName);
    }

    /// <summary>
    /// Sets the normal shader of the artefact on rollout
    /// </summary>
    public void SetNormalShader()
    {
        // Restores the shader captured in Start.
        GetComponent<Renderer>().materials[0].shader = oldShader;
    }
}
