/*
 * Stage result summary: energy and clear gold from the stage table row, plus string-keyed reward
 * counts supplied by the caller.
 */
using System.Collections.Generic;

using RENLAVO.Table;

public class SummaryUIData
{
    public int Energy { get; private set; }
    public int RewardGold { get; private set; }
    public Dictionary<string, int> RewardItem { get; private set; }

    public SummaryUIData(StageInfoTableInfo info, Dictionary<string, int> reward)
    {
        Energy = info.iEnergy;
        RewardGold = info.clearRewardGold;
        RewardItem = reward;
    }

}
