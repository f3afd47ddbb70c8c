/*
 * Final reward popup for a finished sub-quest. It shows the hero's portrait, name and completion
 * line, spawns the reward item with SuccessPoint as its amount, and draws the step bar completely
 * filled.
 */
using UnityEngine;
using RENLAVO.Language;

public class SubQuestRewardFinalPopup : MonoPopupBehaviour {

	public UITexture textureQuest;
	public UILabel description;
	public UILabel heroNameLabel;

	public GameObject rewardItem;

	public UILabel pointLable;
	public UILabel stepCountLabel;
	public GameObject[] progressStep = new GameObject[5];

	public void SetInfo(SubQuestUIData data)
	{
		textureQuest.mainTexture = DDResource.LoadHeroTexture(data.HeroNum.ToString(), true);
		heroNameLabel.text = new QuestController().GetHeroName(data.HeroNum);
		description.text = TextLoader.GetText(data.DialogueComplete);

		DDResource.DestroyChildren(rewardItem.transform);
		GameObject questItem = DDResource.Instantiate(rewardItem.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
		InventoryController invenController = new InventoryController();
		// Item id 102 is built with data.SuccessPoint as its count; the point label below repeats
		// the same value.
		var questItemUIData = invenController.GetItemUIData(102, data.SuccessPoint);
		questItem.GetComponent<InventoryItem>().SetItem(questItemUIData, InventoryItem.ItemType.reward);

		QuestController questController = new QuestController();
		int max =questController.GetSubQuestStepMax(data.IdNum);
		// Shows max over max, because this popup is for a finished quest.
		stepCountLabel.text = string.Format("{0}/{1}", max, max);
		pointLable.text = data.SuccessPoint.ToString();
		for(int i = 0; i < max; i++)
		{
			progressStep[i].gameObject.SetActive(true);
			// Each step gets an equal share of the parent sprite's width and overlaps the previous
			// one by 8. For example, parent width 400 with 4 steps gives width 100 and an x gap of
			// 92 between steps.
			int width = progressStep[i].transform.parent.GetComponent<UISprite>().width / max;
			progressStep[i].GetComponent<UISprite>().width = width;
			if(i > 0)
				progressStep[i].transform.localPosition = new Vector3(progressStep[i-1].transform.localPosition.x + width - 8, 0, 0);
		}

	}
}
