/*
 * Player progress: stars per stage, stored so that stage id n sits at list index n-1, plus the
 * highest unlocked stage, the current stage and bike, and the owned bike ids. A new record starts
 * at stage 1 with bike 1 owned.
 */
using System.Collections.Generic;

public class UserData
{
    public int stageId;
    public int maxStage;
    public int bikeId;

    public List<int> stars;
    public List<int> bikes;

    public UserData()
    {
        stageId = 1;
        maxStage = 1;
        bikeId = 1;

        stars = new List<int>();
        bikes = new List<int>();
        bikes.Add(1);
    }

    /// <summary>
    /// Pads the list with zeros up to the stage, then overwrites its stars even with a lower value;
    /// e.g. stage 5 on an empty list adds five zeros and sets index 4 to star.
    /// </summary>
    public void UpdateStage(int stageId, int star)
    {
        while (stars.Count < stageId)
        {
            stars.Add(0);
        }
        stars[stageId - 1] = star;

        // The parameter shadows the stageId field, so only maxStage changes: finishing stage 5
        // raises maxStage to 6 unless it is already higher or 5 is not below Game.MAX_STAGE.
        if (stageId < Game.MAX_STAGE)
        {
            stageId++;
            maxStage = maxStage >= stageId ? maxStage : stageId;
        }
    }

    public void AddBike(int bikeId)
    {
        if(!bikes.Contains(bikeId))
        {
            bikes.Add(bikeId);
        }
    }

    public bool HasBike(int bikeId)
    {
        if(bikes == null)
        {
            return false;
        }
        return bikes.Contains(bikeId);
    }

    /// <summary>
    /// Stages above maxStage are locked; e.g. maxStage 3 leaves stages 1 to 3 open.
    /// </summary>
    public bool IsStageLocked(int stageId)
    {
        return stageId > maxStage;
    }

    /// <summary>
    /// A stage with no entry yet reports 0 stars.
    /// </summary>
    public int StageStar(int stageId)
    {
        if(stageId <= stars.Count)
        {
            return stars[stageId - 1];
        }
        return 0;
    }

    /// <summary>
    /// Sums every stored star count, recomputed on each read.
    /// </summary>
    public int TotalStar
    {
        get
        {
            int total = 0;
            for (int i = 0, l = stars.Count; i < l; i++)
            {
                total += stars[i];
            }
            return total;
        }
    }
}
