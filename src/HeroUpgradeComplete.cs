/*
 * Fills the popup shown after a hero upgrade with the stage name, new level, level-up text and
 * hero image, lists the unlocked rewards, and plays the result sound.
 */
using UnityEngine;

public class HeroUpgradeComplete : MonoPopupBehaviour {
	public UILabel labelStageName;
	public UILabel labelDungeonLv;
	public UILabel labelRewardLv;
	public UILabel labelDungeonName;
	public UILabel labelScript;
	public UITexture textureHero;
	public UIGrid rewardGrid;

    protected override void Awake () {
        base.Awake (); 
	}
	public void SetInfo(StageSelectHeroUIData data) {
		rewardGrid.transform.DestroyChildren ();

		// Formats as the floor, a dot, the hero name and the dungeon name text.
		labelStageName.text = string.Format("{0}.{1}{2}", data.stageNum, data.heroName.ToString(), RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + data.dungeonNum));
		// The text key joins both numbers: dungeon 1 and stage 3 give "HERO_LEVELUP_13".
		labelScript.text = RENLAVO.Language.TextLoader.GetText("HERO_LEVELUP_" + data.dungeonNum.ToString() + data.stageNum.ToString ());
		labelDungeonLv.text = "Lv." + data.heroLevel.ToString ();
		labelDungeonName.text = data.heroName.ToString ();
        textureHero.mainTexture = DDResource.LoadHeroTexture(data.textureName, true);

		foreach (StageRewardUIData item in data.rewardData) {
			// Locked rewards get no slot, so only unlocked rewards appear.
			if (item.IsLock == false) {
                StageSelectRewardSlot slot = DDResource.Instantiate(rewardGrid.gameObject, "Prefab/ScenePrefab/WorldMap/UIStageSelectRewardSlot", null, false).GetComponent<StageSelectRewardSlot>();
                slot.SetInfo(item);
            }
        }
		rewardGrid.Reposition ();

		SoundManager.Instance.EffectSoundPlay ("Sound/Effect/EF_Popup_Result", 0f);
    }
}
