/*
 * Persistent singleton for raid and dungeon progress. Instance finds an existing component or
 * creates a host GameObject for one. Awake keeps the first instance, destroys the objects of
 * duplicates, marks itself DontDestroyOnLoad and calls Init. Init resets the raid numbers to 1,
 * clears the cached stage lists and reads the skill-direction preference. ResetData and
 * SaveRaidStageInfo write JSON files through UtilManager, and GetStageInfo searches the cached
 * lists.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RENLAVO.Table;

public class GameInfoManager : MonoBehaviour
{
	public int m_CurRaidNum { get; set; }
	public int m_CurRaidStageNum { get; set; }
	public int m_OpenDungeonNumber { get; set; }

	[SerializeField]
	private int m_LastStageNumber;
	[HideInInspector]
    public string m_CurrentStageData;
	[HideInInspector]
	public int m_CreatedID;
	public bool m_IsRaidSkillDirectionLeft;
	[HideInInspector]
	public int m_CurrentDungeonNum = 1;
	public List<HeroInfo> m_RaidPartyHeroList = new List<HeroInfo>();
	private Dictionary<int, List<StageInfo>> m_DicStageInfo = new Dictionary<int, List<StageInfo>>();


	private const string STAGE_INFO = "STAGE_INFO";
	private const string RAID_WORLD_INFO = "RAID_WORLD_MAP";

	private static GameInfoManager m_Instance = null;
	public static GameInfoManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = FindObjectOfType(typeof(GameInfoManager)) as GameInfoManager;

				if (m_Instance == null)
				{
                    GameObject singleton = new GameObject("GameInfoManager");
					m_Instance = singleton.AddComponent(typeof(GameInfoManager)) as GameInfoManager;
					DDDebug.Log("Fail to get GameInfoManager Instance");
				}
			}
			return m_Instance;
		}
	}
	void Awake()
	{
		if (m_Instance == null)
		{
			m_Instance = this;
		}
		else if( m_Instance != this )
		{
			Destroy(gameObject);
		}

		DontDestroyOnLoad(this);

		Init();
	}

	void OnApplicationQuit()
	{
		m_Instance = null;
	}

	public void Init()
	{
		this.m_CurRaidNum = 1;
		this.m_CurRaidStageNum = 1;

		this.m_DicStageInfo.Clear();

		// The stored value is inverted: 0 or a missing key makes direction-left true, and any
		// nonzero value makes it false.
		this.m_IsRaidSkillDirectionLeft 
			= (PlayerPrefs.GetInt("IsRaidSkillDirectionLeft", 0) != 0) ? false : true;
	}
	public void ResetData()
	{
		m_OpenDungeonNumber = 0;

		Dictionary<string, object> dicValue = new Dictionary<string, object>();
		// Both files are written from the same empty dictionary.
		UtilManager.Instance.CreateJsonFile(STAGE_INFO, dicValue);
		UtilManager.Instance.CreateJsonFile(RAID_WORLD_INFO, dicValue);
	}
	
	public void SaveRaidStageInfo() 
	{
		Dictionary<string, object> dicValue = new Dictionary<string, object>();
		ArrayList arrStage = new ArrayList();

		// The saved file always holds a "Stages" key with an empty array.
		dicValue.Add("Stages",arrStage);

		UtilManager.Instance.CreateJsonFile (RAID_WORLD_INFO, dicValue);
		
	}
	

	/// <summary>
	/// Returns null when the dungeon has no cached list or no entry whose StageNumber equals floor;
	/// with duplicates, the first match wins.
	/// </summary>
	public StageInfo GetStageInfo(int dungeon, int floor)
	{
		if (!m_DicStageInfo.ContainsKey(dungeon)) {
			return null;
		}

		List<StageInfo> listStage = m_DicStageInfo[dungeon];
		for (int i = 0; i < listStage.Count; ++i)
		{
			if (listStage[i].StageNumber == floor)
			{
				return listStage[i];
			}
		}
		return null;
	}
}
