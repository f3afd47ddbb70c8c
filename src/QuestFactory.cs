/*
 * Maps a main quest row to the QuestData subclass for its quest type, and wraps an item
 * requirement as RequestItemData. Four of the subclasses register QuestManager clone pairs in
 * their constructors, so creating one here has that side effect.
 */
using RENLAVO.Table;

public class QuestFactory
{
    public static QuestData Create(MainQuestInfo info)
    {
        switch ( info.questType )
        {
            case QuestType.None:
                // None yields an object that never clears rather than null.
                return new EmptyQuestData();
            case QuestType.StageClear:
                return new StageClearData(info);
            case QuestType.StageClearedFirst:
                return new StageClearFirstData(info);
            case QuestType.RequestItem:
                return new RequestItemData(info);
            case QuestType.LevelUpWorker:
                return new LevelUpWorkerData(info);
            case QuestType.UpPlayerHPLv:
                return new UpPlayerHPLvData(info);
            case QuestType.UpPlayerSPDLv:
                return new UpPlayerSPDLvData(info);
            case QuestType.AnyStageClear:
                return new AnyStageClearData(info);
            case QuestType.LevelUpAnyWorker:
                return new LevelUpAnyWorkerData(info);
            case QuestType.PlayerHPLv:
                return new PlayerHPLvData(info);
            case QuestType.PlayerSPDLv:
                return new PlayerSPDLvData(info);
            case QuestType.ItemIsInInvenCheck:
                return new ItemIsInInvenCheckData(info);
            case QuestType.ArtifactEquipCheck:
                // The artifact equip check uses ArtifactSlot, which tests slot 0.
                return new ArtifactSlot(info);
            case QuestType.TombStageClearedFirst:
                return new TombStageClear(info);
            default:
                // Unmapped types log a warning and return null, and MainQuestData adds that null
                // to its request list.
                DDDebug.LogWarning("quest type is not exist");
                break;
        }
        return null;
    }

    public static QuestData Create(ItemInfo info)
    {
        return new RequestItemData(info);
    }
}
