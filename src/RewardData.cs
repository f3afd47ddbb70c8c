/*
 * One reward: an ID, a count and an optional uid, built from table entries, quest reward server
 * data or gamble results. The ID range decides the reward type. RewardingItem then applies the
 * reward to the inventory, a dungeon or an artifact.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class RewardData : ToStringBase
{
    public enum RewardType
    {
        None = 0,
        Item = 1,
        StageKey = 2,
        Artifact = 3
    }

    /// <summary>
    /// Table and main quest rewards leave uid at 0.
    /// </summary>
    public RewardData(ItemPossInfo info)
    {
        idNum = info.idNum;
        count = info.count;
    }

    public RewardData(MainQuestRewardNetData item)
    {
        idNum = item.reward_type;
        count = item.reward_count;
    }

    public RewardData(SubQuestRewardNetData reward)
    {
        idNum = reward.reward_type;
        count = reward.reward_count;
        uid = reward.uid;
    }

    public RewardData(FreeGambleResult result)
    {
        idNum = result.itemId;
        count = result.itemCount;
        uid = result.item_uid;
    }

    public RewardData(GambleResult result)
    {
        idNum = result.itemId;
        count = result.itemCount;
        uid = result.item_uid;
    }

    private int idNum;
    private int count;
    private long uid;
    public int IDNum
    {
        get
        {
            return idNum;
        }
    }

    public int Count
    {
        get
        {
            return count;
        }
    }

    public RewardType Type
    {
        get
        {
            // Ranges are inclusive. For example, ID 150 is an item, 25000 a stage key and 30001 an
            // artifact, while 50 or 40001 give None.
            if (idNum >= 101 && idNum <= 20000)
                return RewardType.Item;
            else if (idNum >= 20001 && idNum <= 30000)
                return RewardType.StageKey;
            else if (idNum >= 30001 && idNum <= 40000)
                return RewardType.Artifact;
            else
                return RewardType.None;
        }
    }

    /// <summary>
    /// A None reward matches no branch and grants nothing.
    /// </summary>
    public void RewardingItem()
    {
        CharController charCon = new CharController();
        float value = count;

        if (Type == RewardType.Item)
        {
            if (idNum == 101)
            {
                value = count;
            }
            // The uid is passed through, so sub quest and gamble rewards keep their server item
            // uid.
            DataManager<InventoryManager>.Instance.Add(idNum, (int)value, uid);
        }
        else if (Type == RewardType.StageKey)
        {
            // Unlocks the dungeon whose ID equals the reward ID and makes it the selected dungeon.
            DataManager<DungeonManager>.Instance.UnlockDungeon(idNum);
            IngameDungeonContoller.SelectedDungeonID = idNum;
        }
        else if (Type == RewardType.Artifact)
        {
            DataManager<ArtifactManager>.Instance.AddArtifactCount(idNum, count);
        }
    }
}
