/*
 * Lists the rewards for one hero level, or shows a max-level message when the level is past 3.
 */
using UnityEngine;

public class StageRewardList : MonoBehaviour {
	public UILabel labelLevel;
	public UIGridEx grid;
	public UILabel labelMaxLevel;

	public void SetInfo(RewardSlotUIData data) {
		// Old slots are removed first, so null leaves an empty grid with the max label hidden.
		grid.transform.DestroyChildren ();
		labelMaxLevel.gameObject.SetActive (false);
		if (data == null) {
			return;
		}

		// Levels up to 3 list their rewards; a next-level entry of 4 shows the max text instead.
		if (data.Level <= 3) {
			labelLevel.gameObject.SetActive (true);
			labelLevel.text = "Lv." + data.Level.ToString ();
			foreach (RewardUIData item in data.RewardList) {
                RewardSlot script = DDResource.Instantiate(grid.gameObject, "Prefab/ScenePrefab/WorldMap/UIStageRewardSlot", null, false).GetComponent<RewardSlot>();
                script.SetInfo(item);
            }
            grid.Reposition();
			labelMaxLevel.gameObject.SetActive (false);
		} else {
			labelLevel.gameObject.SetActive (false);
			labelMaxLevel.gameObject.SetActive (true);
			labelMaxLevel.text = RENLAVO.Language.TextLoader.GetText("HERO_POPUP_10006");
		}
    }
}
