/*
 * Keeps the player's progress in two ordered lists built from table loaders, one of stage entries
 * (DungeonData) and one of tomb entries (TombData), plus a few saved counters. Initialize rebuilds
 * both lists from their tables with only the first entry open and resets the counters. Server data
 * is then applied through SetDungeonData and the TombData setter. ClearDungeon and ClearTomb mark
 * an entry cleared and open the entry the table names as next. Most state changes end in
 * Serialize, so each counter is written as soon as it is assigned through its property.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

[System.Serializable]
public class DungeonManager : DataManager<DungeonManager>
{
    /// <summary>
    /// Filled in table order by InitializeDungeon, so index 0 is the first stage and FindLast in
    /// GetLastClearDungeonID follows that order.
    /// </summary>
    private List<DungeonData> dungeonDataList = new List<DungeonData>();
    private TombNetData tombData;
    private List<TombData> tombDataList = new List<TombData>();
    /// <summary>
    /// Starts at -1 and Initialize returns it there; the TombData setter loads it from final_level,
    /// and ClearTomb advances it when no next tomb exists.
    /// </summary>
    private int openedTombNum = -1;
    private int selectedTombNum = -1;

    private int lastDungeonNumber = 1;

    /// <summary>
    /// Each assignment saves at once, so Initialize, which sets all three counters through their
    /// properties, writes three times.
    /// </summary>
    public int LastDungeonNumber
    {
        get { return lastDungeonNumber; }
        set
        {
            lastDungeonNumber = value;
            Serialize();
        }
    }

    public int OpenedTombNum
    {
        get
        {
            return openedTombNum;
        }

        set
        {
            openedTombNum = value;
            Serialize();
        }
    }

    public int SelectedTombNum
    {
        get
        {
            return selectedTombNum;
        }

        set
        {
            selectedTombNum = value;
            Serialize();
        }
    }

    public TombNetData TombData
    {
        get
        {
            return tombData;
        }

        set
        {
            tombData = value;
            // Goes through the property so the selected level is saved, while the next line writes
            // the field directly and adds no save of its own.
            SelectedTombNum = value.current_level;
            openedTombNum = value.final_level;

            // Rebuilds the tomb list from the table and the server's tomb_id and cleared flag;
            // value must not be null, since its fields are read before this call.
            SetTombData(value);
        }
    }

    public void SetTombData(TombNetData datatombid)
    {
        // Clear is used rather than a new list, so a reference already handed out by
        // GetTombDataList sees the rebuilt entries.
        tombDataList.Clear();

        TombInfoTableLoader loder = RENLAVO.Table.TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance;

        int cnt = loder.Count;
        // Stays 0 unless the server's tomb is cleared, so for an uncleared tomb the open call
        // after the loop falls on the first entry, which is opened again.
        int nextTombNumIndex = 0;
        for(int i = 0; i < cnt; i++)
        {
            TombData data = new TombData(loder[i]);
            // Tombs with a lower id than the server's are marked both cleared and open; higher ids
            // stay as TombData built them. Example: table ids 3, 4, 5, 6 with tomb_id 5 and
            // cleared 1 mark 3, 4 and 5 cleared, set nextTombNumIndex to 3 and so open 6.
            if(data.IdNum < datatombid.tomb_id)
            {
                data.ClearStage();
                data.OpenStage();
            }
            else if(data.IdNum == datatombid.tomb_id)
            {
                if(datatombid.cleared == 0)
                {
                    data.OpenStage();
                }
                else if(datatombid.cleared == 1)
                {
                    data.ClearStage();
                    data.OpenStage();
                    nextTombNumIndex = i + 1;
                }
            }

            tombDataList.Add(data);
        }

        // When the cleared tomb is the last row, the index equals Count and only a log line is
        // written; an empty table also ends here.
        if(nextTombNumIndex < tombDataList.Count)
        {
            tombDataList[nextTombNumIndex].OpenStage();    
        }
        else
        {
            DDDebug.Log("last tomb");
        }
    }

    public override void Initialize()
    {
        InitializeDungeon();
        InitializeTomb();

        LastDungeonNumber = 1;
        OpenedTombNum = -1;
        SelectedTombNum = -1;
    }

    void InitializeDungeon()
    {
        // A fresh list replaces the old one, so lists returned earlier keep the old entries.
        dungeonDataList = new List<DungeonData>();

        StageInfoTableLoader loader = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance;

        int count = loader.Count;
        {
            for (int i = 0; i < count; i++)
            {
                DungeonData data = new DungeonData(loader[i]);

                dungeonDataList.Add(data);
            }
        }

        // Needs at least one stage row; the first stage is the only one opened here.
        dungeonDataList[0].OpenStage();
    }

    void InitializeTomb()
    {
        tombDataList = new List<TombData>();

        TombInfoTableLoader loader = TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance;

        int count = loader.Count;
        {
            for (int i = 0; i < count; i++)
            {
                TombData data = new TombData(loader[i]);
                tombDataList.Add(data);
            }
        }

        tombDataList[0].OpenStage();
    }

    public void SetDungeonData(StageNetData[] stageDatas, stageCountNetData[] countDatas)
    {
        // Progress held before is dropped and rebuilt from the table, then the two arrays layer
        // server state over it; both arrays must be non-null, and ids absent from the table are
        // ignored.
        InitializeDungeon();

            for (int i = 0; i < stageDatas.Length; i++)
            {
                DungeonData dungeonData = dungeonDataList.Find(d => d.IdNum == stageDatas[i].id);
                if (dungeonData != null)
                    dungeonData.SetData(stageDatas[i]);
            }

            for (int i = 0; i < countDatas.Length; i++)
            {
                DungeonData dungeonData = dungeonDataList.Find(d => d.IdNum == countDatas[i].stage_id);
                if (dungeonData != null)
                    dungeonData.SetData(countDatas[i]);
            }
    }

    public DungeonData GetDungeonData(int dungeonID)
    {
        return dungeonDataList.Find(t => t.IdNum == dungeonID);
    }

    public TombData GetTombData(int dungeonID)
    {
        return tombDataList.Find(t => t.IdNum == dungeonID);
    }

    public List<DungeonData> GetOpenDungeonDataList()
    {
        bool boolValue = true;
        // Returns a new list, unlike GetDungeonDataList, which hands out the stored list itself.
        return dungeonDataList.FindAll(t => t.IsOpen == boolValue);
    }

    public List<DungeonData> GetDungeonDataList()
    {
        return dungeonDataList;
    }

    public List<TombData> GetTombDataList()
    {
        return tombDataList;
    }

    public List<DungeonData> GetClearDungeonDataList()
    {
        bool boolValue = true;
        return dungeonDataList.FindAll(t => t.IsClear == boolValue);
    }

    public void ClearDungeon(int dungeonID)
    {
        DDDebug.Log("dungeonID : " + dungeonID);

        DungeonData data = dungeonDataList.Find(t => t.IdNum == dungeonID);

        if (data != null)
        {
            data.ClearStage();

            // The quest manager hears of the clear only when the id is found.
            DataManager<QuestManager>.Instance.Notify(AchievementType.StageClear, dungeonID);
        }

        StageInfoTableLoader loader = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance;
        // Unknown ids stop here, so data is set from this point on.
        if (data == null) return;
        // GetNextInfo decides which stage follows; its idNum is then looked up in the local list.
        StageInfoTableInfo nextStageInfo = loader.GetNextInfo(data.IdNum);

        if (nextStageInfo != null)
        {
            DungeonData nextStageData = dungeonDataList.Find(t => t.IdNum == nextStageInfo.idNum);
            nextStageData.OpenStage();
        }

        // Saving happens only on the found-id path, since unknown ids return above.
        Serialize();
    }

    public void ClearTomb(int dungeonID)
    {
        TombData data = tombDataList.Find(t => t.IdNum == dungeonID);

        if (data != null)
        {
            data.ClearStage();
        }

        TombInfoTableLoader loader = TableLoader<TombInfoTableLoader, TombInfoTableInfo>.Instance;
        // Unknown ids return before any save; known ones go on to open the next tomb.
        if (data == null) return;
        TombInfoTableInfo nextStageInfo = loader.GetNextInfo(data.IdNum);

        if (nextStageInfo != null)
        {
            TombData nextStageData = tombDataList.Find(t => t.IdNum == nextStageInfo.idNum);
            nextStageData.OpenStage();
        }
        else
        {
            // With no next tomb, the opened counter moves one past the selected one and saves; for
            // example SelectedTombNum 2 gives OpenedTombNum 3, and the Serialize below writes
            // again.
            OpenedTombNum = SelectedTombNum + 1;
        }

        Serialize();
    }

    public void ClearDungeon(int dungeonNum, int floorNum)
    {
        StageInfoTableLoader loader = TableLoader<StageInfoTableLoader, StageInfoTableInfo>.Instance;
        // Resolves a dungeon and floor pair to a stage id through the table, then clears that
        // stage as usual.
        StageInfoTableInfo info = loader.Select(dungeonNum, floorNum);

        ClearDungeon(info.idNum);
    }

    public void UnlockDungeon(int dungeonID)
    {
        DungeonData data = dungeonDataList.Find(t => t.IdNum == dungeonID);

        if (data != null)
        {
            data.OpenLock();
        }

        // Saves even when the id is not in the list.
        Serialize();
    }

    public void LevelUpDungeon(int dungeonID)
    {
        DungeonData data = dungeonDataList.Find(t => t.IdNum == dungeonID);

        if (data != null)
        {
            data.DungeonLevelUp();
        }

        Serialize();
    }

    public bool IsOpen(int dungeonID)
    {
        DungeonData data = dungeonDataList.Find(t => t.IdNum == dungeonID);

        if (data == null)
        {
            return false;
        }

        return data.IsOpen;
    }

    public int GetLastClearDungeonID()
    {
        bool boolValue = true;
        // FindLast uses list order, which is table order, so the result is the cleared stage
        // latest in the table, not the one cleared most recently.
        DungeonData data = dungeonDataList.FindLast(t => t.IsClear == boolValue);

        if (data == null)
        {
            // With nothing cleared, the first stage's id is returned; First throws on an empty
            // list.
            return dungeonDataList.First().IdNum;
        }

        return data.IdNum;
    }

    public int GetTotalClearDungeon()
    {
        var query = dungeonDataList.Where(obj => obj.IsClear);

        return query.Count();
    }
}
