/*
 * Holds one room of a generated layout: its grid cell, links to up to four neighbours indexed by
 * CardinalDirection value, what it contains (trap, key, chest wall, skull pillar, entry or exit),
 * and the room it was grown from, which CreateRoom follows back when it finds no free side.
 */
using UnityEngine;


public class LevelPart
{
    public int x;
    public int y;
    public LevelPart[] neighbourLevelParts;
    public TemplePartCreator templePartCreator;
    public TrapType trapType;
    public bool isEntry;
    public bool hasKey;
    public bool isExit;
    public bool hasSkullPillar;
    public CardinalDirection chestPosition;
    public LevelPart previousPathPart;

    public LevelPart(int xCoord, int yCoord)
    {
        x = xCoord;
        y = yCoord;
        // Five slots so that slots 1–4 can be indexed directly by direction value; rooms built by
        // LevelBuilder leave slot 0 empty.
        neighbourLevelParts = new LevelPart[5];
        trapType = TrapType.None;
        isEntry = false;
        hasKey = false;
        isExit = false;
        hasSkullPillar = false;
        chestPosition = CardinalDirection.None;
    }

    public LevelPart(LevelPart copyPart)
    {
        x = copyPart.x;
        y = copyPart.y;
        // The array reference is shared, so links added through the copy also appear in copyPart.
        neighbourLevelParts = copyPart.neighbourLevelParts;
        templePartCreator = copyPart.templePartCreator;
        trapType = copyPart.trapType;
        isEntry = copyPart.isEntry;
        hasKey = copyPart.hasKey;
        isExit = copyPart.isExit;
        hasSkullPillar = copyPart.hasSkullPillar;
        chestPosition = copyPart.chestPosition;
        previousPathPart = copyPart.previousPathPart;
    }

    /// <summary>
    /// Counts non-null links across all five slots.
    /// </summary>
    public int NumNeighbours()
    {
        int count = 0;
        foreach(LevelPart p in neighbourLevelParts)
        {
            if(p != null)
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Declared without override, so it hides object.ToString and only runs through a
    /// LevelPart-typed reference; each of slots 1–4 prints its direction name or nothing, always
    /// followed by a separator.
    /// </summary>
    public string ToString()
    {
        string ret = "Neighbours: ";
        for(int i = 1; i < 5; i++)
        {
            if (neighbourLevelParts[i] != null)
            {
                ret += ((CardinalDirection)i).ToString();
            }
            if(i < 4)
            {
                ret += ", ";
            }
            else
            {
                ret += "; ";
            }
        }

        ret += "Position: " + x + ", " + y + "; ";

        if (isEntry)
        {
            ret += "Entry; ";
        }

        if (isExit)
        {
            ret += "Exit; ";
        }

        if (hasKey)
        {
            ret += "Holds Key; ";
        }

        ret += "TrapType: " + trapType.ToString() + "; ";

        ret += "ChestPosition: " + chestPosition.ToString();
        return ret;
    }

}
