/*
 * Splash screen that fades a logo in, holds it, fades it out and then loads levelNameToLoad;
 * pressing any key loads the level at once. fadeDir is the phase: 1 for fading in, 0 for holding
 * and −1 for fading out.
 */
using UnityEngine;

public class Logo : MonoBehaviour
{
    public float fadeSpeed = 1;
    public Texture logoTexture;
    public string levelNameToLoad;
    public GUISkin guiSkin;

    /// <summary>
    /// Hold time in seconds. With fadeSpeed 1, the splash lasts 1 s fading in, 3 s held and 1 s
    /// fading out.
    /// </summary>
    float timeShowing = 3;

    float alpha = 0;
    int fadeDir = 1;

    bool loadingNewLevel = false;

    void Update()
    {
        if (fadeDir == 1) // Fading in
        {
            if (alpha < 1)
            {
                alpha += Time.deltaTime * fadeSpeed;
                if (alpha >= 1)
                {
                    alpha = 1;
                    // Full alpha switches to the hold phase, and the hold branch later sets −1.
                    // The end of the fade-out sets 0 again with timeShowing already used up, so no
                    // branch acts after that.
                    fadeDir = 0;
                }
            }
        }
        else if (fadeDir == -1) // Fading out
        {
            if (alpha > 0)
            {
                alpha -= Time.deltaTime * fadeSpeed;
                if (alpha <= 0)
                {
                    alpha = 0;
                    fadeDir = 0;
                    loadingNewLevel = true;

                    Application.LoadLevel(levelNameToLoad);
                }
            }
        }
        else
        {
            if (timeShowing > 0)
            {
                timeShowing -= Time.deltaTime;
                if (timeShowing <= 0)
                    fadeDir = -1;
            }
        }

        if (Input.anyKey)
        {
            loadingNewLevel = true;
            Application.LoadLevel(levelNameToLoad);
        }
    }

    public void OnGUI()
    {
        GUI.skin = guiSkin;

        // Once a load has been started, only the Loading label is drawn.
        if (loadingNewLevel)
        {
            GUI.Label(
                    new Rect((Screen.width - 500) / 2f,
                        (Screen.height - 100) / 2f, 500, 100), "Loading...",
                        "HeadlineLabel"
                );
            return;
        }


        // The alpha goes through GUI.color, which tints the logo drawn next.
        Color col = GUI.color;
        col.a = alpha;
        GUI.color = col;

        GUI.DrawTexture(
            new Rect((Screen.width - logoTexture.width) / 2f, (Screen.height - logoTexture.height) / 2f, logoTexture.width, logoTexture.height),
            logoTexture
            );
    }
}
