/*
 * Builds the quest summary: the main quest's clear flag and texture when a main quest row is
 * given, and one summary entry per sub quest in input order.
 */
using System.Collections.Generic;

using RENLAVO.Language;
using RENLAVO.Table;

public class QuestSummaryUIData
{
    public bool MainQuestClear { get; private set; }
    public string MainQuestTextureName { get; private set; }

    public QuestSummarySubUIData[] SubQuestList { get; private set; }

	public QuestSummaryUIData(MainQuestTableInfo mainInfo, SubQuestData[] subInfo)
    {
        QuestController controller = new QuestController();
        
        // With a null main row, MainQuestClear stays false and MainQuestTextureName stays null.
        if (mainInfo != null)
        {
            MainQuestClear = controller.IsMainQuestAllClear();
            MainQuestTextureName = mainInfo.iHeroNum.ToString();
        }

        List<QuestSummarySubUIData> list = new List<QuestSummarySubUIData>();
        foreach (SubQuestData data in subInfo)
        {
            QuestSummarySubUIData uiData = new QuestSummarySubUIData(data);
            list.Add(uiData);
        }
        SubQuestList = list.ToArray();
    }
}
