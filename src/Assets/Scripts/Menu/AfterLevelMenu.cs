/*
 * Draws the results screen after a level: points, score and gold gained, up to eight found items,
 * a headline for the direction of travel and a wrapped story text, with Shop and Next Level
 * buttons that hand control to GameGUIController and LevelBuilder. SetEndingString chooses the
 * story text by the current level, drawing at random without repeats from pools that are refilled
 * from the inspector arrays. Wrapping needs the Label style, which is only captured inside OnGUI,
 * so SetEndingString defers itself through resetCurrentString and Update retries once a style
 * exists. OnDisable raises the flag again so the next showing gets a new text.
 */
using System.Collections.Generic;
using UnityEngine;

public class AfterLevelMenu : AbstractMenuFading
{
    #region Public members

    /// <summary>
    /// Texts by level: level1Text for level 1, upper way-down texts for 2 to 12, lower way-down
    /// texts for 13 to 23, level24Text and level25Text for those two levels, lower way-up texts for
    /// 26 to 37 and upper way-up texts for 38 to 49.
    /// </summary>
    public string level1Text;
    public string[] upperLevelWayDownTexts;
    public string[] lowerLevelWayDownTexts;
    public string level24Text;
    public string level25Text;
    public string[] lowerLevelWayUpTexts;
    public string[] upperLevelWayUpTexts;
	#endregion

    #region Private/not visible in editor members

    /// <summary>
    /// Copied from GameController in Awake and drawn as the screen's background and side borders in
    /// OnGUI.
    /// </summary>
    Texture2D backgroundTiledTexture;
    Texture2D borderTiledTexture;

    // text that is shown in the text box
    List<string> currentString;

    // text/label style used for rendering and adjusting Labels (like text size etc.)
    GUIStyle labelStyle;

	// the list of upper level way down texts from which, for the moment, the current text
    // is taken.
    List<string> currentUpperLevelWayDownTexts;

    // the list of lower level way down texts from which, for the moment, the current text
    // is taken.
    List<string> currentLowerLevelWayDownTexts;

    // the list of lower level way up texts from which, for the moment, the current text
    // is taken.
    List<string> currentLowerLevelWayUpTexts;

    // the list of upper level way up texts from which, for the moment, the current text
    // is taken.
    List<string> currentUpperLevelWayUpTexts;

    // used to reset the current string in Update()
    bool resetCurrentString = true;
    #endregion

    /// <summary>
    /// does not necessarily have to be in Awake
    /// </summary>
    public void Awake() {
        // create lists
        currentString = new List<string>();
        // The pools start empty; SetEndingString fills each one from its array the first time its
        // level range is reached.
        currentUpperLevelWayDownTexts = new List<string>();
        currentUpperLevelWayUpTexts = new List<string>();
        currentLowerLevelWayUpTexts = new List<string>();
        currentLowerLevelWayDownTexts = new List<string>();
        // set background textures for after level menu
        backgroundTiledTexture = GameController.Instance().backgroundTiledTexture;
        borderTiledTexture = GameController.Instance().borderTiledTexture;
    }

