/*
 * Builds sub quest view data in two layers: SubQuestUIData takes group fields from the sub quest
 * group table, and SubQuestMemberUIData takes the current member's dialogue from the member table
 * plus its request and rewards from player data. Empty entries are filtered out of both arrays.
 */
using System.Collections.Generic;
using RENLAVO.Language;
using RENLAVO.Table;

public class SubQuestUIData
{
	public int IdNum { get; private set; }
	public int HeroNum { get; private set; }
	public int SuccessPoint { get; private set; }
	public string DialogueComplete { get; private set; }

	public SubQuestMemberUIData QuestMember { get; private set; }

	/// <summary>
	/// Private, so callers go through the SubQuestData constructor; a null row leaves the group
	/// fields at their defaults.
	/// </summary>
	private SubQuestUIData(SubQuestGroupInfo info)
	{
		if (info != null)
		{
			this.IdNum = info.IDNum;
			this.HeroNum = info.iHeroNum;
			this.SuccessPoint = info.iSuccessPoint;
			this.DialogueComplete = info.iDialogueComplete;
		}
	}

	public SubQuestUIData( SubQuestData data )
		: this( TableLoader<SubQuestGroupTableLoader, SubQuestGroupInfo>.Instance.GetInfo( data.IdNum ) )
	{
		// A missing member still produces a QuestMember, but from the empty constructor, so its
		// arrays stay null.
		if (data.SubQuestMember == null)
		{
			this.QuestMember = new SubQuestMemberUIData();
		}
		else
		{
			this.QuestMember = new SubQuestMemberUIData(data.SubQuestMember);
		}
	}
}

public class SubQuestMemberUIData
{
	public long IdNum { get; private set; }
	public string DialogueSuggest { get; protected set; }
	public string DialogueComplete { get; protected set; }

	public QuestUIData[] RequestItems { get; protected set; }
	public RewardData[] RewardItems { get; protected set; }
	
	public SubQuestMemberUIData() { }
	public SubQuestMemberUIData(SubQuestMemberInfo info)
	{
		if (info != null)
		{
			this.IdNum = info.IDNum;
			this.DialogueSuggest = info.iDialogueBefore;
			this.DialogueComplete = info.iDialogueAfter;
		}
	}

	public SubQuestMemberUIData( SubQuestMemberData data )
		: this( TableLoader<SubQuestMemberTableLoader, SubQuestMemberInfo>.Instance.GetInfo( data.IdNum ) )
	{
		List<QuestUIData> Requlist = new List<QuestUIData>();
		// A request ID of 0 means no request, which leaves RequestItems empty but not null.
		if (data.RequestData.RequestID != 0)
			Requlist.Add(new QuestUIData(data.RequestData));

		this.RequestItems = Requlist.ToArray();

		List<RewardData> list = new List<RewardData>();
		foreach (RewardData rewarddata in data.RewardDataList)
		{
			// Rewards with ID 0 are skipped, e.g. IDs 5, 0, 9 keep two entries.
			if( rewarddata.IDNum != 0 )
				list.Add(rewarddata);
		}
		this.RewardItems = list.ToArray();
	}
}
