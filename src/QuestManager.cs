/*
 * Holds the player's quest progress: the current main quest and its rewards, the active sub
 * quests, and a table of achievement counters keyed by quest type plus an optional value. Server
 * responses load it through SetMainQuestData, SetSubQuestData and SetAchievementData, and gameplay
 * events go through Notify, which raises counters. Most mutating methods call Serialize to persist
 * the state and invoke onChange so listeners can refresh. Next to each counter the table can hold
 * a clone entry, whose key ends in C, which ClonePair sets from the counter's value at that
 * moment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

[Serializable]
public class QuestManager : DataManager<QuestManager>
{
	public delegate void QuestDelegate();

	private int mainQuestID;
	/// <summary>
	/// Set the first time IsFirstMainQuest returns true, so that property reports the first quest
	/// only once; Initialize clears it.
	/// </summary>
	private bool isFirstDialogue;

	/// <summary>
	/// Marked NonSerialized, so it is not saved with the rest of the state; every call site checks
	/// it for null before invoking it.
	/// </summary>
	[NonSerialized]
	private QuestDelegate onChange = delegate { };
	/// <summary>
	/// Counter table: MakeKey builds each key from the type name plus a value, and clone keys add a
	/// trailing C.
	/// </summary>
	private Dictionary<string, int> achievementTable = new Dictionary<string, int>();
	private List<SubQuestData> subQuestList = new List<SubQuestData>();
	private List<RewardData> mainQuestRewards = new List<RewardData>();

	public QuestManager()
	{
	}

	public int MainQuestID
	{
		get { return mainQuestID; }
		private set
		{ 
			mainQuestID = value;
			// Setting the ID persists immediately.
			Serialize();
		}
	}

	public List<RewardData> MainQuestRewards
	{
		get { return mainQuestRewards; }
	}

	public bool IsFirstMainQuest
	{
		get
		{
			MainQuestTableInfo info = MainQuestTableLoader.Instance.GetInfo(mainQuestID);

			if (info == null) 
				return false;

			// Reading this property has a side effect: for a quest with iOrder 1 it returns true
			// on the first read and false afterwards, until Initialize resets the flag. The flag
			// change is not serialized here.
			if (info.iOrder == 1 && !isFirstDialogue) {
				isFirstDialogue = true;
				return true;
			}

			return false;
		}
	}

	public SubQuestData[] SubQuestList
	{
		get
		{
			// Returns a copy, so callers cannot add entries to or remove entries from the
			// manager's list through it.
			return subQuestList.ToArray();
		}
	}

	public QuestDelegate OnChange
	{
		get { return onChange; }
		set { onChange = value; }
	}

	//===================================================================================
	// Initialize
	//===================================================================================
	public override void Initialize()
	{
		achievementTable.Clear();
		mainQuestID = 0;
		isFirstDialogue = false;
		subQuestList.Clear();	

		if (onChange != null)
		{ 
			onChange();
		}

		Serialize();
	}

	private int GetStageNum()
	{
		return DungeonManager.Instance.GetLastClearDungeonID();
	}


	/// <summary>	UID값을 사용하여 돌파 퀘스트의 정보를 가져옵니다.	 </summary>
	/// <param name="uid">     	UID. </param>
	/// <returns>	The subquest. </returns>
	public SubQuestData GetSubQuest(int uid)
	{
		// Find returns null when no sub quest has this UID. SetSubQuestClear, CancelSubQuest and
		// CompleteSubQuest call straight into the result, so the UID must be present.
		return subQuestList.Find(t => t.UID == uid);
	}


	/// <summary>	돌파 퀘스트를 클리어로 변경합니다. </summary>
	/// <param name="uid">	UID. </param>
	public void SetSubQuestClear(int uid)
	{
		SubQuestData subQuestData = GetSubQuest(uid);

		subQuestData.SetSubQuestClear();

		// send change event
		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}

	public void SubQuestRemove(int uid)
	{
		SubQuestData subquest = GetSubQuest(uid);
		// For an unknown UID, Find returns null and Remove(null) changes nothing. This method does
		// not fire onChange.
		subQuestList.Remove(subquest);

		Serialize();
	}

	public void AddNewSubQuest()
	{
		// When PickSubQuest returns null, nothing is added, notified or saved.
		SubQuestData subQuestData = PickSubQuest();

		if (subQuestData == null)
		{
			return;				
		}

		subQuestData.LastRenewSeconds = UtilManager.GetCurrentTime();

		subQuestList.Add(subQuestData);

		// send change event
		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}


	/// <summary>	맵의 스테이지에 해당하는 돌파 퀘스트를 구합니다.	 </summary>
	/// <remarks>	이미 들어있지 않은 퀘스트를 선정합니다. </remarks>
	/// <returns>	The new sub quest. </returns>
	private SubQuestData PickSubQuest()
	{
		// Quest list 
		var questList = SubQuestGroupTableLoader.Instance.SelectList(GetStageNum());

		if (questList == null)
			return null;

		// 이미 들어있지 않은 퀘스트만 선정
		foreach (SubQuestData quest in subQuestList)
		{
			// Each pass drops the groups whose IDNum matches one held sub quest; for example, 5
			// groups with 2 already held leave 3 candidates.
			var alreadyList = questList.Where(quest_ => quest_.IDNum != quest.IdNum);
			questList = alreadyList.ToList();
		}

		// When every group is already held, the stage's single Select entry is used instead, and
		// it can repeat a quest already in the list.
		if (questList.Count <= 0)
		{
			SubQuestGroupInfo questInfo = SubQuestGroupTableLoader.Instance.Select(GetStageNum());

			if (questInfo == null)
				return null;

			return new SubQuestData(questInfo);
		}

		// Every group left has the same chance of being picked; the value is an index into
		// questList, in 0..Count-1.
		int rnd = UnityEngine.Random.Range(0, questList.Count);
		return (new SubQuestData(questList[rnd]));
	}


	/// <summary>	Sets the main questID. </summary>
	/// <param name="idNum">	idnum. </param>
	public void SetMainQuest(int idNum)
	{
		// The setter has already serialized; onChange runs next and the state is saved again.
		MainQuestID = idNum;

		// send change event
		if (onChange != null)
		{	
			onChange();
		}

		Serialize();
	}


	public void SetMainQuestData(MainQuestNetData data, MainQuestRewardNetData[] rewards)
	{
		// A cleared quest is ignored entirely, so neither the ID nor the rewards change.
		if (data.cleared == 1) return;
		SetMainQuest(data.quest_id);

		// Rewards are replaced, not merged; a null rewards array would throw in the loop below.
		mainQuestRewards.Clear();

		foreach (var reward in rewards)
		{
			mainQuestRewards.Add(new RewardData(reward));
		}

		Serialize();
	}

	public void SubQuestClear()
	{
		// Empties the list without saving or firing onChange. The array overload of
		// SetSubQuestData appends, so earlier entries stay unless this runs first.
		subQuestList.Clear();
	}

	public void SetSubQuestData(SubQuestNetData[] datas, SubQuestMemberNetData[] members, SubQuestRewardNetData[] rewards, int serverTime)
	{
		//rewards로 부터 member, quest 를 정리해줌
		for (int i = 0; i < datas.Length; i++)
		{
			// Unlike the single overload, entries added here do not get LastRenewSeconds stamped.
			subQuestList.Add(new SubQuestData(datas[i], members, rewards, serverTime));
		}

		// send change event
		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}

	public void SetSubQuestData(SubQuestNetData data, SubQuestMemberNetData[] members, SubQuestRewardNetData[] rewards, int serverTime)
	{
		SubQuestData subQuestData = new SubQuestData(data, members, rewards, serverTime);
		subQuestList.Add(subQuestData);

		subQuestData.LastRenewSeconds = UtilManager.GetCurrentTime();

		// send change event
		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}

	public void SetAchievementData(stageCountNetData[] datas)
	{
		achievementTable.Clear();

		int totalCloneCount = 0;

		for (int i = 0; i < datas.Length; i++)
		{
			// Both per-stage counters are overwritten with the server count, while AnyStageClear
			// accumulates across stages; the table was cleared just above, so totals start from
			// zero.
			SetValue(QuestType.StageClear, datas[i].stage_id, datas[i].stage_clear_count);
			SetValue(QuestType.StageClearedFirst, datas[i].stage_id, datas[i].stage_clear_count);
			IncreaseValue(QuestType.AnyStageClear, null, datas[i].stage_clear_count);

			// Worked case: stage 3 with 10 clears and quest_stage_clear_count 4 gives StageClear3
			// = 10 and the clone StageClear3C = 6.
			if (datas[i].quest_stage_clear_count > 0)
			{
				totalCloneCount += datas[i].quest_stage_clear_count;
				SetClonePair(QuestType.StageClear, datas[i].stage_id, datas[i].quest_stage_clear_count);
			}
		}

		// If a second stage has 2 clears and 0 quest clears, AnyStageClear is 12 and
		// AnyStageClearC becomes 12 - 4 = 8. This method fires no onChange.
		if (totalCloneCount > 0)
			SetClonePair(QuestType.AnyStageClear, null, totalCloneCount);
	}

	private void SetClonePair(QuestType type, object keyValue, int dataValue)
	{
		ClonePair(type, keyValue, dataValue);
	}


	//===================================================================================
	// Notify
	//===================================================================================
	public void Notify(AchievementType acType, object value = null)
	{
		// A non-null value must be a boxed int, because it is unboxed here. A value of 0 counts as
		// no value, so the unkeyed counter is raised instead.
		if (value != null && ((int)value == 0))
			value = null;

		switch (acType)
		{
			case AchievementType.None:
				break;
			case AchievementType.StageClear:
				// A stage clear raises the keyed StageClear and StageClearedFirst counters and the
				// unkeyed AnyStageClear counter.
				IncreaseValue(QuestType.StageClear, value);	IncreaseValue(QuestType.StageClearedFirst, value);
				IncreaseValue(QuestType.AnyStageClear);
				break;
			case AchievementType.GetItem:
				IncreaseValue(QuestType.RequestItem, value);
				break;
			case AchievementType.LevelUpWorker:
				IncreaseValue(QuestType.LevelUpWorker, value);
				IncreaseValue(QuestType.LevelUpAnyWorker);
				break;
			case AchievementType.LevelUpHP:
				IncreaseValue(QuestType.PlayerHPLv);
				IncreaseValue(QuestType.UpPlayerHPLv);
				break;
			case AchievementType.LevelUpSpeed:
				IncreaseValue(QuestType.PlayerSPDLv);
				IncreaseValue(QuestType.UpPlayerSPDLv);
				break;
			case AchievementType.TombStageClear:
				IncreaseValue(QuestType.TombStageClearedFirst, value);
				break;
		}

		// send change event
		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}

	/// <summary>
	/// Uses the enum's name; for example, StageClear with 5 gives "StageClear5", and with null just
	/// "StageClear".
	/// </summary>
	private string MakeKey(QuestType type, object value)
	{
		if (value == null)
			return String.Format("{0}", type);
		return String.Format("{0}{1}", type, value.ToString());
	}

	private string MakeCloneKey(string key)
	{
		// For example, "StageClear5" becomes "StageClear5C".
		return (key + "C");
	}

	private void IncreaseValue(QuestType type, object value = null, int dataValue = 1)
	{
		string key = MakeKey(type, value);

		// A missing key starts at dataValue, so the first increment of 1 stores 1.
		if (achievementTable.ContainsKey(key))
		{
			achievementTable[key] += dataValue;
		}
		else
		{
			achievementTable.Add(key, dataValue);
		}

		// Saves on every increment, so Notify and SetAchievementData persist several times per
		// call.
		Serialize();
	}

	public int GetValue(QuestType type, object value = null)
	{
		string key = MakeKey(type, value);

		return achievementTable.ContainsKey(key) ? achievementTable[key] : 0;
	}

	private void SetValue(QuestType type, object keyValue, int dataValue)
	{
		// Unlike IncreaseValue, this does not serialize.
		string key = MakeKey(type, keyValue);

		if (achievementTable.ContainsKey(key))
		{
			achievementTable[key] = dataValue;
		}
		else
		{
			achievementTable.Add(key, dataValue);
		}
	}

	public int GetCloneValue(QuestType type, object value = null)
	{
		string key = MakeKey(type, value);
		string keyC = MakeCloneKey(key);

		return achievementTable.ContainsKey(keyC) ? achievementTable[keyC] : 0;
	}

	//==================================================
	// 종목 별 서브 퀘스트 옵션변경
	//==================================================
	public void RemovePair(QuestType type, object value = null)
	{
		string key = MakeKey(type, value);

		achievementTable.Remove(key);

		Serialize();
	}

	public void ClonePair(QuestType type, object value = null, int dataValue = 0)
	{
		string key = MakeKey(type, value);
		string keyC = MakeCloneKey(key);
		// With an empty table no clone is created at all, even when dataValue is nonzero.
		if(achievementTable.Count == 0)
			return;
		int val = 0;
		if (achievementTable.ContainsKey(key))
		{
			val = achievementTable[key];				
		}	
		// An existing clone key is kept unchanged. A missing base counter counts as 0, so the
		// clone becomes -dataValue.
		if(!achievementTable.ContainsKey(keyC))
			achievementTable.Add(keyC, val - dataValue);

		Serialize();
	}

	public void RemoveClonePair(QuestType type, object value = null)
	{
		string key = MakeKey(type, value);
		string keyC = MakeCloneKey(key);

		achievementTable.Remove(keyC);

		Serialize();
	}

	public void CancelSubQuest(CanceledSubQuestNetData data, long serverTimestamp)
	{
		SubQuestData subQuestData = GetSubQuest(data.uid);
			
		// remainTime is server time minus the time the state changed, cast from long to int; for
		// example, 1000 - 940 passes 60 to GiveUp.
		int remainTime = (int)(serverTimestamp - data.state_timestamp);
		subQuestData.GiveUp(remainTime);

		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}

	public void CompleteSubQuest(ClearedSubQuestMemberNetData data, int uid)
	{
		SubQuestData sqd = GetSubQuest(uid);
		sqd.Complete();

		if (onChange != null)
		{
			onChange();
		}

		Serialize();
	}
}
