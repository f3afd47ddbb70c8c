/*
 * Defines row classes and loaders for the game's CSV data tables. A loader reads a text resource
 * through DDResource.LoadTable, splits it into lines on '\n' and each line into columns, builds
 * one row object per line, and stores it in the inherited dicInfo under one of its fields.
 * MapInfoTableLoader is different: it keeps four ordered lists instead. Most row constructors hand
 * the columns to the TableInfo base. Composite cells use IParsable types whose Parse returns how
 * many columns it read. Several loaders add Select helpers that filter dicInfo.Values and return
 * null when nothing matches.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO;
using RENLAVO.Table;
using RENLAVO.Language;

namespace RENLAVO.Table
{
#region ArtifactLvUpTable
public class ArtifactLvUpTableInfo : TableInfo
{
    public int level;
    public int needCount;
    public int needGold;
    
    /// <summary>
    /// Instance field initializers run before the base(text) constructor, so this nine-slot array
    /// already exists while the base constructor runs.
    /// </summary>
    public float[] stat = new float[9];

    public ArtifactLvUpTableInfo(string[] text)
        : base(text)
    {
        
    }

}

public class ArtifactLvUpTableLoader : TableLoader<ArtifactLvUpTableLoader, ArtifactLvUpTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadArtifactCSVTable--------------------------------");
        string path = "Script/tb_artifactlvupinfo";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            ArtifactLvUpTableInfo newInfo = new ArtifactLvUpTableInfo(values);
            // Rows are keyed by level, so each line of the table describes one artifact level.
            dicInfo.Add(newInfo.level, newInfo);
        }

    }
}

#endregion

#region ArtifactListTable
public class ArtifactTableInfo : TableInfo
{
    public int IDNum;
    public string strArtifactName = string.Empty;
    public string strResName = string.Empty;
    public string strArtifactEffect = string.Empty;
    public string strArtifactDes = string.Empty;
    public string strArtifactLVUp = string.Empty;
    public int iFuction;
    public int isAvailableInTomb;

    public ArtifactTableInfo(string[] text)
        : base(text)
    {
        
    }
}

public class ArtifactTableLoader : TableLoader<ArtifactTableLoader, ArtifactTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadArtifactListCSVTable ------------------------------");
        string path = "Script/tb_artifactlist";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            ArtifactTableInfo newInfo = new ArtifactTableInfo(values);
            dicInfo.Add(newInfo.IDNum, newInfo);
        }
    }
}
#endregion


#region DailyReward
public class DailyRewardTableInfo : TableInfo
{
    public int day;
    public int rewardItem;
    public int count;
    public string script = string.Empty;

    public DailyRewardTableInfo(string[] text)
        : base(text)
    {
    
    }
}

public class DailyRewardTableLoader : TableLoader<DailyRewardTableLoader, DailyRewardTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadDailyRewardCSVTable ------------------------------");
        string path = "Script/tb_dailyreward";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            DailyRewardTableInfo newInfo = new DailyRewardTableInfo(values);
            dicInfo.Add(newInfo.day, newInfo);
        }
    }
}
#endregion


#region CraftTable
public class CraftTableInfo : TableInfo
{
    public int ID;
    public int iForgeLevel;
    public int iGoldFee;
    /// <summary>
    /// Three material slots are allocated before base(text) runs. Select below searches all three
    /// slots.
    /// </summary>
    public ItemInfo[] item = {new ItemInfo(), new ItemInfo(), new ItemInfo()};
    public int iRewItemType;
    public int iRewStrMin;
    public int iRewStrMax;
        
    public CraftTableInfo(string[] text)
        : base(text)
    {

    }
}

public class CraftTableLoader : TableLoader<CraftTableLoader, CraftTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadCraftCSVTable ------------------------------");
        string path = "Script/tb_crafttable";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (var text in allText)
        {
            string[] values = text.Split(',');
            CraftTableInfo newInfo = new CraftTableInfo(values);
            dicInfo.Add(newInfo.ID, newInfo);
        }
    }

    /// <summary>
    /// SelectMany pairs each recipe with each of its three item slots and keeps the pairs whose
    /// slot uses materialID. A recipe is therefore returned once per matching slot: a recipe
    /// listing the material in two slots appears twice.
    /// </summary>
    public List<CraftTableInfo> Select(int materialID)
    {
        var list = dicInfo.Values.SelectMany(info => info.item, (info, item) => new { info, item })
            .Where(a => a.item.idNum == materialID)
            .Select(a => a.info);

        // No match yields null rather than an empty list, so callers must check for null.
        if (list.Count() == 0)
        {
            return null;
        }

        return list.ToList();
    }


}
#endregion

#region ForgeInfo
public class ForgeUpgradeCostTableInfo : TableInfo
{
    public int iForgeLevel;
    public int ID;
    public int iUpgradeCost;
    
    public ForgeUpgradeCostTableInfo(string[] text)
        : base(text)
    {
        
    }
}

public class ForgeUpgradeCostTableLoader : TableLoader<ForgeUpgradeCostTableLoader, ForgeUpgradeCostTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadForgeInfoCSVTable ------------------------------");
        string path = "Script/tb_forgeinfo";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            ForgeUpgradeCostTableInfo newInfo = new ForgeUpgradeCostTableInfo(values);
            // This table is keyed by iForgeLevel, not by its ID column.
            dicInfo.Add(newInfo.iForgeLevel, newInfo);
        }
    }
}
#endregion

#region HeroIconTable
[System.Serializable]
public class HeroIconTableInfo : TableInfo
{
    public int idNum;
    public HeroClassType heroClass;
    private string heroName;
    public List<string> partRes = new List<string>();

    /// <summary>
    /// The stored column is passed through TextLoader.GetText on every read, so heroName holds the
    /// lookup key rather than the displayed text.
    /// </summary>
    public string HeroName
    {
        get { return TextLoader.GetText(heroName); }
    }

    /// <summary>
    /// Unlike the other rows, this one does not call base(text); it reads the columns by position
    /// itself. Column 0 is the id, column 1 is an enum name for the class, column 2 is the name
    /// key, and every later column is a part resource. Because the loader also splits on '/', a row
    /// "7,&lt;class&gt;,key,head/body" gives partRes {head, body}.
    /// </summary>
    public HeroIconTableInfo(string[] text)        
    {
        idNum = int.Parse(text[0]);
        heroClass = (HeroClassType)Enum.Parse(typeof(HeroClassType), text[1]);
        heroName = text[2];

        for (int i = 3; i < text.Length; ++i)
        {
            // Lines are split only on '\n', so with CRLF line endings the last column keeps a
            // trailing '\r'; removing it keeps the last part name clean.
            partRes.Add(text[i].Replace("\r", string.Empty));
        }
    }
}

class HeroIconTableLoader : TableLoader<HeroIconTableLoader, HeroIconTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("HeroIconTableLoader ------------------------------");
        var path = "Script/tb_heroicon";
        var allText = DDResource.LoadTable(path).Split('\n');
        foreach (var text in allText)
        {
            // Splitting on '/' as well as ',' turns a slash-separated part list inside one cell
            // into separate trailing columns.
            string[] values = text.Split(new char[] {',', '/'});
            var newInfo = new HeroIconTableInfo(values);
            dicInfo.Add(newInfo.idNum, newInfo);
        }
    }

    public HeroIconTableInfo Select(int idNum)
    {
        // Entries are stored under their own idNum, so this scan finds at most the entry with that
        // key; an unknown id gives null.
        var list = dicInfo.Values.Where(info => info.idNum == idNum);

        if (list.Count() == 0)
        {
            return null;
        }

        return list.First();
    }
}
#endregion

#region InventoryTable

public class InventoryTableInfo : TableInfo
{
    public int invenLevel;
    /// <summary>
    /// Four item slots are allocated before the base constructor runs.
    /// </summary>
    public ItemInfo[] items = new ItemInfo[]{ new ItemInfo(), new ItemInfo(), new ItemInfo(), new ItemInfo()};
    public int slotCount;

    public InventoryTableInfo(string[] text)
        : base(text)
    {
    }
}

[Serializable]
public class ItemInfo: IParsable
{
    public int idNum;
    public int count;

    /// <summary>
    /// Reads an id and a count from the first two strings of the slice it is given. It returns 2,
    /// the number of columns it consumed.
    /// </summary>
    public int Parse(string[] text)
    {
        try
        {
            idNum = int.Parse(text[0]);
            count = int.Parse(text[1]);
        }
        catch (Exception e)
        {
            // A parse failure logs the exception and every column of the slice, then rethrows. The
            // bad row shows up in the log, but loading still fails.
            DDDebug.Log(e);
            foreach (string s in text)
            {
                DDDebug.Log(s);
            }
            throw;
        }
        return 2;
    }
}

public class InventoryTableLoader : TableLoader<InventoryTableLoader, InventoryTableInfo>
{
    public override void LoadCSVTable()
    {
        var path = "Script/tb_inventory";
        var allText = DDResource.LoadTable(path).Split('\n');
        foreach (var text in allText)
        {
            string[] values = text.Split(',');
            var newInfo = new InventoryTableInfo(values);
            dicInfo.Add(newInfo.invenLevel, newInfo);
        }
    }

}
#endregion

#region ItemListTable

public class ItemTableInfo : TableInfo{
   public int IDNum;
	public ItemCategoryType eCategory;
	public string strItemNameKr = string.Empty;
	public string strResName = string.Empty;
	public int iItemPrice;
	public int iSellPrice;
    /// <summary>
    /// iBundle starts at 1 and keeps that value unless the base constructor assigns it.
    /// </summary>
    public int iBundle = 1;
        
   public ItemTableInfo(string[] text) : base(text)
    {
      
   }

	/// <summary>
	/// This constructor parses nothing: strings stay empty, numbers stay 0 and iBundle stays 1.
	/// </summary>
	public ItemTableInfo()
	{
	}
}

public class ItemTableLoader : TableLoader<ItemTableLoader,ItemTableInfo>
{
   public override void LoadCSVTable()
   {
      DDDebug.Log("LoadItemListCSVTable ------------------------------");
      string path = "Script/tb_itemlist";
      string[] allText = DDResource.LoadTable(path).Split('\n');
      foreach (string text in allText)
      {
         string[] values = text.Split(',');
         ItemTableInfo newInfo = new ItemTableInfo(values);
         dicInfo.Add(newInfo.IDNum, newInfo);
      }
   }

    [Obsolete("use Select method")]
   public List<ItemTableInfo> GetShopSellingItemList()
   {
      // Returns every loaded item, whatever its category.
      var result = from info in dicInfo select info.Value;
      return result.ToList();
   }

    /// <summary>
    /// Filters by eCategory and returns null, not an empty list, when no item has that category.
    /// </summary>
    public List<ItemTableInfo> Select(ItemCategoryType category)
    {
        var list = dicInfo.Values.Where(info => info.eCategory == category);

        if (list.Count() == 0)
        {
            return null;
        }

        return list.ToList();
    }
}
#endregion

#region MapInfoTable
public class MapInfoTableInfo : TableInfo
{
    public string strName = string.Empty;		
    public float fX;
    public float fY;

    public MapInfoTableInfo(string[] text): base(text)
    {
		
    }
}

public class MapInfoTableLoader : TableLoader<MapInfoTableLoader, MapInfoTableInfo>
{
    /// <summary>
    /// Holds one list per map index 0 to 3. Each entry stays null until LoadCSVTable has loaded
    /// that map.
    /// </summary>
    private List<MapInfoTableInfo>[] m_listMapInfoTable  = new List<MapInfoTableInfo>[4];

    public override void LoadCSVTable()
    {
        LoadMapInfoCSVTable(0);
        LoadMapInfoCSVTable(1);
        LoadMapInfoCSVTable(2);
        LoadMapInfoCSVTable(3);
    }

    private void LoadMapInfoCSVTable(int iMapIndex)
    {
        DDDebug.Log("LoadMapInfoCSVTable ------------------------------");
        List<MapInfoTableInfo> listCSV = new List<MapInfoTableInfo>();

        // The map index is appended to the resource name, so index 2 reads "Script/tb_mapinfo2".
        string path = "Script/tb_mapinfo" + iMapIndex;
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            MapInfoTableInfo newInfo = new MapInfoTableInfo(values);
            listCSV.Add(newInfo);
        }
        // Map rows keep their file order in a list and are not stored in dicInfo. Reloading
        // replaces the whole list for that index.
        m_listMapInfoTable[iMapIndex] = listCSV;
    }

    /// <summary>
    /// iMapIndex must be 0 to 3, since the array has four slots. Any other value throws
    /// IndexOutOfRangeException.
    /// </summary>
    public List<MapInfoTableInfo> GetMapInfoTabel(int iMapIndex)
    {
        return m_listMapInfoTable[iMapIndex];
    }
}
#endregion

#region CharLevelTable
public class CharLevelTableInfo : TableInfo
{
    public int level;
    public int hp;
    public int hpLvUpType;
    public int hpLvUpAmt;
    public float spd;
    public int spdLvUpType;
    public int spdLvUpAmt;
    public float saleBonus;
    public int saleBonusLvUpType;
    public int saleBonusLvUpAmt;
    public int potion;
    public int potionLvUpType;
    public int potionLvUpAmt;
        
    public CharLevelTableInfo(string[] text) : base(text)
    {
        
    }
}

public class CharLevelTableLoader : TableLoader<CharLevelTableLoader, CharLevelTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadCharLevelCSVTable ------------------------------");
        string path = "Script/tb_charlevel";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            CharLevelTableInfo newInfo = new CharLevelTableInfo(values);
            dicInfo.Add(newInfo.level, newInfo);
        }
    }
}
#endregion

#region MainQuestInfoTable

public class MainQuestTableInfo : TableInfo
{
    public int IDNum;
    public int iOrder;
    public int iHeroNum;
    public string iDialogueSuggest = string.Empty;
    public string iDialogueComplete = string.Empty;
    /// <summary>
    /// Four request slots and three reward values are allocated before the base constructor runs.
    /// </summary>
    public MainQuestInfo[] questRequest = {new MainQuestInfo(), new MainQuestInfo(), new MainQuestInfo(), new MainQuestInfo()};
    public int[] questReward = { 0, 0, 0 };
    
    public MainQuestTableInfo(string[] text)
        : base(text)
    {
       
    }
}

public class MainQuestInfo : IParsable
{
    public QuestType questType;
    public int requestID;
    public int requestValue;

    public int Parse(string[] text)
    {
        try
        {
            // The first column must name a QuestType member, because Enum.Parse converts it by
            // name.
            questType = (QuestType)Enum.Parse(typeof(QuestType), text[0]);
            requestID = int.Parse(text[1]);
            requestValue = int.Parse(text[2]);
        }
        catch (Exception e)
        {
            DDDebug.Log(e);
            foreach (string s in text)
            {
                DDDebug.Log(s);
            }
            throw;
        }
        // Returns 3 because a quest request occupies three columns: type, target id and required
        // value.
        return 3;
    }
}

public class MainQuestTableLoader : TableLoader<MainQuestTableLoader, MainQuestTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadMainQuestCSVTable ------------------------------");
        string path = "Script/tb_mainquest";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            MainQuestTableInfo newInfo = new MainQuestTableInfo(values);
            dicInfo.Add(newInfo.IDNum, newInfo);                        
        }
    }
    
    public MainQuestTableInfo Select(int num)
    {
        // Rows are keyed by IDNum, but this searches by iOrder. It returns the first row with that
        // order, or null when none has it.
        var list = dicInfo.Values.Where(info => info.iOrder == num);
        if (list.Count() == 0)
        {
            return null;
        }

        return list.First();
    }
}
#endregion

#region SubQuestGroupTable
public class SubQuestGroupInfo : TableInfo
{
    public int IDNum;
    public int iMinStageLevel;
    public int iMaxStageLevel;
    public int iHeroNum;
    public int iSuccessPoint;
    public string iDialogueComplete = string.Empty;
    /// <summary>
    /// Holds five sub-quest ids, so GetSubQuestId accepts num from 0 to 4.
    /// </summary>
    public int[] subQuests = new int[5];

    public int GetSubQuestId(int num)
    {
        return subQuests[num];
    }

    public SubQuestGroupInfo(string[] text) : base(text)
    {
        
    }
}

public class SubQuestGroupTableLoader : TableLoader<SubQuestGroupTableLoader, SubQuestGroupInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadSubQuestGroupCSVTable ------------------------------");
        string path = "Script/tb_subquestgroup";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            SubQuestGroupInfo newInfo = new SubQuestGroupInfo(values);
            dicInfo.Add(newInfo.IDNum, newInfo);
        }
    }

    public SubQuestGroupInfo Select(int stageNum)
    {         
        // Both bounds are inclusive. A group with min 3 and max 7 matches stages 3 through 7.
        var adapted = dicInfo.Values.Where(info => info.iMinStageLevel <= stageNum)
            .Where(info => info.iMaxStageLevel >= stageNum);

        if (adapted.Count() == 0)
        {
            return null;
        }

        //suitable numbers
        var nums = adapted.Select(obj => obj.IDNum);
        if (nums.Count() == 0)
        {
            return null;
        }

        // Every matching group has the same chance of being picked; the index points back into
        // the same array.
        var index = UnityEngine.Random.Range(0, nums.Count());
        // The chosen IDNum is resolved back to its row through GetInfo.
        return GetInfo(nums.ToArray()[index]);
    }

    /// <summary>
    /// Returns every group whose stage range contains stageNum, instead of one random pick, or null
    /// when none matches.
    /// </summary>
    public List<SubQuestGroupInfo> SelectList(int stageNum)
    {
        var adapted = dicInfo.Values.Where(info => info.iMinStageLevel <= stageNum)
            .Where(info => info.iMaxStageLevel >= stageNum);

        if (adapted.Count() == 0)
        {
            return null;
        }

        return adapted.ToList();
    }
}
#endregion

#region SubQuestMemberTable
public class SubQuestMemberInfo : TableInfo
{
    public int IDNum;
    public string iDialogueBefore = string.Empty;
    public string iDialogueAfter = string.Empty;
    /// <summary>
    /// A member quest requests one item type with a count, and offers two reward ids.
    /// </summary>
    public ItemInfo requestItems = new ItemInfo();
    public int[] rewIDNum = new int[2];

    public SubQuestMemberInfo(string[] text): base(text)
    {
    }
}

public class SubQuestMemberTableLoader : TableLoader<SubQuestMemberTableLoader, SubQuestMemberInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadSubQuestMemberCSVTable ------------------------------");
        string path = "Script/tb_subquestmember";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            SubQuestMemberInfo newInfo = new SubQuestMemberInfo(values);
            dicInfo.Add(newInfo.IDNum, newInfo);
        }
    }
}
#endregion

#region SubQuestSlot

public class SubQuestSlotTableInfo : TableInfo
{
    public int slotNum;             // 슬롯 수
    public int stageNum;            // 여는 스테이지
    
    public SubQuestSlotTableInfo(string[] text)
        : base(text)
    {
    }
}

public class SubQuestSlotTableLoader : TableLoader<SubQuestSlotTableLoader, SubQuestSlotTableInfo>
{
    public override void LoadCSVTable()
    {
        string path = "Script/tb_subquestslot";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            SubQuestSlotTableInfo newInfo = new SubQuestSlotTableInfo(values);
            // Keyed by slotNum, so each row states the stage at which that slot count becomes
            // available.
            dicInfo.Add(newInfo.slotNum, newInfo);
        }
    }

    /// <summary>
    /// Walks the rows in dicInfo's iteration order and stops at the first row whose opening stage
    /// is above stageNum, returning that row's slotNum minus one. With rows (slot 1, stage 1),
    /// (slot 2, stage 5) and (slot 3, stage 10), stage 6 stops at slot 3 and returns 2. The result
    /// is only right if rows iterate in ascending stage order.
    /// </summary>
    public int GetSlotNum(int stageNum)
    {
        foreach (KeyValuePair<int, SubQuestSlotTableInfo> pair in dicInfo)
        {
            if (stageNum < pair.Value.stageNum)
            {
                return pair.Value.slotNum - 1;
            }
        }
        // When stageNum has reached every row's opening stage, the slot count is 4.
        return 4;
    }
}

#endregion

#region RewardTable
public class RewardTableInfo : TableInfo
{
    public int ID;
    /// <summary>
    /// Five weighted reward candidates are allocated before the base constructor runs.
    /// </summary>
    public ItemPossInfo[] arrayItemInfo = new ItemPossInfo[]{new ItemPossInfo(), new ItemPossInfo(),new ItemPossInfo(),new ItemPossInfo(), new ItemPossInfo()};
    
    public RewardTableInfo(string[] text)
        : base(text)
    {
        
    }
}

public class ItemPossInfo : ItemInfo, IParsable
{
    public int poss;

    /// <summary>
    /// Reads id and count through the base Parse, then a weight from the third column, and returns
    /// 3. Because this class re-implements IParsable, calls through IParsable reach this method,
    /// while calls through an ItemInfo reference run the two-column base version.
    /// </summary>
    public new int Parse(string[] text)
    {
        base.Parse(text);
        poss = int.Parse(text[2]);
        return 3;
    }
}

public class RewardTableLoader : TableLoader<RewardTableLoader, RewardTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadRewardTradeCSVTable ------------------------------");
        string path = "Script/tb_rewardtable";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            RewardTableInfo newInfo = new RewardTableInfo(values);
            dicInfo.Add(newInfo.ID, newInfo);
        }
    }

    /// <summary>
    /// Picks one reward candidate from the row with id idNum and returns null when GetInfo finds no
    /// row.
    /// </summary>
    public ItemInfo FindRewardTable(int idNum)
    {
        RewardTableInfo info = GetInfo(idNum);
        if (info == null)
        {
            return null;
        }

        // One weight is taken per candidate slot, so the weights line up by position with
        // arrayItemInfo.
        var possNums = info.arrayItemInfo.Select(obj => obj.poss);
        if (possNums.Count() == 0)
        {
            return null;
        }
        // The position chosen from the weights indexes straight back into the same five-slot
        // array.
        int index = ChanceValue.Value(possNums.ToArray());

        return info.arrayItemInfo[index];
    }

   
}
#endregion

#region ShopGambleInfoTable
public class ShopGambleTableInfo : TableInfo
{
    public int iDnum;
    public int productID;
    public int itemIDNum;
    public int itemCount;
    public int possibility;

    public ShopGambleTableInfo(string[] text) : base(text)
    {
        
    }
}

public class ShopGambleTableLoader : TableLoader<ShopGambleTableLoader, ShopGambleTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadShopGambleCSVTable ------------------------------");
        string path = "Script/tb_shopgamble";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            ShopGambleTableInfo newInfo = new ShopGambleTableInfo(values);
            dicInfo.Add(newInfo.iDnum, newInfo);
        }
    }
    public List<ShopGambleTableInfo> Select(int productID)
    {
        // Unlike the other Select helpers, this returns an empty list, not null, when productID
        // has no entries.
        var list = dicInfo.Values.Where(info => info.productID == productID);
        
        return list.ToList();
    }
}
#endregion

#region ShopPricePolicyTable

public class ShopPricePolicyTableInfo: TableInfo
{
    public int hCProductID;
    public int category;
    public string productNameTextID = string.Empty;
    public int itemIDNum;
    public int itemCount;
    public int currencyType;
    public int currencyCount;
    public string resName = string.Empty;
    
    public ShopPricePolicyTableInfo(string[] text) : base(text)
    {

    }
}

public class ShopPricePolicyTableLoader : TableLoader<ShopPricePolicyTableLoader, ShopPricePolicyTableInfo>
{
    public override void LoadCSVTable()
    {
        DDDebug.Log("LoadShopPricePolicyCSVTable ------------------------------");
        string path = "Script/tb_shoppricepolicy";
        string[] allText = DDResource.LoadTable(path).Split('\n');
        foreach (string text in allText)
        {
            string[] values = text.Split(',');
            ShopPricePolicyTableInfo newInfo = new ShopPricePolicyTableInfo(values);
            // Rows are keyed by hCProductID.
            dicInfo.Add(newInfo.hCProductID, newInfo);
        }
    }
}
#endregion

#region StageInfoTable
public class StageInfoTableInfo: TableInfo
{  
   public int idNum;
   public string sceneName = string.Empty;
   public int dungeonNum;
    public int floorNum;
    public string dungeonName = string.Empty;
   public int clearRewardGold;
	public int iEnergy;
	public string strEntImgName = string.Empty;
	public string strLobbyPrefab = string.Empty;
	public int iHeroNum;
	/// <summary>
	/// Level-up requirements come in three numbered groups, each holding a point value, an item and
	/// a reward type.
	/// </summary>
	public int iToLvUpPoint1;
	public int iToLvUpItem1;
	public int iRewItemType1;
	public int iToLvUpPoint2;
	public int iToLvUpItem2;
	public int iRewItemType2;
	public int iToLvUpPoint3;
	public int iToLvUpItem3;
	public int iRewItemType3;
	public bool isLock;
	public int iFirstArtifactSlotOn;
	public int iGiftBoxOn;
    public int iTombModeOn;
	public int iSubQuestSlotCount;

    public StageInfoTableInfo(string[] text): base(text)
    {
      
    }
}
#endregion

}
