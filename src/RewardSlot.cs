/*
 * Shows one reward's count and icon and attaches its item tooltip.
 */
using UnityEngine;

public class RewardSlot : MonoBehaviour {
	public UILabel labelReward;
	public UISprite spriteReward;

	public void SetInfo(RewardUIData data) {
		// Null clears the slot and returns before the tooltip step, so a caller can pass null for
		// no reward.
		if (data == null) {
			labelReward.text = string.Empty;
			spriteReward.spriteName = string.Empty;
			return;
		}
		labelReward.text = data.Count.ToString ();
		spriteReward.spriteName = data.SpriteName;
        // Requires an ItemToolTip on the same object.
        gameObject.GetComponent<ItemToolTip>().SetInfo(new ItemBaseUIData(data.IdNum, data.Count));
    }

}