    public void OnGUI() {
        base.OnGUI();
        labelStyle = GUI.skin.GetStyle("Label");
        // A 1200-wide background is centred. Each border is centred on one of its edges: x = (W −
        // 1200 − b) / 2 puts the middle of the left border on the background's left edge.
        GUI.DrawTexture(new Rect((ScaledScreenWidth-1200) / 2,0,1200,nativeVerticalResolution), backgroundTiledTexture);
        GUI.DrawTexture(new Rect((ScaledScreenWidth - 1200-borderTiledTexture.width)/2,0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
        GUI.DrawTexture(new Rect((ScaledScreenWidth + 1200 - borderTiledTexture.width) / 2, 0, borderTiledTexture.width, nativeVerticalResolution), borderTiledTexture);
        List<ItemType> itemsReceived = GameController.Instance().GetItemsReceived();

        GUI.Label(new Rect((ScaledScreenWidth - 500) / 2, 20, 500, 100), "You Found the Exit!", "HeadlineLabel");

        #region End Screen Text
        // Everything below is laid out in a 1000-wide centred group, which is also the line width
        // that SetEndingString wraps to.
        GUI.BeginGroup(new Rect((ScaledScreenWidth-1000)/2, 150, 1000, nativeVerticalResolution-150));

        GUI.Label(new Rect(200, 80, 600, 50), "Points Gained: " + GameController.Instance().GetReceivedPoints());
        GUI.Label(new Rect(200, 140, 600, 50), "Current Score: " + GameController.Instance().CurrentPlayer.score);
        GUI.Label(new Rect(200, 200, 600, 50), "Gold Gained: " + GameController.Instance().GetReceivedGold());

        // Items fill a left column at x 50 and then a right column at x 550, four each, in rows 60
        // apart from y 340. With 6 items, four go left and two go right; any item past the eighth
        // is not listed.
        if (itemsReceived.Count > 0) {
            GUI.Label(new Rect(0, 280, 400, 50), "Found Items: ");

            int offset = 60;
            for (int i = 0; i < itemsReceived.Count && i < 4; i++) {
                GUI.Label(new Rect(50, 280 + offset, 400, 50), itemsReceived[i].ToString());
                offset += 60;
            }
            offset = 60;
            if (itemsReceived.Count > 4) {
                for (int i = 4; i < itemsReceived.Count && i < 8; i++) {
                    GUI.Label(new Rect(550, 280 + offset, 400, 50), itemsReceived[i].ToString());
                    offset += 60;
                }
            }
        }

        // The headline follows the same level split as the story text: 1, below 25, exactly 25,
        // and above.
        if (LevelBuilder.Instance().CurrentLevel == 1) {
            GUI.Label(new Rect(0, 550, 500, 100), "Going down", "HeadlineLabel");
        }
        else if (LevelBuilder.Instance().CurrentLevel < 25) {
            GUI.Label(new Rect(0, 550, 850, 100), "Going further down", "HeadlineLabel");
        }
        else if (LevelBuilder.Instance().CurrentLevel == 25) {
            GUI.Label(new Rect(0, 550, 450, 100), "Going up", "HeadlineLabel");
        }
        else {
            GUI.Label(new Rect(0, 550, 800, 100), "Going further up", "HeadlineLabel");
        }

        float yOffset = 0;
        // The wrapped lines from SetEndingString are stacked 50 units apart, starting at y 650.
        foreach (string line in currentString) {
            GUI.Label(new Rect(0, 650+yOffset, 1000, 80), line);
            yOffset += 50;
        }

        if (GUI.Button(new Rect(700, nativeVerticalResolution - 300, 256, 100), "Shop",
           "BackgroundButton")) {
            GameGUIController.Instance().AfterGameMenuStartFadeOut();
            GameGUIController.Instance().ShopMenuStartFadeIn();
        }

        // IsFading() is checked after GUI.Button, so a click during a fade is consumed without
        // leaving the menu or starting the next level.
        if (GUI.Button(new Rect(0, nativeVerticalResolution - 300, 300, 100), "Next Level",
            "BackgroundButton") && !IsFading()) {
            GameGUIController.Instance().AfterGameMenuStartFadeOut();
            GameGUIController.Instance().GameGUIStartFadeIn();
            LevelBuilder.Instance().StartCreatingNextLevel();
        }  
        GUI.EndGroup();
        #endregion
    }

    /// <summary>
    /// takes care of potentially delayed(?) calculation of the current text displayed
    /// in the message box
    /// </summary>
    public void Update() {
        // Before the first OnGUI, labelStyle is null and a warning is logged each frame. Once the
        // style is set and the flag is up, the text is built and the flag is cleared.
        base.Update();
        if (labelStyle != null && resetCurrentString) {
            SetEndingString();
            resetCurrentString = false;
        }
        else if(labelStyle == null){
            Debug.LogWarning("Label Style is NULL!");
        }
    }

    #region Functions related to handling the in-game end text

    /// <summary>
    /// sets the lines that are supposed to be rendered,
    /// takes potential budget of font size into account
    /// and cuts the string into lines if it is too long
    /// </summary>
    public void SetEndingString() {
        // Without a label style the text can't be measured, so the call only raises
        // resetCurrentString and Update builds the text later.
        if (labelStyle == null) {
            resetCurrentString = true;
            return;
        }
        currentString = new List<string>();
        string operatedString = string.Empty;

        // Level 50 and above matches no branch, so operatedString stays empty and one empty line
        // is shown.
        if (LevelBuilder.Instance().CurrentLevel == 1) {
            operatedString = level1Text;
        }
        else if (LevelBuilder.Instance().CurrentLevel < 25) {
            if (LevelBuilder.Instance().CurrentLevel < 13) {
                // A pool is refilled from its array only when it is empty, and the chosen entry is
                // removed. So every text in a range appears once before any repeats: with three
                // texts, three exits show each once in random order.
                if (currentUpperLevelWayDownTexts.Count == 0) {
                    currentUpperLevelWayDownTexts = new
                        List<string>(upperLevelWayDownTexts);
                }

                int index = Random.Range(0, currentUpperLevelWayDownTexts.Count);
                operatedString = currentUpperLevelWayDownTexts[index];
                //We remove the string condsidered next time
                currentUpperLevelWayDownTexts.RemoveAt(index);
            }
            else if (LevelBuilder.Instance().CurrentLevel < 24) {
                if (currentLowerLevelWayDownTexts.Count == 0) {
                    currentLowerLevelWayDownTexts = new
                        List<string>(lowerLevelWayDownTexts);
                }

                int index = Random.Range(0, currentLowerLevelWayDownTexts.Count);
                operatedString = currentLowerLevelWayDownTexts[index];
                //We remove the string condsidered next time
                currentLowerLevelWayDownTexts.RemoveAt(index);
            }
            else if(LevelBuilder.Instance().CurrentLevel == 24){
                operatedString = level24Text;
            }
        }
        else if (LevelBuilder.Instance().CurrentLevel == 25) {
            operatedString = level25Text;
        }
        else if(LevelBuilder.Instance().CurrentLevel < 38){
            if (currentLowerLevelWayUpTexts.Count == 0) {
                currentLowerLevelWayUpTexts = new
                    List<string>(lowerLevelWayUpTexts);
            }

            int index = Random.Range(0, currentLowerLevelWayUpTexts.Count);
            operatedString = currentLowerLevelWayUpTexts[index];
            //We remove the string condsidered next time
            currentLowerLevelWayUpTexts.RemoveAt(index);
        }
        else if (LevelBuilder.Instance().CurrentLevel < 50) {
            if (currentUpperLevelWayUpTexts.Count == 0) {
                currentUpperLevelWayUpTexts = new
                    List<string>(upperLevelWayUpTexts);
            }

            int index = Random.Range(0, currentUpperLevelWayUpTexts.Count);
            operatedString = currentUpperLevelWayUpTexts[index];
            //We remove the string condsidered next time
            currentUpperLevelWayUpTexts.RemoveAt(index);
        }

        // Measured in the Label style. 1000 matches the group and label width in OnGUI, so text
        // narrower than that is kept as a single line.
        Vector2 textSize = labelStyle.CalcSize(new GUIContent(operatedString));

        if (textSize.x >= 1000) {
            // Each pass of the outer loop builds one line; both loops stop after 1000 passes at
            // most.
            for (int i = 0; operatedString.Length > 0 && i < 1000; i++) {
                string temp = string.Empty;
                string temp2 = string.Empty;
                int whiteSpaceIndex = 0;

                // Words are added while the candidate line temp2 measures under 1000. When a word
                // would overflow, temp2 keeps the too-long candidate and the loop ends, leaving in
                // temp the words that fit, each with its trailing space.
                for (int j = 0; labelStyle.CalcSize(new GUIContent(temp2)).x < 1000 && j < 1000; j++)
                {
                    // When no space is left, the substring is empty, temp stays unchanged and
                    // whiteSpaceIndex becomes −1; the next pass then takes the else branch and
                    // tries the whole remainder.
                    int nextWhiteSpaceIndex = operatedString.IndexOf(' ');
                    if (whiteSpaceIndex >= 0) {
                        temp2 = temp +
                            operatedString.Substring(0, nextWhiteSpaceIndex + 1);
                        Vector2 tempSize = labelStyle.CalcSize(new GUIContent(temp2));
                        if (tempSize.x < 1000) {
                            temp = temp2;
                            whiteSpaceIndex = nextWhiteSpaceIndex;
                            operatedString = operatedString.Substring(whiteSpaceIndex + 1);
                        }
                    }
                    else {
                        // The remainder is taken whole if it fits. Otherwise the index goes back
                        // to 0, so the next line starts its word search again.
                        temp2 = temp + operatedString;
                        Vector2 tempSize = labelStyle.CalcSize(new GUIContent(temp2));
                        if (tempSize.x < 1000) {
                            temp = temp2;
                            operatedString = string.Empty;
                        }
                        else {
                            whiteSpaceIndex = 0;
                            break;
                        }
                    }
                }
                currentString.Add(temp);
                // A negative index means the remainder went in whole, so the outer loop ends here.
                if (whiteSpaceIndex < 0)
                    operatedString = string.Empty;
            }
        }
        else {
            currentString.Add(operatedString);
        }
    }

    /// <summary>
    /// Disabling the menu raises the flag, so when it is next enabled Update picks a new text for
    /// whatever level is current then.
    /// </summary>
    public void OnDisable() {
        resetCurrentString = true;
    }
    #endregion
}
