/*
 * Lists one level's rewards in a grid and stretches the background sprite to fit them.
 */
using UnityEngine;

public class DungeonHeroRewardSlot : MonoBehaviour {
	public UILabel labelLevel;
	public UIGrid rewardGrid;

	public void InitSlot() {
		gameObject.transform.GetComponent<UISprite> ().height = 48;
		// Old reward slots are destroyed before new ones are made, so repeated calls don't pile up
		// entries.
		rewardGrid.transform.DestroyChildren ();

	}
	public void SetInfo(RewardSlotUIData data) {		
		InitSlot ();
		labelLevel.text = "Lv." + data.Level.ToString ();



		foreach (RewardUIData item in data.RewardList) {
			RewardSlot script = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/WorldMap/UIRewardSlot", null, false).transform.GetComponent<RewardSlot>();
			script.SetInfo (item);
		}
		// The height resets to 48 in InitSlot and grows by 40 for each reward after the first:
		// three rewards give 128.
		gameObject.transform.GetComponent<UISprite> ().height += 40 * (data.RewardList.Count - 1);
		rewardGrid.Reposition ();
	}
}
