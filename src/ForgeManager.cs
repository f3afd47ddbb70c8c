/*
 * Tracks a forge level that Initialize sets to 1 and UpgradeLevel raises by one, saving
 * afterwards.
 */
using UnityEngine;
using RENLAVO.Table;

[System.Serializable]
public class ForgeManager : DataManager<ForgeManager>
{
    int level;

    public int Level
    {
        get
        {
            return level;
        }
    }

    public override void Initialize()
    {
        level = 1;
    }

    internal void UpgradeLevel()
    {
        level++;
        Serialize();
    }
}
