/*
 * Serializable hero records: LocalHeroData groups a counter with a hero list, and HeroInfo holds
 * one hero's stats, equipment and part-texture names. HeroInfo is filled from dungeon table data
 * or from a live Hero through UpdateInfo, and its part list can be parsed from a string or joined
 * into one. Equality and ordering compare uid only.
 */
using System;
using System.Collections.Generic;
using RENLAVO.Table;

[Serializable]
public class LocalHeroData
{
    public int CreatedID;
    public List<HeroInfo> Heroes = new List<HeroInfo>();
}

[Serializable]
public class HeroInfo : IEquatable<HeroInfo>, IComparable<HeroInfo>
{
    /// <summary>
    /// Index 0 is empty, so only indexes 1 to 5 yield a sprite name.
    /// </summary>
    public static readonly string[] gradeIconBoxName = new string[6] { string.Empty, "mpt_a1_d", "mpt_a2_c", "mpt_a3_b", "mpt_a4_a", "mpt_a5_s" };
    public static readonly string[] gradeTumbBoxName = new string[6] { string.Empty, "pub_slot_d", "pub_slot_c", "pub_slot_b", "pub_slot_a", "pub_slot_s" };

    [UnityEngine.HideInInspector]
    public long uid = -1;
    public int idNum;
    public int DungeonNum = 1;  // № - UI 출력용
    public int FloorNum;
    public int Level = 1;
    public int Exp;
    public HeroClassType ClassType;
    public int QuestId;
    public int RewStar;
    public int Strength;
    public HeroGender Gender;
    public int Hp;
    public int AttackPoint;
    public float AttackInterval;
    public string Name;
    public string Job;

    public int BaseHp;
    public int BaseSTR;

    public int WeaponId;
    public int ArmorId;
    public int AccId;

    public int MaxStamina;
    public int CurrStamina;

    public int MaxStrength;
    public int EquipStrength;

    public bool IsGraduated;

    public int m_SkinId;

    public String StrPartRes = string.Empty;
    public List<string> listPartRes = new List<string>();
    public int[] EquipIds = new int[3];			//순서는 무기 갑옷 악세.

    public List<string> finalListPartRes = new List<string>();

    public HeroInfo()
    {
    }
    /// <summary>
    /// Class and part list come from the icon table row for dungeonData.HeroID; all other fields
    /// keep their defaults.
    /// </summary>
    public HeroInfo(HeroInDungeonData dungeonData)
    {
        HeroIconTableInfo _hero = HeroIconTableLoader.Instance.GetInfo(dungeonData.HeroID);

        uid = dungeonData.HeroUID;
        idNum = dungeonData.HeroID;
        ClassType = _hero.heroClass;
        listPartRes = HeroIconTableLoader.Instance.GetInfo(dungeonData.HeroID).partRes;
    }

    public string GetFileName(bool isRefresh = false)
    {
        return idNum.ToString();
    }

    public List<string> GetResList()
    {
        // Graduated heroes use finalListPartRes in place of listPartRes.
        return (IsGraduated) ? finalListPartRes : listPartRes;
    }

    public void ParseStringParts()
    {
        // An empty string leaves the current list untouched.
        if (string.IsNullOrEmpty(StrPartRes))
        {
            return;
        }
        // "a|b" becomes ["a", "b"] and replaces the old contents.
        string[] str = StrPartRes.Split('|');
        listPartRes.Clear();
        for (int i = 0; i < str.Length; i++)
        {
            listPartRes.Add(str[i]);
        }
    }

    public bool Equals(HeroInfo other)
    {
        // Only uid counts, so two infos with the same uid are equal whatever their other fields
        // hold.
        return uid == other.uid;
    }

    public int CompareTo(HeroInfo other)
    {
        return uid.CompareTo(other.uid);
    }

    public void UpdateInfo(Hero hero)
    {
        uid = hero.m_HeroUid;
        idNum = hero.m_HeroId;
        Level = hero.m_CurrentLevel;
        Exp = hero.m_CurrentExp;
        FloorNum = hero.m_CurrentFloor;
        DungeonNum = hero.m_CurrentDungeon;
        ClassType = hero.m_Class;
        listPartRes = hero.resList;
        // A hero moving to another floor is recorded with zero strength and zero max strength.
        if (hero.m_MoveToFloor)
        {
            Strength = 0;
            MaxStrength = 0;
        }
        else
        {
            MaxStrength = hero.m_MaxStrength;
            Strength = hero.m_CurStrength;
        }
    }

    public int GetWeaponStrength()
    {
        return EquipStrength;
    }

    public string ToResString()
    {
        // Joins with '_', not the '|' that ParseStringParts splits on, so ["a", "b"] gives "a_b".
        System.Text.StringBuilder builder = new System.Text.StringBuilder();

        for (int i = 0; i < listPartRes.Count; i++)
        {
            builder.Append(listPartRes[i]);

            if(i < listPartRes.Count - 1)
            {
                builder.Append('_');
            }
        }
        return builder.ToString();
    }
}
