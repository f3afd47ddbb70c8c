/*
 * Holds the player's items in one dictionary keyed by uid, where currencies sit under their item
 * id so fixed ids such as 101 find them. Initialize clears it, sets level 1 and seeds seven
 * currency entries, with zero counts when network mode is on and configured starting amounts
 * otherwise. Server data goes through SetData, which calls Initialize and then the Add overloads.
 * Add and Remove notify the quest manager, save and raise onChange. Max comes from the inventory
 * table row for the current level, and Count leaves currency out.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using RENLAVO.Table;
using System.Text;

[System.Serializable]
public class InventoryManager : DataManager<InventoryManager>
{
    public delegate void InvenDelegate(int idNum, int count);

    /// <summary>
    /// Starts as an empty lambda so raising it before any subscriber does nothing; call sites still
    /// check for null because the setter accepts any value.
    /// </summary>
    [NonSerialized]
    InvenDelegate onChange = (a, b) => { };
    int level;
    /// <summary>
    /// Non-currency items are keyed by their own uid; currencies by their item id, as the currency
    /// branch of Add(int, int, long) reads and writes them.
    /// </summary>
    Dictionary<long, ItemData> itemDic = new Dictionary<long, ItemData>();    

    public int Level
    {
        get
        {
            return level;
        }
    }

    public int Max
    {
        get
        {
            // Read fresh on every call, so raising level through UpgradeLevel or SetLevel changes
            // the slot limit at once.
            return TableLoader<InventoryTableLoader, InventoryTableInfo>.Instance.GetInfo(level).slotCount;
        }
    }

    public int Count
    {
        get
        {
            int count = 0;
            foreach (ItemData item in itemDic.Values)
            {
                // A flags test, so any item whose category includes the Currency bit is skipped;
                // stacks of 3 and 2 plus 500 gold give Count 5.
                if ((item.Category & ItemCategoryType.Currency) != 0)
                {
                    continue;
                }
                count += item.Count;                
            }
            return count;
        }
    }

    public CurrencyData Gold
    {
        get
        {
            return GetItem(101) as CurrencyData;
        }
    }

    public CurrencyData Heart
    {
        get
        {
            return GetItem(102) as CurrencyData;
        }
    }

    public CurrencyData Potion
    {
        get
        {
            return GetItem(103) as CurrencyData;
        }
    }

    public CurrencyData Crystal
    {
        get
        {
            return GetItem(201) as CurrencyData;
        }
    }

    public CurrencyData GiftBoxTicket
    {
        get
        {
            return GetItem(301) as CurrencyData;
        }
    }

    public CurrencyData ThombTicket
    {
        get
        {
            return GetItem(105) as CurrencyData;
        }
    }

    public CurrencyData ArtifactTicket
    {
        get
        {
            return GetItem(302) as CurrencyData;
        }
    }

    public InvenDelegate OnChange
    {
        get
        {
            return onChange;
        }
        set
        {
            onChange = value;
        }
    }

    public override void Initialize()
    {
        DDDebug.Log("inventory manager initialize");

        itemDic = new Dictionary<long, ItemData>();
        level = 1;

        CurrencyData val1, val2, val3, val4, val5, val6, val7;

        // With network mode on, amounts start at zero and arrive from the server through SetData;
        // otherwise they come from ConfigManager options.
        if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
        {
            val1 = ItemFactory.Create(101, 0) as CurrencyData;
            val2 = ItemFactory.Create(102, 0) as CurrencyData;
            val3 = ItemFactory.Create(103, 0) as CurrencyData;
            val4 = ItemFactory.Create(201, 0) as CurrencyData;
            val5 = ItemFactory.Create(301, 0) as CurrencyData;
            val6 = ItemFactory.Create(105, 0) as CurrencyData;
            val7 = ItemFactory.Create(302, 0) as CurrencyData;
        }
        else
        {
            val1 = ItemFactory.Create(101, ConfigManager.Instance.Option.initialUserGold) as CurrencyData;
            val2 = ItemFactory.Create(102, ConfigManager.Instance.Option.initialUserHeart) as CurrencyData;
            val3 = ItemFactory.Create(103, ConfigManager.Instance.Option.maxUserPotion) as CurrencyData;
            val4 = ItemFactory.Create(201, ConfigManager.Instance.Option.maxUserCrystal) as CurrencyData;
            val5 = ItemFactory.Create(301, ConfigManager.Instance.Option.giftBoxFreeCount) as CurrencyData;
            val6 = ItemFactory.Create(105, ConfigManager.Instance.Option.maxTicket) as CurrencyData;
            val7 = ItemFactory.Create(302, ConfigManager.Instance.Option.artifactBoxFreeCount) as CurrencyData;
        }

        // Dictionary.Add throws on a duplicate key, so this relies on the dictionary being new and
        // the seven Uids differing.
        itemDic.Add(val1.Uid, val1);
        itemDic.Add(val2.Uid, val2);
        itemDic.Add(val3.Uid, val3);
        itemDic.Add(val4.Uid, val4);
        itemDic.Add(val5.Uid, val5);
        itemDic.Add(val6.Uid, val6);
        itemDic.Add(val7.Uid, val7);

        // Listeners hear each seeded currency with its starting count.
        if(onChange != null)
        {
            onChange(val1.IdNum, val1.Count);
            onChange(val2.IdNum, val2.Count);
            onChange(val3.IdNum, val3.Count);
            onChange(val4.IdNum, val4.Count);
            onChange(val5.IdNum, val5.Count);
            onChange(val6.IdNum, val6.Count);
            onChange(val7.IdNum, val7.Count);
        }
        Serialize();
    }

    public bool Add(ItemData item)
    {
        if(item.IdNum == 301)
        {
            DDDebug.LogWarning(item.Count);
        }

        // A uid already present is merged by increasing the stored item's count, and the passed
        // object is not kept.
        if (itemDic.ContainsKey(item.Uid))
        {
            itemDic[item.Uid].Increase(item.Count);
        } 
        else
        {
            itemDic.Add(item.Uid, item);
        }

        DataManager<QuestManager>.Instance.Notify(AchievementType.GetItem, item.IdNum );

        Serialize();

        if (onChange != null)
        {
            // Listeners get the passed item's own Count, which after a merge is the amount added
            // rather than the new total.
            onChange(item.IdNum, item.Count);
        }

        return true;
    }

    public bool Add(int idNum, int count, long uid = 0)
    {
        if (idNum == 301)
        {
            DDDebug.LogWarning(count);
        }
        ItemTableInfo info = TableLoader<ItemTableLoader, ItemTableInfo>.Instance.GetInfo(idNum);
        if (info == null)
        {
            return false;
        }
        // Currencies are never created here: the entry seeded by Initialize must exist, or false
        // is returned. The uid argument is not used on this branch.
        if (info.eCategory == ItemCategoryType.Currency)
        {
            if (!itemDic.ContainsKey(info.IDNum))
            {
                DDDebug.LogWarning(info.IDNum + " not found");
                return false;
            }
            ItemData item = itemDic[info.IDNum];
            // Sets the stored entry's uid to the item id, keeping it aligned with its dictionary
            // key.
            item.SetUID(info.IDNum);
            // Increase decides success; on false nothing is saved or announced. Unlike the other
            // branch, no quest notification is sent.
            if (item.Increase(count))
            {
                Serialize();
                if (onChange != null)
                {
                    onChange(item.IdNum, item.Count);
                }
                return true;
            }
            else
            {
                return false;
            }

        }
        else
        {
            // Other items are built by ItemFactory and go through Add(ItemData), which merges on
            // an existing uid.
            return Add(ItemFactory.Create(info, count, uid));
        }
    }

    public bool Remove(long uid, int count = 1)
    {
        if (uid == 301)
        {
            DDDebug.LogWarning(count);
        }
        if (itemDic.ContainsKey(uid))
        {
            ItemData item = itemDic[uid];
            if (item.Decrease(count))
            {
                // Non-currency entries that reach zero are dropped, while currencies stay in the
                // dictionary at zero so their fixed-id lookups keep working.
                if ((item.Count <= 0) && (item.Category != ItemCategoryType.Currency))
                {
                    itemDic.Remove(uid);
                }
                
                // The quest manager is notified with AchievementType.None and no data.
                DataManager<QuestManager>.Instance.Notify(AchievementType.None, null);
                Serialize();
                if (onChange != null)
                {
                    onChange(item.IdNum, item.Count);
                }
                return true;
            }
        }
        return false;
    }

    public bool Remove(int idNum, int count)
    {
        if(idNum == 301)
        {
            DDDebug.LogWarning(count);
        }

        // Only the first entry with this item id is decreased; other entries of the same id are
        // not combined. Example: with two stacks of 2, Remove(id, 3) tries 3 against the first
        // stack alone.
        IEnumerable<ItemData> query = from item in itemDic.Values where item.IdNum == idNum select item;
        if (query.Count() == 0)
        {
            return false;
        }

        return Remove(query.First().Uid, count);
    }

    public bool Remove(ItemData item)
    {
        if (item == null)
        {
            return false;
        }
        // Removes the item's whole count by its uid.
        return Remove(item.Uid, item.Count);
    }

    public void UpgradeLevel()
    {
        level++;
        Serialize();
    }

    public void SetLevel(int level)
    {
        this.level = level;
        Serialize();
    }

    public ItemData GetItem(long uid)
    {
        if (itemDic.ContainsKey(uid))
        {
            return itemDic[uid];
        }
        return null;
    }

    public List<ItemData> Select(ItemCategoryType category)
    {
        IEnumerable<ItemData> query = from item in itemDic.Values where (item.Category & category) != 0 select item;
        return query.ToList();
    }

    public List<ItemData> Select(int idNum)
    {
        IEnumerable<ItemData> query = from item in itemDic.Values where item.IdNum == idNum select item;
        return query.ToList();
    }

    /// <summary>
    /// 인벤에 idNum의 아이템 수량이 count보다 같거나(혹은) 큰지?
    /// </summary>
    public bool IsEnough(int idNum, int count)
    {
        // Unlike Remove(int, int), counts from every entry with the id are summed: stacks of 3 and
        // 4 give 7, so a request for 6 passes.
        List<ItemData> items = Select(idNum);
        int itemCount = 0;
        foreach (ItemData item in items)
        {
            itemCount += item.Count;
        }
        return itemCount >= count;
    }

    /// <summary>
    /// 보유한 아이템 수량이 item보다 많거나 같은가?
    /// </summary>
    public bool IsEnough(ItemData item)
    {
        return IsEnough(item.IdNum, item.Count);
    }

    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();
        foreach(ItemData item in itemDic.Values)
        {
            builder.AppendFormat("[{0}] : {1}\n", item.Uid, item.Count);
        }
        builder.AppendFormat("({0} / {1})", Count, Max);

        return builder.ToString();
    }

    public void SetDataTestLoop(AssetNetData asset)
    {
        // Initialize wipes all items before the single asset is added.
        Initialize();

        Add(asset.id, asset.count, 0);
    }

    public void SetData(InventoryNetData[] inventory, AssetNetData[] asset, FreeGambleNetData[] gambleData)
    {
        // Everything is rebuilt: Initialize clears the dictionary and seeds currencies, then
        // assets are added on top of those seeded counts.
        Initialize();

        foreach(AssetNetData obj in asset)
        {
            Add(obj.id, obj.count, 0);

            // A positive remaining time for item 103 or 105 starts the matching CharManager
            // recharge countdown, measured from realtimeSinceStartup; both scene-change flags are
            // set in either case.
            if(obj.id == 103 && obj.remainingTimestamp > 0)
            {
                DataManager<CharManager>.Instance.NextChargeEnergySeconds = (int)obj.remainingTimestamp;
                DataManager<CharManager>.Instance.SceneChangeStartTime = Time.realtimeSinceStartup;
                DataManager<CharManager>.Instance.IsSceneChangePotion = true;
                DataManager<CharManager>.Instance.IsSceneChangeTicket = true;
                
                DDDebug.Log("obj.remainingTimestamp : " + obj.remainingTimestamp);
            }
            else if(obj.id == 105 && obj.remainingTimestamp > 0)
            {
                DataManager<CharManager>.Instance.NextChargeTicketSeconds = (int)obj.remainingTimestamp;
                DataManager<CharManager>.Instance.SceneChangeStartTime = Time.realtimeSinceStartup;
                DataManager<CharManager>.Instance.IsSceneChangePotion = true;
                DataManager<CharManager>.Instance.IsSceneChangeTicket = true;

                DDDebug.Log("obj.remainingTimestamp : " + obj.remainingTimestamp);
            }
        }

        // inventory may be null, but asset and gambleData are iterated without a check and must be
        // non-null.
        if (inventory != null)
        {
            for (int i = 0; i < inventory.Length; i++)
            {
                RENLAVO.Table.ItemTableInfo info = RENLAVO.Table.TableLoader<RENLAVO.Table.ItemTableLoader, RENLAVO.Table.ItemTableInfo>.Instance.GetInfo(inventory[i].item_id);
                // An unknown item id is skipped, so later items and the gamble data that
                // follows are still loaded.
                if (info == null)
                    continue;
                Add(ItemFactory.Create(info, inventory[i].item_count, inventory[i].item_uid));
            }
        }


        for (int i = 0; i < gambleData.Length; i++)
        {
            SetData(gambleData[i]);
        }

        // The Add calls above already saved after each item; this save also covers gamble state
        // written straight into the dictionary.
        Serialize();
    }

    public void SetData(FreeGambleNetData data)
    {
        if (data.type == 1)
        {
            // The ticket entry is replaced, not increased, and only when it was seeded; onChange
            // is not raised.
            if(itemDic.ContainsKey(301))
            {
                itemDic[301] = ItemFactory.Create(301, data.count);
            }

            DataManager<CharManager>.Instance.NextChargeGiftBoxTicketSeconds = data.DesTimestamp;
        }
        else if(data.type == 2)
        {
            DataManager<CharManager>.Instance.NextHumbleBoxRemainSeconds = data.DesTimestamp;
            
            // A positive remaining time schedules a push notification with the localized texts;
            // otherwise any pending one is removed.
            if(data.remaining_timestamp > 0)
            {
                SuspendManager.Instance.PushNotification(RENLAVO.Language.TextLoader.GetText("PRODUCT_NAME"), RENLAVO.Language.TextLoader.GetText("PUSH_FREEARTIFACT"), data.remaining_timestamp);
            }
            else
            {
                SuspendManager.Instance.RemoveNotification();
            }
        }
    }

    /// <summary>
    /// 개발서버 전용 아이템 추가
    /// </summary>
    public void DevAddItemPacket( int itemId, int count )
    {
        // The request goes out through NetTask; the item is added locally only in OnSuccess.
        DevAddItemReqPacket packet = new DevAddItemReqPacket();
        DevAddItemReqData data = packet.requestData;
        data.itemId = itemId;
        data.itemCount = count;

        NetTask<DevAddItemReqPacket, DevAddItemResPacket> task = new NetTask<DevAddItemReqPacket, DevAddItemResPacket>();
        task.Request(packet, OnSuccess, OnFail);
    }
    private void OnSuccess(DevAddItemResPacket obj)
    {
        ItemTableInfo info = RENLAVO.Table.TableLoader<RENLAVO.Table.ItemTableLoader, RENLAVO.Table.ItemTableInfo>.Instance.GetInfo(obj.returnData.AddedItem.item_id);
        // An item id missing from the table is ignored.
        if(info == null)
        {
            return;
        }
        Add(ItemFactory.Create(info, obj.returnData.AddedItem.item_count, obj.returnData.AddedItem.item_uid));

        DDDebug.Log(obj);
    }
    private void OnFail(ResponseResult obj)
    {
        DDDebug.Log(obj);
    }

    public void SetData(AssetNetData remainingPotionData)
    {
        // Stores a freshly created item under the asset id, replacing any entry; unlike Add, this
        // neither saves nor raises onChange.
        if(itemDic.ContainsKey(remainingPotionData.id))
        {
            itemDic[remainingPotionData.id] = ItemFactory.Create(remainingPotionData.id,remainingPotionData.count);
            
        }
        else
        {
            itemDic.Add(remainingPotionData.id, ItemFactory.Create(remainingPotionData.id, remainingPotionData.count));
        }
    }
}
