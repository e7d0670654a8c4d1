/*
 * Plays the tourist's animation clips and starts the logo and main menu fades, each through a
 * single call on an assigned object, so tourist, logo and mainMenu must be set before these
 * methods run.
 */
using UnityEngine;

public class StartAnimationControl : MonoBehaviour
{
    public GameObject tourist;

    public TempleTourLogo logo;
    public MainMenu mainMenu;

    public void Start()
    {
        tourist.animation.Play("idleAtCeiling");
    }

    public void PlayFallAnimation()
    {
        tourist.animation.Play("fallFromCeiling");
        // Idle is queued to start once the fall clip finishes.
        tourist.animation.PlayQueued("idle");
    }

    public void PlayWalkAniamtion()
    {
        tourist.animation["walk"].speed = 2;
        tourist.animation.Play("walk");
    }

    public void PlayIdleAnimation()
    {
        tourist.animation.Play("idle");
    }

    public void LogoStartFadeIn()
    {
        logo.StartFadeIn();
    }

    public void MainMenuStartFadeIn()
    {
        mainMenu.StartFadeIn();
    }
}
