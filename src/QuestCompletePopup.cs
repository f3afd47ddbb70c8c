/*
 * Shows the result popup for a finished quest. Each SetInfo overload restarts the entry tweens,
 * fills in the hero picture, name and completion dialogue, then rebuilds the reward grid from
 * scratch. Main-quest data can carry item, stage-key and artifact rewards, each drawn with the
 * same inventory slot prefab at size 110; sub-quest rewards are all drawn as plain items. Hero
 * names come from the QuestController made in Awake, so SetInfo relies on Awake having run first.
 */
using UnityEngine;
using RENLAVO.Language;

public class QuestCompletePopup : MonoPopupBehaviour
{
    public UITexture textureQuest;
    public UILabel description;
    public UILabel heroNameLabel;
    public UIGrid rewardGrid;
    public GameObject animaion;

    private QuestController questController;

    protected override void Awake()
    {
        base.Awake();
        questController = new QuestController();
    }

    /// <summary>
    /// The result sound plays once when Unity starts the popup, not on each SetInfo call.
    /// </summary>
    public override void Start()
    {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Popup_Result");
    }

    public void SetInfo(MainQuestUIData data)
    {
        // Puts each present tween back at its start so the entry animation plays again for this
        // content.
        ResetAnimation();

        textureQuest.mainTexture = DDResource.LoadHeroTexture(data.HeroNum.ToString());
        heroNameLabel.text = questController.GetHeroName(data.HeroNum);
        description.text = TextLoader.GetText(data.DialogueComplete);

        // Old reward slots are cleared first so repeated calls do not stack rewards from an
        // earlier quest.
        DDResource.DestroyChildren(rewardGrid.transform);
        foreach (RewardData reward in data.RewardList)
        {
            InventoryController invenController = new InventoryController();
            if (reward.Type == RewardData.RewardType.Item)
            {
                ItemBaseUIData item = invenController.GetItemUIData(reward.IDNum, reward.Count);
                GameObject cloneObject = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
                cloneObject.GetComponent<InventoryItem>().SetItemSize(110);
                cloneObject.GetComponent<InventoryItem>().SetItem(item, InventoryItem.ItemType.reward);
            }
            else if (reward.Type == RewardData.RewardType.StageKey)
            {
                // Stage keys take their icon from a fixed item entry with the reward count; the
                // stage itself comes from reward.IDNum below.
                ItemBaseUIData item = invenController.GetItemUIData(104, reward.Count);

                GameObject cloneObject = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");

                DungeonController dungeonController = new DungeonController();
                DungeonUIData dungeonData = dungeonController.GetStageInfo(reward.IDNum);
                // A stage with DungeonNum 3 and FloorNum 7 gives the slot caption "3-7".
                string floorInfo = string.Format("{0}-{1}", dungeonData.DungeonNum, dungeonData.FloorNum);
                cloneObject.GetComponent<InventoryItem>().SetItemSize(110);
                cloneObject.GetComponent<InventoryItem>().SetItem(item, InventoryItem.ItemType.itemKey, floorInfo);
            }
            else if (reward.Type == RewardData.RewardType.Artifact)
            {
                ItemBaseUIData data_ = new ArtifactController().GetArtifactItemUI(reward.IDNum, reward.Count);
                GameObject cloneObject = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
                cloneObject.GetComponent<InventoryItem>().SetItemSize(110);
                cloneObject.GetComponent<InventoryItem>().SetItem(data_, InventoryItem.ItemType.reward);
                // Each artifact reward also calls ArtifactNewSprite(0) on the first TownMainView
                // found in the scene.
                Object.FindObjectOfType<TownMainView>().ArtifactNewSprite(0);
            }
        }
        // Reposition runs once after all slots exist, so the grid lays them out together.
        rewardGrid.Reposition();

    }

    public void SetInfo(SubQuestUIData data)
    {
        ResetAnimation();

        SubQuestMemberUIData memberdata = data.QuestMember;
        textureQuest.mainTexture = DDResource.LoadHeroTexture(data.HeroNum.ToString());
        heroNameLabel.text = questController.GetHeroName(data.HeroNum);
        description.text = TextLoader.GetText(memberdata.DialogueComplete);

        DDResource.DestroyChildren(rewardGrid.transform);
        // Sub-quest rewards skip the type check and all go through GetItemUIData, whatever their
        // RewardType.
        foreach (RewardData reward in memberdata.RewardItems)
        {
            GameObject cloneObject = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");

            InventoryController invenController = new InventoryController();
            ItemBaseUIData item = invenController.GetItemUIData(reward.IDNum, reward.Count);
            cloneObject.GetComponent<InventoryItem>().SetItemSize(110);
            cloneObject.GetComponent<InventoryItem>().SetItem(item, InventoryItem.ItemType.reward);
        }
        rewardGrid.Reposition();
    }

    /// <summary>
    /// Each of the three tween kinds on animaion is optional: any that are present are rewound and
    /// re-enabled so they play from the start, and missing ones are skipped.
    /// </summary>
    private void ResetAnimation()
    {
        if (animaion.GetComponent<TweenScale>() != null)
        {
            animaion.GetComponent<TweenScale>().ResetToBeginning();
            animaion.GetComponent<TweenScale>().enabled = true;
        }

        if (animaion.GetComponent<TweenRotation>() != null)
        {
            animaion.GetComponent<TweenRotation>().ResetToBeginning();
            animaion.GetComponent<TweenRotation>().enabled = true;
        }

        if (animaion.GetComponent<TweenAlpha>() != null)
        {
            animaion.GetComponent<TweenAlpha>().ResetToBeginning();
            animaion.GetComponent<TweenAlpha>().enabled = true;
        }
    }
}
