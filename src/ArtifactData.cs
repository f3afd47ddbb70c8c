/*
 * Holds one artifact's table fields plus its level, collected count, stat, acquired flag and
 * equipped flags. The constructor copies the table row and starts unacquired and unequipped in
 * both equip types. SetNetData later overwrites level and count from server data and derives the
 * acquired flag from them. The other setters each change one value independently, so LevelUp does
 * not reset the collected count.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using RENLAVO.Table;

[System.Serializable]
public class ArtifactData : ToStringBase
{
    #region Private Fields

    /// <summary>
    /// Starts at 1 and changes only through LevelUp or SetNetData.
    /// </summary>
    private int level = 1;

    private int idNum;
    private string name = string.Empty;
    private string resName = string.Empty;
    private string effect = string.Empty;
    private string effectScript = string.Empty;
    private int function;
    private int lvupCount;
    private float stat;
    private bool isAcquired;
    /// <summary>
    /// Only the NORMAL and TOMB keys are added, by the constructor and SetNetData, so IsEquip on
    /// any other key throws KeyNotFoundException.
    /// </summary>
    private Dictionary<ArtifactEquipType, bool> isEquip = new Dictionary<ArtifactEquipType, bool>();
    private int isAvailableTomb;

    #endregion

    #region Public Properties

    public int Level
    {
        get
        {
            return level;
        }
    }
    /// <summary>
    /// 보물 아이디넘
    /// </summary>
    public int IdNum
    {
        get
        {
            return idNum;
        }
    }

    /// <summary>
    /// 보물 기능
    /// </summary>
    public int Function
    {
        get
        {
            return function;
        }
    }

    /// <summary>
    /// 현재 레벨업까지 수집된 횟수 
    /// </summary>
    public int LvUpCount
    {
        get
        {
            return lvupCount;
        }
    }

    /// <summary>
    /// < 스킬 혹은 유틸리티 에 있어서 스탯 효과
    /// </summary>
    public float Stat
    {
        get
        {
            return stat;
        }
    }

    /// <summary>
    /// 보물의 이름
    /// </summary>
    public string Name
    {
        get
        {
            return name;
        }
    }

    /// <summary>
    /// 보물의 리소스 이름
    /// </summary>
    public string ResName
    {
        get
        {
            return resName;
        }
    }

    /// <summary>
    /// 보물의 작동 효과 이름
    /// </summary>
    public string Effect
    {
        get
        {
            return effect;
        }
    }

    public string EffectScript
    {
        get
        {
            return effectScript;
        }
    }

    public bool IsAcquired
    {
        get { return isAcquired; }
    }
    #endregion

    /// <summary>
    /// 보물 세팅
    /// </summary>
    /// <param name="info"></param>
    public ArtifactData(ArtifactTableInfo info)
    {
        idNum = info.IDNum;
        resName = info.strResName;
        name = info.strArtifactName;
        function = info.iFuction;
        effect = info.strArtifactEffect;
        effectScript = info.strArtifactDes;
        isAvailableTomb = info.isAvailableInTomb;
        // Both equip types are seeded here so IsEquip can read them before any SetEquip call.
        isEquip[ArtifactEquipType.NORMAL] = false;
        isEquip[ArtifactEquipType.TOMB] = false;
        isAcquired = false;

    }

    public void LevelUp()
    {
        level++;
    }

    public void SetStat(float stat)
    {
        this.stat = stat;
    }

    public void SetLvUpCount(int count)
    {
        lvupCount = count;
    }

    public void AddLvUpCount(int count)
    {
        lvupCount += count;
    }

    /// <summary>
    /// Unlike the overload that takes a count, this adds one instead of assigning.
    /// </summary>
    public void SetLvUpCount()
    {
        lvupCount++;
    }
    public bool IsEquip(ArtifactEquipType type)
    {
        return isEquip[type];
    }

    public void SetEquip(bool isEquip, ArtifactEquipType type)
    {
        // Assigning through the indexer also adds the key if that type was not seeded.
        this.isEquip[type] = isEquip;
    }

    public void AcquireArtifact()
    {
        isAcquired = true;
    }

    public int IsAvailableTomb
    {
        get { return isAvailableTomb; }
    }

    public void SetNetData(ArtifactNetData netData)
    {
        lvupCount = netData.count;
        level = netData.level;
        // Server data resets both equip flags to false, so equipping must be applied again
        // afterwards.
        isEquip[ArtifactEquipType.NORMAL] = false;
        isEquip[ArtifactEquipType.TOMB] = false;
        // Acquired means any collected count or a level above the starting 1. Count 0 at level 1
        // stays unacquired, while count 0 at level 2 is acquired.
        if (lvupCount > 0 || level > 1)
            isAcquired = true;
        else
            isAcquired = false;
    }
}
