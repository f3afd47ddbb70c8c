/*
 * Defines the GetUserInfo reply and the record types that this and other replies reuse. JsonFx
 * fills these records by field name, so each name, snake_case ones included, must match the
 * server's key exactly; a renamed field silently keeps its default. Only FreeGambleNetData has
 * logic: it turns a relative countdown into a deadline on the local startup clock.
 */
using JsonFx.Json;

#region Packet
/// <summary>
/// Any array that the reply leaves out stays null, so readers should check before iterating.
/// </summary>
public class GetUserInfoResData
{
    #region Optional
    public MainQuestNetData mainQuestData;
    public MainQuestRewardNetData[] mainQuestRewardDataGroup;
    public SubQuestNetData[] subQuestDataGroup;
    public SubQuestMemberNetData[] subQuestMemberDataGroup;
    public SubQuestRewardNetData[] subQuestRewardDataGroup;
    public InventoryNetData[] inventoryData;
    public StageNetData[] stageDataGroup;
    public stageCountNetData[] stageCountDataGroup;
    public PostNetData[] postDataGroup;
    public FreeGambleNetData[] freeGambleDataGroup;
    public ArtifactNetData[] artifactDataGroup;
    public ArtifactSlotNetData[] artifactSlotDataGroup;
    #endregion
    #region Mandatory
    public CommonNetData commonData;
    public UserNetData userData;
    public AssetNetData[] assetData;
    public TombNetData tombData;
    public RemainingResetTimestampNetData remainingResetTimestamp;
    public ReceivedDailyEventData receivedDailyEventData;
    #endregion
}
#region NetData Class
public class CommonNetData
{
    public int tomb_remaining_timestamp;
}

public class UserNetData
{
    public string nickname;
    public int inventory_level;
    public int hp_level;
    public int speed_level;
    public int sale_bonus_level;
    public int potion_storage_level;
    public int artifact_equipment_state;
    public int quest_hp_level_up;
    public int quest_speed_level_up;
}

public class MainQuestNetData
{
    public int quest_id;
    public int cleared;
}

public class MainQuestRewardNetData
{
    public long uid;
    public int mainQuest_id;
    public int reward_type;
    public int reward_count;
}

public class SubQuestNetData
{
    public int uid;
    public int quest_id;
    public int state;
    public int state_timestamp;
}

public class SubQuestMemberNetData
{
    public int id;
    public int cleared;
}

public class SubQuestRewardNetData
{
    public long uid;
    public int subquest_member_id;
    public int reward_type;
    public int reward_count;
}

public class InventoryNetData
{
    public long item_uid;
    public int item_id;
    public int item_count;
}

public class StageNetData
{
    public int id;
    public int level;
    public int locked;
}

public class stageCountNetData
{
    public int stage_id;
    public int stage_clear_count;
    public int quest_level_up;
    public int quest_stage_clear_count;
}

public class PostNetData
{
    public long uid;
    public int item_id;
    public int item_count;
    public int message_type;
    public long remaining_timestamp;
}

public class FreeGambleNetData
{
    public int type;
    public int count;
    public int remaining_timestamp;

    /// <summary>
    /// Whole seconds since app start, taken when JsonFx constructs the record, which is before
    /// remaining_timestamp is filled in.
    /// </summary>
    private int curTime;

    public FreeGambleNetData()
    {
        curTime = (int)UnityEngine.Time.realtimeSinceStartup;
    }

    /// <summary>
    /// Deadline on the realtimeSinceStartup clock. Example: constructed at 120.7 s, curTime is 120;
    /// with remaining_timestamp 300 this returns 420, and with 0 or less it returns 0.
    /// </summary>
    public int DesTimestamp
    {
        get
        {
            if (remaining_timestamp > 0)
                return curTime + remaining_timestamp;
            return 0;
        }
    }
}

public class ArtifactNetData
{
    public int id;
    public int level;
    public int count;
}

public class ArtifactSlotNetData
{
    public int artifact_id;
    public int slot_index;
    public int slot_locked;
}

/// <summary>
/// Slot entries of the StartGame reply.
/// </summary>
public class IngameArtifactNetData
{
    public int slot_index;
    public int artifactId;
    public int figure;
}

public class EquipmentNetData
{
    public long heroUid;
    public long weapon;
    public long armor;
    public long accessory;
}

/// <summary>
/// Used both singly and in arrays by several replies (GetUserInfo, EndTombGame, StartGame).
/// </summary>
public class AssetNetData
{
    public int id;
    public int count;
    public long remainingTimestamp;
}

/// <summary>
/// Id and count only; the MakeItem, SellItem and OpenEquipmentSlot replies carry it.
/// </summary>
public class UsedAssetNetData
{
    public int id;
    public int count;
}

public class TombNetData
{
    public int current_level;
    public int final_level;
    public int tomb_id;
    public int cleared;
}
#endregion

public class GetUserInfoResPacket : ResponsePacket
{
    public GetUserInfoResData returnData;
}
#endregion
