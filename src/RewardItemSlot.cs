/*
 * Shows one reward as an icon only, with no count or tooltip.
 */
using UnityEngine;

public class RewardItemSlot : MonoBehaviour {
	public UISprite rewardSprite;

	public void SetInfo(RewardUIData data) {
		rewardSprite.spriteName = data.SpriteName;
	}
}
