using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Class: StageLocalData
/// 스테이지 로컬 데이터(열린 정보) 저장
/// </summary>
[Serializable]
public class StageLocalData 
{
	public int OpenDungeonNumber;	// 열린 스테이지 넘버
	public List<StageInfo> Stages = new List<StageInfo>();	// 스테이지별 열린 정보 및 영웅데이터
}
/// <summary>
/// Class: StageInfo
/// 스테이지 정보 (열린곳, 클리어시 등장 영웅) 저장
/// </summary>
[Serializable]
public class StageInfo 
{
    public int ID { get; set; }
    public int DungeonNumber { get; set; }
    public int StageNumber { get; set; }
    public string DungeonName { get; set; }
    public string SceneName { get; set; }
    [SerializeField]
    public bool FirstClear;	// 최초 클리어 여부
    
	[SerializeField]
    public List<long> Heroes = new List<long>();	// 스테이지별 등장 영웅들의 ID 리스트
    public bool IsCleared {get;set;} // 클리어됬는지
    public bool IsOpened {get;set;} // 열린곳인지

    /// <summary>
    /// This copies table fields and drops any listed heroes, but keeps FirstClear.
    /// </summary>
    public void SetInfo(RENLAVO.Table.StageInfoTableInfo info)
    {
        this.ID = info.idNum;
        this.DungeonNumber = info.dungeonNum;
        this.StageNumber = info.floorNum;
        this.DungeonName = info.dungeonName;
        this.SceneName = info.sceneName;
        this.Heroes.Clear();
    }

    /// <summary>
    /// 전투 시작전 영웅 데이터 초기화
    /// </summary>
    public void ClearHeroes()
    {
        this.Heroes.Clear();
    }

    /// <summary>
    /// 히어로 아이디 추가
    /// </summary>
    /// <param name="id"></param>
    public bool AddHero(long id)
    {
        this.Heroes.Add(id);
        return true;
    }

    /// <summary>
    /// 히어로 아이디 삭제
    /// </summary>
    /// <param name="id"></param>
    public bool RemoveHero(int id)
    {
        for (int i = 0; i < Heroes.Count; i++)
        {
            if (id == Heroes[i])
            {
                Heroes.RemoveAt(i);
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 스테이지에 등장한 영웅 개수 리턴
    /// </summary>
    public int GetHeroCount()
    {
        return Heroes.Count;
    }

    /// <summary>
    /// 스테이지가 열림 유무
    /// </summary>
    public bool GetIsOpend()
    {
        return GetHeroCount() > 0;
    }

    /// <summary>
    /// 스테이지 첫 클리어 보상 유무
    /// </summary>
    public bool GetIsFirstClear()
    {
        return FirstClear;
    }

	public void SetFirstClear(bool clear)
	{
		FirstClear = clear;
	}

    /// <summary>
    /// 스테이지의 번호 반환
    /// </summary>
    /// <returns></returns>
    public int GetStageNumber()
    {
        return StageNumber;
    }

    /// <summary>
    /// 등장하는 히어로들의 아이디를 리스트로 반환
    /// </summary>
    /// <returns></returns>
    public List<long> GetHeroes()
    {
        return Heroes;
    }
}
