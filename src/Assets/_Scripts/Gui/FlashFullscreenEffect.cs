using UnityEngine;

/// <summary>
/// This class implements a fullscreen flash effect. It uses onGUI to calculate
/// the layout and behaviour of the flashing. It flashes the screen with a user
/// given color. It fades out linearly, and always starts with maximum alpha when
/// the Flash method is called.
/// </summary>
public class FlashFullscreenEffect : MonoBehaviour
{

    /// <summary>
    /// The color to use for the flashing effect
    /// </summary>
    public Color flashEffectColor = Color.white;

    /// <summary>
    /// The time the flashing effect takes to fade out completely
    /// </summary>
    public float standardFlashFadingTime = 1f;

    // Member variables for implementing the flashing effect
    private Texture2D coloredBackground;
    /// <summary>
    /// Starts at zero, so OnGUI draws a fully transparent texture until Flash is called.
    /// </summary>
    private float alpha = 0f;
    private float currentFadingTime = 0f;
    private float fadingTimeLeft = 0f;

    // ==========================================================================

    /// <summary>
    /// Creates the texture to use for flashing the screen
    /// </summary>
    void Start()
    {
        // Ten by ten pixels is enough because DrawTexture stretches the texture over the whole
        // screen.
        coloredBackground = new Texture2D(10, 10, TextureFormat.ARGB32, false);

        // One color per pixel: 10 x 10 = 100 entries, as SetPixels expects.
        Color[] colors = new Color[100];
        for (int i = 0; i < 100; ++i)
            colors[i] = flashEffectColor;

        coloredBackground.SetPixels(colors);
        coloredBackground.Apply();

        currentFadingTime = standardFlashFadingTime;
        fadingTimeLeft = 0f;
    }

    // ==========================================================================

    /// <summary>
    /// Updates the alpha value according to the fading out time left
    /// </summary>
    void Update()
    {
        if (fadingTimeLeft > 0f)
        {
            fadingTimeLeft -= Time.deltaTime;
            if (fadingTimeLeft < 0f)
                fadingTimeLeft = 0f;

            // Linear fade. With a fading time of 2 and 0.5 left, alpha is 0.25. This is only
            // reached while fadingTimeLeft is above zero, which needs a positive fading time, so
            // the division never gets a zero.
            alpha = fadingTimeLeft / currentFadingTime;
        }
    }

    // ==========================================================================

    /// <summary>
    /// Flashes the full screen with the user defined color,
    /// uses the given alpha value for the blending.
    /// </summary>
    public void OnGUI()
    {
        // Only alpha is replaced. The RGB of GUI.color still tints the texture.
        Color oldColor = GUI.color;
        oldColor.a = alpha;
        GUI.color = oldColor;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), coloredBackground);
    }

    // ==========================================================================

    /// <summary>
    /// Starts the fading effect, using full alpha value and the standard time to
    /// fade out.
    /// </summary>
    public void Flash()
    {
        currentFadingTime = standardFlashFadingTime;
        fadingTimeLeft = currentFadingTime;
    }

    // ==========================================================================

    /// <summary>
    /// Starts the fading effect, using full alpha value and the used specified time 
    /// to fade out.
    /// </summary>
    /// <param name="fadingTime">The time to use for the flashing fade-out</param>
    public void Flash(float fadingTime)
    {
        // A fadingTime of zero or less starts no fade, and alpha keeps its current value.
        currentFadingTime = fadingTime;
        fadingTimeLeft = currentFadingTime;
    }
}
