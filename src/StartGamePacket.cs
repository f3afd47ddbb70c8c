/*
 * Holds the StartGame reply: hp, speed, the equipped artifact slots and the remaining potion
 * asset.
 */
using JsonFx.Json;

#region Packet
public class StartGameResData
{
    public int hp;
    public float speed;
    public IngameArtifactNetData[] equippedArtifactGroup;
    public AssetNetData remainingPotionData;

}
public class StartGameResPacket : ResponsePacket
{
    public StartGameResData returnData;
}
#endregion
