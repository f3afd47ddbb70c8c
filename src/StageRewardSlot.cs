/*
 * Fills a reward strip with icons and widens its background to fit them.
 */
using UnityEngine;

public class StageRewardSlot : MonoBehaviour {

    public UIGrid rewardGird;
    private UISprite rewardBackground;

    private void Awake() {
        // SetInfo resizes this sprite, so it needs Awake to have run first.
        rewardBackground = gameObject.GetComponent<UISprite>();
    }

    private void InitSlot() {
        rewardGird.transform.DestroyChildren();
        rewardBackground.width = 72;


	}
	public void SetInfo(RewardSlotUIData rewarddata) {
		InitSlot ();
		foreach (RewardUIData item in rewarddata.RewardList) {
            RewardItemSlot script = DDResource.Instantiate(rewardGird.gameObject, "Prefab/ScenePrefab/WorldMap/UIRewardItemSlot", null, false).GetComponent<RewardItemSlot>();
            script.SetInfo(item);
        }
        // The width starts at 72 and grows by 50 for each reward after the first: two rewards give
        // 122.
        rewardBackground.width += 50 * (rewarddata.RewardList.Count - 1);
		rewardGird.Reposition ();
    }
}
