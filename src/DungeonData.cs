/*
 * Tracks one dungeon's clear, open and lock flags and its level. The constructor takes the lock
 * flag from the table and starts closed and uncleared at level 1. One SetData overload applies
 * server open state, lock and level, and the other applies the clear count. The remaining methods
 * each change a single value.
 */
using System;
using RENLAVO.Table;

[Serializable]
public class DungeonData : ToStringBase
{
    private int idNum;
    private bool isClear;
    private bool isOpen;
    private bool isLock;
    private int dungeonLevel;
    

    /// <summary>
    /// 던젼 정보
    /// </summary>
    public DungeonData(StageInfoTableInfo info)
    {
        idNum = info.idNum;
        isClear = false;
        isOpen = false;
        // Only the lock flag comes from the table; the server overload below can later replace it.
        isLock = info.isLock;
        dungeonLevel = 1;
    }

    /// <summary>
    /// 던젼 정보
    /// </summary>
    public void SetData(StageNetData data)
    {
        isOpen = true;
        // Any nonzero locked value counts as locked.
        isLock = data.locked == 0 ? false : true;
        dungeonLevel = data.level;
    }

    public void SetData(stageCountNetData data)
    {
        // Only zero versus nonzero matters, so clear counts of 1 and 3 both mark the dungeon
        // cleared.
        isClear = data.stage_clear_count == 0 ? false : true;
    }

    /// <summary>
    /// 던젼 ID
    /// </summary>
    public int IdNum
    {
        get
        {
            return idNum;
        }
    }

    /// <summary>
    /// 클리어 여부
    /// </summary>
    public bool IsClear
    {
        get { return isClear; }
    }


    /// <summary>
    /// 스테이지 개방 여부
    /// </summary>
    public bool IsOpen
    {
        get { return isOpen; }
    }

    /// <summary>
    /// 스테이지 잠금
    /// </summary>
    public bool IsLock
    {
        get { return isLock; }
    }

    public int DungeonLevel
    {
        get { return dungeonLevel; }
    }

    public void ClearStage()
    {
        isClear = true;
    }

    public void OpenStage()
    {
        isOpen = true;
    }

    public void OpenLock()
    {
        isLock = false;
    }

    public void DungeonLevelUp()
    {
        dungeonLevel++;
    }
}
