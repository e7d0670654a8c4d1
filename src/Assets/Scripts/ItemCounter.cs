/*
 * Shows one inventory count as a counter box that slides between a closed and an open screen
 * offset, and counts only while it is open or forced open. Update keeps the box at its distance
 * from the scaled screen's right edge and eases the slide offset toward its target. It then runs a
 * small closed, opening, open, closing state machine driven by the target number, the ForceOpen
 * flag and any flying item symbols. OnGUI draws the box, the digit glyphs, the trailing label and
 * the item symbol in native-resolution units, then draws the collected item symbols outside the
 * group.
 */
using UnityEngine;
using System.Timers;

public class ItemCounter : PointCounter
{
    /// <summary>
    /// Scales the easing step: with 6 and a frame of 0.02 s, the offset closes 6% of its remaining
    /// gap each frame (half the gap × 0.02 × 6).
    /// </summary>
    public float offsetAnimationSpeed = 6;

    public Texture itemSymbolTexture;
    public Vector2 openOffset;
    public Vector2 closedOffset;

    /// <summary>
    /// currentOffSet is the animated offset added to the base rects; targetOffset is openOffset or
    /// closedOffset, whichever the state machine last chose.
    /// </summary>
    Vector2 currentOffSet;
    Vector2 targetOffset;

    /// <summary>
    /// These four flags form the state, and the transitions in Update keep one of them true; closed
    /// starts true, so a new counter begins hidden.
    /// </summary>
    bool opening;
    bool closing;
    bool open;
    bool closed = true;

    bool forceOpen = false;

    /// <summary>
    /// Rects as they stand after Start, without any slide offset; groupRect and boxRect are rebuilt
    /// from them every frame.
    /// </summary>
    Rect baseGroupRect;
    Rect baseBoxRect;

    /// <summary>
    /// offSet.x and itemTexturesTarget.x are set to the scaled screen width before base.Start()
    /// runs. The base rects are captured after it, so they hold whatever groupRect and boxRect are
    /// once it has run.
    /// </summary>
    new public void Start()
    {
        offSet.x = GetScaledScreenWidth();
        itemTexturesTarget.x = offSet.x;
        base.Start();

        currentOffSet = closedOffset;
        targetOffset = closedOffset;

        baseGroupRect = groupRect;
        baseBoxRect = boxRect;

    }

    public void Update()
    {
        SetTargetNumber();

        // When the scaled screen width changes, the difference is added to the base rects so the
        // box keeps its distance from the right edge; for example, a width going from 1600 to 1700
        // moves both rects 100 to the right.
        float screenOffset = ScaledScreenWidth - offSet.x;
        if (screenOffset != 0)
        {
            offSet.x = ScaledScreenWidth;
            itemTexturesTarget.x = offSet.x;
            baseBoxRect.x += screenOffset;
            baseGroupRect.x += screenOffset;
        }

        // Closing waits while this reports true.
        bool movingNumbers = UpdateNumberSizes();

        Vector2 diff = targetOffset - currentOffSet;
        // Within about 0.32 units (0.1 squared) the offset snaps to the target and finishes any
        // opening or closing in progress. Otherwise it eases by half the gap, scaled by frame time
        // and offsetAnimationSpeed.
        if (diff.sqrMagnitude < .1f)
        {
            if (closing)
            {
                closed = true;
                closing = false;
            }
            else if (opening)
            {
                open = true;
                opening = false;
            }

            currentOffSet = targetOffset;
            groupRect = new Rect(baseGroupRect.x + currentOffSet.x, baseGroupRect.y + currentOffSet.y, baseGroupRect.width, baseGroupRect.height);
            boxRect = new Rect(baseBoxRect.x + currentOffSet.x, baseBoxRect.y + currentOffSet.y, baseBoxRect.width, baseBoxRect.height);
        }
        else
        {
            currentOffSet += ((diff / 2) * Time.deltaTime) * offsetAnimationSpeed;
            groupRect = new Rect(baseGroupRect.x + currentOffSet.x, baseGroupRect.y + currentOffSet.y, baseGroupRect.width, baseGroupRect.height);
            boxRect = new Rect(baseBoxRect.x + currentOffSet.x, baseBoxRect.y + currentOffSet.y, baseBoxRect.width, baseBoxRect.height);
        }


        // While forced open, a closed or closing counter turns around to open, and counting goes
        // on even during the slide.
        if (forceOpen)
        {
            if (closed || closing)
            {
                opening = true;
                targetOffset = openOffset;

                closed = false;
                closing = false;
            }

            if (targetNumber != currentCounterState)
                Count();
        }
        else
            if (targetNumber != currentCounterState)
            {
                // When not forced, a change in the number is counted only once the counter is
                // fully open. A closed counter starts opening first, and one that is opening or
                // closing waits for its slide to end.
                if (open)
                    Count();
                else
                    if (closed)
                    {
                        opening = true;
                        targetOffset = openOffset;

                        closed = false;
                    }
            }
            else
                if (open && collectedItemTexturePositions.Count == 0 && !movingNumbers)
                {
                    // Closes only when the number has been reached, no collected item symbols are
                    // left on screen and the digits have stopped moving.
                    open = false;
                    targetOffset = closedOffset;

                    closing = true;
                }

        MoveCountItemSymbols();
    }

