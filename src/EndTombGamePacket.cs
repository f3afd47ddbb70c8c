/*
 * Holds the EndTombGame reply; JsonFx fills returnData by matching these field names to the
 * reply's keys.
 */
using JsonFx.Json;

public class EndTombGameResData
{
    public int clearedTombId;
    public AssetNetData firstClearAssetData;
    public int stageClearGold;
    public int remainingTombResetTimestamp;
}

public class EndTombGameResPacket : ResponsePacket
{
    public EndTombGameResData returnData;
}
