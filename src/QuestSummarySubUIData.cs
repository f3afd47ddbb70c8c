/*
 * Summarizes one sub quest for a list row: step counts, state, renew time and a clear flag for
 * every quest, plus the texture and requested item sprite only for quests in the New state.
 */
using RENLAVO.Language;
using RENLAVO.Table;


public class QuestSummarySubUIData
{
    public string TextureName { get; private set; }
    public bool IsClear { get; private set; }
    public int MaxStep { get; private set; }
    public int CurStep { get; private set; }
    public string RequestItemName { get; private set; }
	public int RenewTime { get; private set; }
	public int State { get; private set; }
	public int UID { get; private set; }

	public QuestSummarySubUIData(SubQuestData subInfo)
    {
        QuestController controller = new QuestController();
        InventoryController inventoryController = new InventoryController();

        // In any other state, TextureName and RequestItemName stay null.
        if ( subInfo.State == (byte)SubQuestState.New )
        {
            SubQuestGroupInfo info = TableLoader<SubQuestGroupTableLoader, SubQuestGroupInfo>.Instance.GetInfo(subInfo.IdNum);
            // The texture is the group's hero number as text, e.g. hero 7 gives "7".
            this.TextureName = info.iHeroNum.ToString();

			int RequestId = subInfo.SubQuestMember.RequestData.RequestID;
			// Only the resource name of the requested item is kept, so the count passed is 0.
			this.RequestItemName = inventoryController.GetItemUIData( RequestId, 0 ).ResName;
        }
        // The clear flag comes from QuestController checking a full SubQuestUIData built from the
        // same data.
        this.IsClear = controller.IsSubQuestAllClear(new SubQuestUIData(subInfo));
        this.MaxStep = subInfo.QuestMemberCount;
        this.CurStep = subInfo.QuestStep;
		this.State = subInfo.State;
		this.UID = subInfo.UID;
		this.RenewTime = subInfo.LastRenewSeconds;
	}
}
