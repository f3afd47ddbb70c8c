/*
 * Holds a grid and a list of StageSelectRewardSlot references that are assigned in the inspector.
 */
using System.Collections.Generic;
using UnityEngine;

public class RewardListSlot : MonoBehaviour {
	public UIGrid listGrid;
	public List<StageSelectRewardSlot> rewardSlot;

	public void SetInfo() {
		
	}
}
