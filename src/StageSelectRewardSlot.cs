/*
 * Shows one stage reward either as locked, with the level that opens it, or as unlocked, with its
 * count.
 */
using UnityEngine;

public class StageSelectRewardSlot : MonoBehaviour {
	public GameObject lockObject;
	public UILabel lockLevel;
	public UISprite rewardItemSprite;
	public UILabel rewardItemCount;

	public void SetInfo(StageRewardUIData data) {
		lockObject.SetActive (data.IsLock);
		rewardItemCount.gameObject.SetActive (!data.IsLock);
		if (data.IsLock == false) {
			rewardItemCount.text = data.ItemCount.ToString ();
		} else {
			lockLevel.text = "Lv." + data.OpenLevel.ToString ();
		}
		// The icon and tooltip are set in both states.
		rewardItemSprite.spriteName = data.ItemSpriteName;

        gameObject.GetComponent<ItemToolTip>().SetInfo(new ItemBaseUIData(data.ItemId, data.ItemCount));
    }
}
