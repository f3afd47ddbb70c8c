/*
 * Read-only display summary of one artifact draw, built from the ArtifactData and an optional
 * server result. The two constructors do the same work for paid and free results. Name, resource
 * name and level always come from the artifact data, so that argument must not be null.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class GambleResultData : ToStringBase
{
    public GambleResultData(ArtifactData data, GambleResult gambleResult, bool isAcquired, int sumCount = 0)
    {
        // Without a server result, the ID is the artifact's own, and the sum and count both become
        // 1.
        if ( null == gambleResult)
        {
            IdNum = data.IdNum;
            SumCount = 1;
        }
        else
        {
            IdNum = gambleResult.itemId;
            // Adds the passed sumCount to the collected count. For example, LvUpCount 3 and
            // sumCount 2 give 5.
            SumCount = data.LvUpCount + sumCount;
        }

        Count = null == gambleResult ? 1 : gambleResult.itemCount;
        ResName = data.ResName;
        Name = data.Name;
        Level = data.Level;
        IsAcquipred = isAcquired;
    }

    public GambleResultData(ArtifactData data, FreeGambleResult gambleResult, bool isAcquired, int sumCount = 0)
    {
        if (null == gambleResult)
        {
            IdNum = data.IdNum;
            SumCount = 1;
        }
        else
        {
            IdNum = gambleResult.itemId;
            SumCount = data.LvUpCount + sumCount;
        }

        Count = null == gambleResult ? 1 : gambleResult.itemCount;
        ResName = data.ResName;
        Name = data.Name;
        Level = data.Level;
        IsAcquipred = isAcquired;
    }

    public int IdNum { get; private set; }
    public int SumCount { get; private set; }
    public int Count { get; private set; }

    public string ResName { get; private set; }
    public string Name { get; private set; }
    public int Level { get; private set; }

    public bool IsAcquipred { get; private set; }
}
