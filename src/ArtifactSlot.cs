/*
 * Quest requirement that counts as cleared while ArtifactManager reports slot 0 equipped.
 */
using UnityEngine;

[System.Serializable]
public class ArtifactSlot : QuestData 
{

	public ArtifactSlot(RENLAVO.Table.MainQuestInfo info) : base(info)
    {
    }
	
    public override bool IsClear()
    {
        return DataManager<ArtifactManager>.Instance.IsSlotEquip(0);
    }
}