    public void OnGUI()
    {
        GUI.skin = skin;

        // GUI.matrix scales everything uniformly by screen height over nativeVerticalResolution,
        // so the rects below are in native-resolution units.
        float scale = Screen.height / nativeVerticalResolution;
        GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(scale, scale, 1));

        // Digits start at x 80, which leaves room for the 64×64 item symbol drawn at the group's
        // origin.
        float currentX = 80;

        GUI.Box(boxRect, string.Empty, "PointsBox");

        GUI.BeginGroup(groupRect);


        for (int i = 0; i < digits.Length; ++i)
        {
            // Rect(1,1,1,1) marks a character that matches no case; the check below logs it.
            Rect position = new Rect(1, 1, 1, 1);
            Rect texturePosition = new Rect(1, 1, 1, 1);

            switch (digits[i])
            {
                case '1': position = oneTextureRect;
                    texturePosition = normalOneTextureRect;
                    break;
                case '2': position = twoTextureRect;
                    texturePosition = normalTwoTextureRect;
                    break;
                case '3': position = threeTextureRect;
                    texturePosition = normalThreeTextureRect;
                    break;
                case '4': position = fourTextureRect;
                    texturePosition = normalFourTextureRect;
                    break;
                case '5': position = fiveTextureRect;
                    texturePosition = normalFiveTextureRect;
                    break;
                case '6': position = sixTextureRect;
                    texturePosition = normalSixTextureRect;
                    break;
                case '7': position = sevenTextureRect;
                    texturePosition = normalSevenTextureRect;
                    break;
                case '8': position = eightTextureRect;
                    texturePosition = normalEightTextureRect;
                    break;
                case '9': position = nineTextureRect;
                    texturePosition = normalNineTextureRect;
                    break;
                case '0': position = zeroTextureRect;
                    texturePosition = normalZeroTextureRect;
                    break;

                case '.': position = decimalPointRect;
                    texturePosition = normalDecimalPointRect;
                    break;
            }

            if (position.Equals(new Rect(1, 1, 1, 1)))
                Debug.LogWarning("There seems to be a problem with the drawing rect.");

            // The glyph is scaled by its digitSizes entry, but the pen advances by the unscaled
            // width, so a growing digit does not push its neighbours.
            GUI.DrawTextureWithTexCoords(
                new Rect(currentX, 0, position.width * (digitSizes[i]), position.height * digitSizes[i]),
                counterNumbersTexture,
                texturePosition
                );
            currentX += position.width;
        }
        // this.scale is the inherited member, not the local scale computed above.
        GUI.DrawTextureWithTexCoords(
            new Rect(currentX + 20 * this.scale, 0, pointsTextRect.width, pointsTextRect.height),
            counterNumbersTexture,
            normalPointsTextRect
            );


        GUI.DrawTexture(
            new Rect(0, 0, 64, 64),
            itemSymbolTexture
            );
        GUI.EndGroup();

        // Collected item symbols are drawn after EndGroup, so groupRect does not offset their
        // positions; nothing is drawn while countItemSymbolTexture is unset.
        if (countItemSymbolTexture)
        {
            foreach (ItemCount ic in collectedItemTexturePositions)
            {
                GUI.DrawTexture(
                    new Rect(ic.position.x, ic.position.y, countItemSymbolTexture.width, countItemSymbolTexture.height),
                countItemSymbolTexture);
            }
        }
    }

    /// <summary>
    /// Write-only: Update acts on the new value on its next frame. ShowInventory in
    /// GameGUIController sets it on all six item counters at once.
    /// </summary>
    public bool ForceOpen
    {
        set
        {
            forceOpen = value;
        }
    }
}
