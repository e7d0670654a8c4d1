using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a HUD counter that reads one player value chosen by counterType and animates the shown
/// number toward it. It can optionally fly symbols from the tourist to itemTexturesTarget, and each
/// landing symbol makes one step.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class PointCounter  : AbstractMenuBase
{
    // Position of the point counter (Upper Left by default)
    public Vector2 offSet = new Vector2(20, 20);
    /// <summary>
    /// The number textures.
    /// </summary>
    public Texture counterNumbersTexture;
    /// <summary>
    /// The count item symbol texture.
    /// </summary>
    public Texture countItemSymbolTexture;
    /// <summary>
    /// The item textures target.
    /// </summary>
    public Vector2 itemTexturesTarget;
    /// <summary>
    /// The zero texture rect.
    /// </summary>
    public Rect zeroTextureRect;
    /// <summary>
    /// The one texture rect.
    /// </summary>
    public Rect oneTextureRect;
    /// <summary>
    /// The two texture rect.
    /// </summary>
    public Rect twoTextureRect;
    /// <summary>
    /// The three texture rect.
    /// </summary>
    public Rect threeTextureRect;
    /// <summary>
    /// The four texture rect.
    /// </summary>
    public Rect fourTextureRect;
    /// <summary>
    /// The five texture rect.
    /// </summary>
    public Rect fiveTextureRect;
    /// <summary>
    /// The six texture rect.
    /// </summary>
    public Rect sixTextureRect;
    /// <summary>
    /// The seven texture rect.
    /// </summary>
    public Rect sevenTextureRect;
    /// <summary>
    /// The eight texture rect.
    /// </summary>
    public Rect eightTextureRect;
    /// <summary>
    /// The nine texture rect.
    /// </summary>
    public Rect nineTextureRect;
    /// <summary>
    /// The decimal point rect.
    /// </summary>
    public Rect decimalPointRect;
    /// <summary>
    /// The points text rect.
    /// </summary>
    public Rect pointsTextRect;
    /// <summary>
    /// The box rect.
    /// </summary>
    public Rect boxRect = new Rect(-40, -20, 768, 104);
    /// <summary>
    /// The type of counter this object is supposed to represent.
    /// </summary>
    public CounterType counterType;
    /// <summary>
    /// The count speed. Higher number will result in faster counting.
    /// </summary>
    public float countSpeed = 6f;
    /// <summary>
    /// The item texture speed.
    /// </summary>
    public float itemTextureSpeed = 200;
    /// <summary>
    /// The scale factor.
    /// </summary>
    public float scale = 0.8f;
    /// <summary>
    /// The sound that will be played when the count number increases.
    /// </summary>
    public AudioClip countSound;

    /// <summary>
    /// Initial digits array.
    /// </summary>
    protected char[] digits;
    /// <summary>
    /// Initial digit sizes array.
    /// </summary>
    protected float[] digitSizes;
    /// <summary>
    /// The current number this counter is set to.
    /// </summary>
    protected int currentCounterState;
    /// <summary>
    /// The number this counter is supposed to count to.
    /// </summary>
    protected int targetNumber;
    /// <summary>
    /// The time till next count.
    /// </summary>
    private float timeTillNextCount;
    // substitue rects for scaled size textures
    protected Rect normalZeroTextureRect;
    protected Rect normalOneTextureRect;
    protected Rect normalTwoTextureRect;
    protected Rect normalThreeTextureRect;
    protected Rect normalFourTextureRect;
    protected Rect normalFiveTextureRect;
    protected Rect normalSixTextureRect;
    protected Rect normalSevenTextureRect;
    protected Rect normalEightTextureRect;
    protected Rect normalNineTextureRect;
    protected Rect normalDecimalPointRect;
    protected Rect normalPointsTextRect;
    // Rects for the group of textures for drawing GUI
    protected Rect groupRect;
    // A list of item textures that will moved to the final position in succesion
    protected List<ItemCount> collectedItemTexturePositions;
    // Ratio between current screen size and iphone screen size for machine independant drawing
    private float screenRatio;
    // Size factor for digits that have just changed
    private static float largeSize = 1.5f;

    /// <summary>
    /// Use this for initialization.
    /// </summary>
    public new void Start ()
    {
        base.Start();
        // make sure the count sound is set
        audio.clip = countSound;

        // Initialize a list that will hold items that come after the count as a way
        // to visualize where they come from
        collectedItemTexturePositions = new List<ItemCount>();

        // modify the positions according to scale
        boxRect = new Rect((boxRect.x + offSet.x) * scale,(boxRect.y + offSet.y) * scale,boxRect.width * scale, boxRect.height * scale);
        // The group is a fixed 1200x104 before scaling, so at scale 0.8 it is 960x83.2, and digits
        // drawn past its width are clipped. offSet is scaled only after both rects have used it;
        // scaling it first would apply the scale twice.
        groupRect = new Rect(offSet.x * scale,offSet.y * scale,1200f * scale,104f * scale);
        // scale the group offset
        offSet *= scale;
        // make sure the count speed is bigger than 0 to avoid dividing by 0
        if(countSpeed <= 0f)
        {
            // Count adds 1/countSpeed to the timer, so zero or a negative value would give an
            // infinite or backwards step.
            countSpeed = 1f;
        }
        // Clear the digits array
        digits = new char[0];

        switch(counterType)
        {
        // get the correct number the current player has for the specific counter type
        case CounterType.Potions:
            // A counter type with no case here leaves the shown value at 0.
            currentCounterState = GameController.Instance().CurrentPlayer.numPotions;
            break;
        case CounterType.FlashBatteries:
            currentCounterState = GameController.Instance().CurrentPlayer.numFlashBatteries;
            break;
        case CounterType.Gems:
            currentCounterState = GameController.Instance().CurrentPlayer.numMagicGems;
            break;
        case CounterType.Gold:
            currentCounterState = GameController.Instance().CurrentPlayer.actualGold;
            break;
        case CounterType.GrappleHooks:
            currentCounterState = GameController.Instance().CurrentPlayer.numGrapplingHooks;
            break;
        case CounterType.Maps:
            currentCounterState = GameController.Instance().CurrentPlayer.numMaps;
            break;
        case CounterType.Points:
            currentCounterState = GameController.Instance().CurrentPlayer.score;
            break;
        case CounterType.Compasses:
            currentCounterState = GameController.Instance().CurrentPlayer.numCompasses;
            break;
        }
        // make sure the target number is the same as the current number
        targetNumber = currentCounterState;
        // split the currentCounterState into individual digits
        string currentString;
        int numberLength;
        int numberOfDots;
        int currentThird;
        if(currentCounterState == 0)
        {
            // zero is shown as a single digit
            digits = new char[]{'0'};
            digitSizes = new float[]{1f};
        }
        else
        {
            currentString = currentCounterState.ToString();
            numberLength = currentString.Length;
            // One separator is added per full group of three digits after the first. For example,
            // "1234567" has length 7, so (7-1)/3 = 2 dots in a 9-slot array. Walking from the last
            // digit, every third digit places a '.' before it, giving "1.234.567". The value is
            // expected to be non-negative, since OnGUI has no glyph for '-'.
            numberOfDots = (currentString.Length-1)/3;
            digits = new char[numberLength + numberOfDots];
            digitSizes = new float[numberLength + numberOfDots];
            currentThird = 0;
            for(int i = numberLength - 1;i >= 0; i--)
            {
                digits[i + numberOfDots] = currentString[i];
                digitSizes[i + numberOfDots] = 1f;
                currentThird += 1;
                if(currentThird > 2)
                {
                    currentThird = 0;
                    if(numberOfDots > 0)
                    {
                        numberOfDots -= 1;
                        digits[i + numberOfDots] = '.';
                        digitSizes[i + numberOfDots] = 1f;
                    }
                }
            }
        }

        // create the normalized rects so the text will be sized properly when drawing
        normalOneTextureRect = NormalizeRect(oneTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        // Like the line above, these must run on the unscaled pixel rects, so this block has to
        // stay before the scaling block below. Normalizing after scaling would sample the wrong
        // part of the atlas.
        normalTwoTextureRect = NormalizeRect(twoTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalThreeTextureRect = NormalizeRect(threeTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalFourTextureRect = NormalizeRect(fourTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalFiveTextureRect = NormalizeRect(fiveTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalSixTextureRect = NormalizeRect(sixTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalSevenTextureRect = NormalizeRect(sevenTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalEightTextureRect = NormalizeRect(eightTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalNineTextureRect = NormalizeRect(nineTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalZeroTextureRect = NormalizeRect(zeroTextureRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalDecimalPointRect = NormalizeRect(decimalPointRect,counterNumbersTexture.width,counterNumbersTexture.height);
        normalPointsTextRect = NormalizeRect(pointsTextRect,counterNumbersTexture.width,counterNumbersTexture.height);

        // record the proper sizes for the rect to be multiplied later with a factor depending on the respective texture
        zeroTextureRect = new Rect(zeroTextureRect.x * scale,zeroTextureRect.y * scale,zeroTextureRect.width * scale,zeroTextureRect.height * scale);
        oneTextureRect = new Rect(oneTextureRect.x * scale,oneTextureRect.y * scale,oneTextureRect.width * scale,oneTextureRect.height * scale);
        twoTextureRect = new Rect(twoTextureRect.x * scale,twoTextureRect.y * scale,twoTextureRect.width * scale,twoTextureRect.height * scale);
        threeTextureRect = new Rect(threeTextureRect.x * scale,threeTextureRect.y * scale,threeTextureRect.width * scale,threeTextureRect.height * scale);
        fourTextureRect = new Rect(fourTextureRect.x * scale,fourTextureRect.y * scale,fourTextureRect.width * scale,fourTextureRect.height * scale);
        fiveTextureRect = new Rect(fiveTextureRect.x * scale,fiveTextureRect.y * scale,fiveTextureRect.width * scale,fiveTextureRect.height * scale);
        sixTextureRect = new Rect(sixTextureRect.x * scale,sixTextureRect.y * scale,sixTextureRect.width * scale,sixTextureRect.height * scale);
        sevenTextureRect = new Rect(sevenTextureRect.x * scale,sevenTextureRect.y * scale,sevenTextureRect.width * scale,sevenTextureRect.height * scale);
        eightTextureRect = new Rect(eightTextureRect.x * scale,eightTextureRect.y * scale,eightTextureRect.width * scale,eightTextureRect.height * scale);
        nineTextureRect = new Rect(nineTextureRect.x * scale,nineTextureRect.y * scale,nineTextureRect.width * scale,nineTextureRect.height * scale);
        decimalPointRect = new Rect(decimalPointRect.x * scale,decimalPointRect.y * scale,decimalPointRect.width * scale,decimalPointRect.height * scale);
        pointsTextRect = new Rect(pointsTextRect.x * scale,pointsTextRect.y * scale,pointsTextRect.width * scale,pointsTextRect.height * scale);

        // calculate screen ratio
        screenRatio = ScaledScreenWidth / Screen.width;
    }
    
    /// <summary>
    /// Update is called once per frame.
    /// </summary>
    public void Update ()
    {
        // Update the target count
        SetTargetNumber();
        // see if it has changed for the current one
        Count();
        // Update the size of the numbers
        UpdateNumberSizes();
        // move count item symbols towards their target
        MoveCountItemSymbols();
    }
    
    /// <summary>
    /// Paints the GUI of the counter
    /// </summary>
    public void OnGUI()
    {
        base.OnGUI();
        float currentPosition = 0;

        GUI.Box(boxRect, string.Empty, "PointsBox");
        
        GUI.BeginGroup( groupRect );
        for(int i = 0; i < digits.Length; i++)
        {
            // The sentinel Rect(1,1,1,1) stays only when the character matched no case, for
            // example a '-' from a negative value.
            Rect currentRect = new Rect(1,1,1,1);
            Rect normalRect = new Rect(1,1,1,1);
            switch(digits[i])
            {
            case '1':
                currentRect = oneTextureRect;
                normalRect = normalOneTextureRect;
                break;
            case '2':
                currentRect = twoTextureRect;
                normalRect = normalTwoTextureRect;
                break;
            case '3':
                currentRect = threeTextureRect;
                normalRect = normalThreeTextureRect;
                break;
            case '4':
                currentRect = fourTextureRect;
                normalRect = normalFourTextureRect;
                break;
            case '5':
                currentRect = fiveTextureRect;
                normalRect = normalFiveTextureRect;
                break;
            case '6':
                currentRect = sixTextureRect;
                normalRect = normalSixTextureRect;
                break;
            case '7':
                currentRect = sevenTextureRect;
                normalRect = normalSevenTextureRect;
                break;
            case '8':
                currentRect = eightTextureRect;
                normalRect = normalEightTextureRect;
                break;
            case '9':
                currentRect = nineTextureRect;
                normalRect = normalNineTextureRect;
                break;
            case '0':
                currentRect = zeroTextureRect;
                normalRect = normalZeroTextureRect;
                break;
            case '.':
                currentRect = decimalPointRect;
                normalRect = normalDecimalPointRect;
                break;
            }
            // this test is just to check if things go wrong somewhere, it shouldn't happen
            if(currentRect.Equals(new Rect(1,1,1,1)))
            {
                Debug.LogWarning("There seems to be a problem with the drawing rect.");
            }
            // The digit is drawn at its animated size, but the advance uses the unscaled width, so
            // an enlarged digit overlaps its neighbour instead of pushing it aside.
            GUI.DrawTextureWithTexCoords(new Rect(currentPosition,0,currentRect.width * digitSizes[i],currentRect.height * digitSizes[i]),counterNumbersTexture,normalRect);
            currentPosition += currentRect.width;
        }
        // The label sits 20 scaled pixels after the last digit and is drawn at its scaled rect.
        GUI.DrawTextureWithTexCoords(new Rect(currentPosition + 20*scale, 0,pointsTextRect.width,pointsTextRect.height),counterNumbersTexture,normalPointsTextRect);
        GUI.EndGroup();

        if(countItemSymbolTexture)
        {
            foreach(ItemCount itemCount in collectedItemTexturePositions)
            {
                // Symbols are drawn outside the group, at positions already multiplied by
                // screenRatio in Count.
                GUI.DrawTexture(new Rect(itemCount.position.x,itemCount.position.y,countItemSymbolTexture.width,countItemSymbolTexture.height),countItemSymbolTexture);
            }
        }
    }

    /// <summary>
    /// Sets the target number.
    /// </summary>
    protected void SetTargetNumber()
    {
        // This runs every frame, so the counter follows any change to CurrentPlayer without anyone
        // notifying it.
        switch(counterType)
        {
        case CounterType.Potions:
            targetNumber = GameController.Instance().CurrentPlayer.numPotions;
            break;
        case CounterType.FlashBatteries:
            targetNumber = GameController.Instance().CurrentPlayer.numFlashBatteries;
            break;
        case CounterType.Gems:
            targetNumber = GameController.Instance().CurrentPlayer.numMagicGems;
            break;
        case CounterType.Gold:
            targetNumber = GameController.Instance().CurrentPlayer.actualGold;
            break;
        case CounterType.GrappleHooks:
            targetNumber = GameController.Instance().CurrentPlayer.numGrapplingHooks;
            break;
        case CounterType.Maps:
            targetNumber = GameController.Instance().CurrentPlayer.numMaps;
            break;
        case CounterType.Points:
            targetNumber = GameController.Instance().CurrentPlayer.score;
            break;
        case CounterType.Compasses:
            targetNumber = GameController.Instance().CurrentPlayer.numCompasses;
            break;
        }
    }

    /// <summary>
    /// Checks if counter has changed and increases or decreases the number accourdingly
    /// </summary>
    protected void Count()
    {
        // direction stays 0 when the shown value equals the target, which skips the timer, the
        // steps and the digit rebuild.
        int direction = 0;
        // first see if we even need to do a count
        if(targetNumber != currentCounterState)
        {
            // set direction of count
            if(targetNumber > currentCounterState)
            {
                direction = 1;
            }
            else if(targetNumber < currentCounterState)
            {
                direction = -1;
            }
        }
        // only count when direction is 1 or -1
        if(direction != 0)
        {
            // remove the time from time till next count
            timeTillNextCount -= Time.deltaTime;
            // first check if we want to spawn new item texture
            if(countItemSymbolTexture && timeTillNextCount <= 0f && (targetNumber != currentCounterState + collectedItemTexturePositions.Count * direction) && direction > 0)
            {
                // A symbol spawns only when counting up, and only if the symbols already in flight
                // don't yet cover the gap. For example, with 10 shown, a target of 13 and two
                // symbols flying, 10 + 2 is not 13, so one more spawns.
                ItemCount newItemCount =  new ItemCount();
                // Get screen position from world position of player
                newItemCount.position = Camera.main.WorldToScreenPoint(TouristController.Instance().transform.position);
                // convert y-position so it is relative from the top of the screen instead of the bottom
                newItemCount.position.y = Screen.height - newItemCount.position.y;
                // multiply the vector by the screen ratio
                newItemCount.position = newItemCount.position * screenRatio;
                // add increase direction to list as well so multiple in a row can be handled
                newItemCount.number = direction;
                // now add it to the list
                collectedItemTexturePositions.Add(newItemCount);
                // see if we have a sound, and play it
                if(countSound && !audio.isPlaying)
                {
                    // The sound only starts if it is not already playing, so rapid steps don't
                    // restart it every frame.
                    audio.Play();
                }
            }
            // check if the time till next count is 0 so we're counting
            if(timeTillNextCount <= 0f)
            {
                // Add a count if nescessary for all the missed counts
                while(timeTillNextCount <= 0f && targetNumber != currentCounterState)
                {
                    // count to next number
                    timeTillNextCount += 1/countSpeed;
                    // only do when we counting down, or the direction allows counting down
                    if(!countItemSymbolTexture || direction < 0)
                    {
                        // we need to set the adder so that counting doesn't take as long for high 
                        // numbers. if it is bigger than a certain number, we want to make the counting
                        // go faster by x amount until the number is low enough for the next speed level

                        int adder = 1;
                        // The step shrinks as the gap closes and never passes the target: 100
                        // while more than 200 away, 10 while more than 20 away, then 1. For
                        // example, counting from 0 to 450 shows 100, 200, 300, then 310 to 430 in
                        // tens, then 431 to 450 one by one.
                        int difference = Mathf.Abs(targetNumber - currentCounterState);
                        if(difference > 200)
                        {
                            adder = 100;
                        }
                        else if(difference <= 200 && difference > 20)
                        {
                            adder = 10;
                        }
                        // The shown value only changes here when there is no symbol texture or
                        // when counting down. When counting up with symbols, this loop just
                        // advances the timer and MoveCountItemSymbols steps the value as each
                        // symbol lands.
                        currentCounterState += direction * adder;
                        // see if we have a sound, and play it
                        if(countSound && !audio.isPlaying)
                        {
                            audio.Play();
                        }
                    }
                }
            }
            // we only want to do this when we're counting down or the direction allows counting down
            if(!countItemSymbolTexture || direction < 0)
            {
                // split the currentCounterState into individual digits
                string currentString;
                int numberLength;
                int numberOfDots;
                int currentThird;
                // get the correct size for the specific number
                if(currentCounterState == 0)
                {
                    // zero is shown as a single digit
                    digits = new char[]{'0'};
                    digitSizes = new float[]{1f};
                }
                else
                {
                    currentString = currentCounterState.ToString();
                    numberLength = currentString.Length;
                    numberOfDots = (currentString.Length-1)/3;
                    // New arrays are needed because the size logic below still reads the old
                    // digits and digitSizes at the same index.
                    char[] newDigits = new char[numberLength + numberOfDots];
                    float[] newDigitSizes = new float[numberLength + numberOfDots];
                    currentThird = 0;
                    for(int i = numberLength - 1;i >= 0; i--)
                    {
                        newDigits[i + numberOfDots] = currentString[i];
                        // when the array has a different size, we know one of the digits has changed so immediately 
                        // set it large
                        if(newDigits.Length != digits.Length)
                        {
                            // A length change shifts every position, so all digits are enlarged
                            // instead of being compared index by index. The index comparison below
                            // is only valid because both arrays have the same length at that
                            // point.
                            newDigitSizes[i + numberOfDots] = largeSize;
                        }
                        // Otherwise it's largeSize here we record the sizes for the digits 
                        // that weren't updated at the same time, otherwise we end up
                        // with a rippling number effect that doesn't look that good
                        else if(newDigits[i + numberOfDots] != digits[i + numberOfDots])
                        {
                            newDigitSizes[i + numberOfDots] = largeSize;
                        }
                        else
                        {
                            newDigitSizes[i + numberOfDots] = digitSizes[i + numberOfDots];
                        }
                        currentThird += 1;
                        if(currentThird > 2)
                        {
                            currentThird = 0;
                            if(numberOfDots > 0)
                            {
                                numberOfDots -= 1;
                                newDigits[i + numberOfDots] = '.';
                                // Separators are always reset to size 1, so only the digits pulse.
                                newDigitSizes[i + numberOfDots] = 1f;
                            }
                        }
                    }
                    digits = newDigits;
                    digitSizes = newDigitSizes;
                }
            }
        }
    }

    /// <summary>
    /// Updates the number sizes so numbers that are larger than one decrease back down to 1.
    /// </summary>
    /// <returns><c>true</c>, if size changed was made, <c>false</c> otherwise</returns>
    protected bool UpdateNumberSizes()
    {
        bool stillChanging = false;
        // check if any of the digits are larger than one
        for(int i = 0; i < digitSizes.Length;i++)
        {
            // if they are, make them smaller
            if(digitSizes[i] > 1f)
            {
                stillChanging = true;
                // Sizes shrink by 0.2 per second, so a digit at largeSize 1.5 returns to 1 after
                // 2.5 seconds.
                digitSizes[i] -= Time.deltaTime * 0.2f;
                // we should never make a digit smaller than 1
                if(digitSizes[i] < 1f)
                {
                    digitSizes[i] = 1f;
                }
            }
        }
        return stillChanging;
    }

    /// <summary>
    /// Moves the count item symbols.
    /// </summary>
    protected void MoveCountItemSymbols()
    {
        // make sure we have a countItemSymbolTexture to to this with
        if(countItemSymbolTexture)
        {
            // keeps track of an item texture that is close to target and should be removed
            int removeItem = -1;
            // let's move all positions towards the target
            for(int i = 0; i < collectedItemTexturePositions.Count; i++)
            {
                // get distance vector from position to target
                Vector2 distanceToTarget = itemTexturesTarget - collectedItemTexturePositions[i].position;
                // get normalized distance to get a speed
                Vector2 distanceNormalized = distanceToTarget.normalized;
                // get speed vector as value to add to position
                Vector2 speedVector = distanceNormalized * itemTextureSpeed * Time.deltaTime;
                // since we go multiple direction check if we're close to the destination,
                // so we don't miss it in one frame
                if((itemTexturesTarget - collectedItemTexturePositions[i].position).sqrMagnitude <= speedVector.sqrMagnitude)
                {
                    // reached destination, so it will get removed at the end of the method
                    removeItem = i;
                }
                // Only one symbol is removed per frame: the last index found within one step of
                // the target.
                ItemCount newItemCount = collectedItemTexturePositions[i];
                newItemCount.position = newItemCount.position + speedVector;
                // add update the list element
                collectedItemTexturePositions[i] = newItemCount;
            }
            // now check if an item has reached its target
            if(removeItem >= 0)
            {
                // we should update the currentCounterState here, moving closer to the target
                int adder = 1;
                // This uses the same stepping as Count, so a landing symbol can be worth 1, 10 or
                // 100. For example, when 500 behind, each early symbol adds 100.
                int difference = Mathf.Abs(targetNumber - currentCounterState);
                if(difference > 200)
                {
                    adder = 100;
                }
                else if(difference <= 200 && difference > 20)
                {
                    adder = 10;
                }
                // number is always +1 because symbols only spawn when counting up. This is why the
                // clamp below only guards against passing the target from below.
                currentCounterState += collectedItemTexturePositions[removeItem].number * adder;
                if(currentCounterState > targetNumber)
                {
                    currentCounterState = targetNumber;
                }
                // split the currentCounterState into individual digits
                string currentString;
                int numberLength;
                int numberOfDots;
                int currentThird;
                // get the correct size for the specific number
                if(currentCounterState == 0)
                {
                    // zero is shown as a single digit
                    digits = new char[]{'0'};
                    digitSizes = new float[]{1f};
                }
                else
                {
                    currentString = currentCounterState.ToString();
                    numberLength = currentString.Length;
                    numberOfDots = (currentString.Length-1)/3;
                    char[] newDigits = new char[numberLength + numberOfDots];
                    float[] newDigitSizes = new float[numberLength + numberOfDots];
                    currentThird = 0;
                    for(int i = numberLength - 1;i >= 0; i--)
                    {
                        newDigits[i + numberOfDots] = currentString[i];
                        // when the array has a different size, we know one of the digits has changed so immediately 
                        // set it large
                        if(newDigits.Length != digits.Length)
                        {
                            newDigitSizes[i + numberOfDots] = largeSize;
                        }
                        // Otherwise it's largeSize here we record the sizes for the digits 
                        // that weren't updated at the same time, otherwise we end up
                        // with a rippling number effect that doesn't look that good
                        else if(newDigits[i + numberOfDots] != digits[i + numberOfDots])
                        {
                            newDigitSizes[i + numberOfDots] = largeSize;
                        }
                        else
                        {
                            newDigitSizes[i + numberOfDots] = digitSizes[i + numberOfDots];
                        }
                        currentThird += 1;
                        if(currentThird > 2)
                        {
                            currentThird = 0;
                            if(numberOfDots > 0)
                            {
                                numberOfDots -= 1;
                                newDigits[i + numberOfDots] = '.';
                                newDigitSizes[i + numberOfDots] = 1f;
                            }
                        }
                    }
                    digits = newDigits;
                    digitSizes = newDigitSizes;
                }
                // remove the item we do want to remove
                collectedItemTexturePositions.RemoveAt(removeItem);
            }
        }
    }

    /// <summary>
    /// Normalizes the incoming rect to a texture size that's normalized between 0 and 1 so it can be shrunk properly
    /// </summary>
    /// <returns>The normalized rect.</returns>
    /// <param name="rectToNormalize">Rect to normalize.</param>
    /// <param name="width">Width.</param>
    /// <param name="height">Height.</param>
    private Rect NormalizeRect(Rect rectToNormalize,int width,int height)
    {
        // Converts a pixel rect, measured from the top of the texture, into texture coordinates
        // between 0 and 1, measured from the bottom, which is why y is flipped. For example, a
        // 512x256 texture and the rect (64, 32, 32, 48) give x 0.125, y 1 - 80/256 = 0.6875, width
        // 0.0625 and height 0.1875.
        return new Rect(rectToNormalize.x / width,1 - ((rectToNormalize.y + rectToNormalize.height) / height),rectToNormalize.width / width,rectToNormalize.height / height);
    }
    
    /// <summary>
    /// Immediately updates the current counter state.
    /// </summary>
    public void ImmediateUpdate()
    {
        // Clear the digits array
        digits = new char[0];
        
        // This snaps the display to the player value without animation. Symbols already in flight
        // are kept, and when they land the clamp in MoveCountItemSymbols holds the value at the
        // target.
        switch(counterType)
        {
            // get the correct number the current player has for the specific counter type
        case CounterType.Potions:
            currentCounterState = GameController.Instance().CurrentPlayer.numPotions;
            break;
        case CounterType.FlashBatteries:
            currentCounterState = GameController.Instance().CurrentPlayer.numFlashBatteries;
            break;
        case CounterType.Gems:
            currentCounterState = GameController.Instance().CurrentPlayer.numMagicGems;
            break;
        case CounterType.Gold:
            currentCounterState = GameController.Instance().CurrentPlayer.actualGold;
            break;
        case CounterType.GrappleHooks:
            currentCounterState = GameController.Instance().CurrentPlayer.numGrapplingHooks;
            break;
        case CounterType.Maps:
            currentCounterState = GameController.Instance().CurrentPlayer.numMaps;
            break;
        case CounterType.Points:
            currentCounterState = GameController.Instance().CurrentPlayer.score;
            break;
        case CounterType.Compasses:
            currentCounterState = GameController.Instance().CurrentPlayer.numCompasses;
            break;
        }
        // make sure the target number is the same as the current number
        targetNumber = currentCounterState;
        // split the currentCounterState into individual digits
        string currentString;
        int numberLength;
        int numberOfDots;
        int currentThird;
        if(currentCounterState == 0)
        {
            // zero is shown as a single digit
            digits = new char[]{'0'};
            digitSizes = new float[]{1f};
        }
        else
        {
            currentString = currentCounterState.ToString();
            numberLength = currentString.Length;
            numberOfDots = (currentString.Length-1)/3;
            digits = new char[numberLength + numberOfDots];
            digitSizes = new float[numberLength + numberOfDots];
            currentThird = 0;
            for(int i = numberLength - 1;i >= 0; i--)
            {
                digits[i + numberOfDots] = currentString[i];
                digitSizes[i + numberOfDots] = 1f;
                currentThird += 1;
                if(currentThird > 2)
                {
                    currentThird = 0;
                    if(numberOfDots > 0)
                    {
                        numberOfDots -= 1;
                        digits[i + numberOfDots] = '.';
                        digitSizes[i + numberOfDots] = 1f;
                    }
                }
            }
        }
    }
}
