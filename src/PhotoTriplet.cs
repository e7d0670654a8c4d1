/// <summary>
/// Collects three photographs in order and, once the third one arrives, scores the set by counting
/// how many photos of each type it holds and matching that count pattern to a named combo worth a
/// number of points. AddPhoto writes into the slot at currentPhoto and advances it, and result is
/// only filled in when the last slot is taken. Callers check IsTripletFull before adding, since a
/// fourth AddPhoto would write past the three slots.
/// </summary>
public class PhotoTriplet  {

    public Photograph[] photographs;
    public int currentPhoto;

    public PhotoTripletResult result;

    public PhotoTriplet()
    {
        currentPhoto = 0;
        photographs = new Photograph[3];
    }

    public void AddPhoto(Photograph photograph)
    {
        photographs[currentPhoto] = photograph;
        // currentPhoto doubles as the count of photos stored so far, so after the third add it
        // equals photographs.Length.
        currentPhoto++;

        if(currentPhoto == photographs.Length)
        {
            result = GetTripletResult();
        }
    }

    public bool IsTripletFull()
    {
        return (currentPhoto >= photographs.Length);
    }

    /// <summary>
    /// Gets the photo triplet combo.
    /// </summary>
    /// <returns>The result of the photo triplet combination.</returns>
    private PhotoTripletResult GetTripletResult()
    {
        int skeletonCount = 0;
        int plantCount = 0;
        int monsterCount = 0;
        int artefactCount = 0;

        PhotoTripletResult comboResult = new PhotoTripletResult();
        // The name stays ERROR when no branch below matches, for example when a photo has a type
        // outside the four counted here.
        comboResult.name = "ERROR";

        // Each photo adds to exactly one of the four counts when its type is one of these four, so
        // in that case the counts always sum to three.
        foreach(Photograph photo in this.photographs)
        {
            switch(photo.type)
            {
                case PhotoType.Artefact:
                    artefactCount++;
                    break;

                case PhotoType.Monster:
                    monsterCount++;
                    break;

                case PhotoType.Plant:
                    plantCount++;
                    break;

                case PhotoType.Skeleton:
                    skeletonCount++;
                    break;
            }
        }

        // The branches test the types in a fixed order, and the first match wins. So two artefacts
        // and one monster stop at the artefact branch for 175 points, while two monsters and one
        // artefact reach the monster branch for 500.
        if(artefactCount == 3)
        {
            comboResult.name = "Grave Robber Combo";
            comboResult.points = 125;
        }
        else if(artefactCount == 2)
        {
            if(monsterCount == 1)
            {
                comboResult.name = "Guarded Treasure Combo";
                comboResult.points = 175;
            }
            else if(plantCount == 1)
            {
                comboResult.name = "Overgrown Museum Combo";
                comboResult.points = 125;
            }
            else if(skeletonCount == 1)
            {
                comboResult.name = "Spooked Treasure Combo";
                comboResult.points = 100;
            }
        }
        else if(monsterCount == 3)
        {
            comboResult.name = "TOTAL BADASS Combo";
            comboResult.points = 1000;
        }
        else if(monsterCount == 2)
        {
            if(artefactCount == 1)
            {
                comboResult.name = "Hard Earned Treasure Combo";
                comboResult.points = 500;
            }
            else if(plantCount == 1)
            {
                // For example, a set of monster, plant, monster gives monsterCount 2 and
                // plantCount 1, which lands here for 500 points.
                comboResult.name = "Big Vegan Combo";
                comboResult.points = 500;

            }
            else if(skeletonCount == 1)
            {
                comboResult.name = "Chewing Bone Combo";
                comboResult.points = 250;
            }
        }
        else if(plantCount == 3)
        {
            comboResult.name = "Deep Jungle Combo";
            comboResult.points = 125;
        }
        else if(plantCount == 2)
        {
            if(artefactCount == 1)
            {
                comboResult.name = "Garden Decor Combo";
                comboResult.points = 125;
            }
            else if(monsterCount == 1)
            {
                comboResult.name = "Hidden Dragon Combo";
                comboResult.points = 175;
            }
            else if(skeletonCount == 1)
            {
                comboResult.name = "Skinny Gardener Combo";
                comboResult.points = 100;
            }
        }
        else if(skeletonCount == 3)
        {
            comboResult.name = "Undead Horde Combo";
            comboResult.points = 50;
        }
        else if(skeletonCount == 2)
        {
            if(plantCount == 1)
            {
                comboResult.name = "Plants vs Zombies Combo";
                comboResult.points = 75;
            }
            else if(artefactCount == 1)
            {
                comboResult.name = "Adventurer Combo";
                comboResult.points = 75;
            }
            else if(monsterCount == 1)
            {
                comboResult.name = "Boss Monster Combo";
                comboResult.points = 100;
            }
        }
        else if(artefactCount == 1 && monsterCount == 1 && plantCount == 1)
        {
            // This branch is reached only when no type appears twice or more. The four three-type
            // mixes below then each leave out a different type, so together they cover every
            // all-different set.
            comboResult.name = "Temple Tour Combo";
            comboResult.points = 175;
        }
        else if(monsterCount == 1 && plantCount == 1 && skeletonCount == 1)
        {
            comboResult.name = "Hidden Danger Combo";
            comboResult.points = 150;
        }
        else if(artefactCount == 1 && plantCount == 1 && skeletonCount == 1)
        {
            comboResult.name = "Snapshot Combo";
            comboResult.points = 100;
        }
        else if(artefactCount == 1 && monsterCount == 1 && skeletonCount == 1)
        {
            comboResult.name = "Deadly Dungeon Combo";
            comboResult.points = 150;
        }

        return comboResult;
    }
}
