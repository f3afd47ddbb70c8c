/*
 * Main quest view data: dialogue, hero and order come from the quest table row, while the request
 * list and rewards come from the player's quest data.
 */
using System.Collections.Generic;
using RENLAVO.Language;
using RENLAVO.Table;

public class MainQuestUIData
{
    public long IdNum { get; private set; }
	public int Order { get; private set; }
    public int HeroNum { get; private set; }
    public string DialogueSuggest { get; protected set; }
    public string DialogueComplete { get; protected set; }

    public QuestUIData[] RequestList { get; private set; }
    public RewardData[] RewardList { get; private set; }

    public MainQuestUIData(MainQuestTableInfo info)
    {
        // With a null row nothing is set here; the table-row constructor used alone also leaves
        // RequestList and RewardList null.
        if (info != null)
        {
			this.IdNum = info.IDNum;
			this.HeroNum = info.iHeroNum;
			this.DialogueSuggest = info.iDialogueSuggest;
			this.DialogueComplete = info.iDialogueComplete;
			this.Order = info.iOrder;
		}
	}

	public MainQuestUIData(MainQuestData data)
		: this( TableLoader<MainQuestTableLoader, MainQuestTableInfo>.Instance.GetInfo( data.QuestID ) )
	{
		// Setting IdNum from the quest data keeps it filled even when the table lookup returns
		// null.
		this.IdNum = data.QuestID;

		List<QuestUIData> list = new List<QuestUIData>();
		// Each request becomes a QuestUIData, in the order the quest data lists them.
		foreach (QuestData requestData in data.RequestDataList)
		{
			list.Add(new QuestUIData(requestData));
		}

		this.RequestList = list.ToArray();
		this.RewardList = data.RewardDataList;
	}
}
