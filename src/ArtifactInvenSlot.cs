/*
 * Fills one inventory slot for an artifact: its sprite, level text, level-up progress as
 * "count/needed" with a slider, a gauge and an equipped marker.
 */
using UnityEngine;
using RENLAVO.Language;

public class ArtifactInvenSlot : MonoBehaviour {

	public UISprite itemSprite;
	public UISprite selectedSprite;
	public UILabel levelLabel;
	public UISlider slider;
	public UILabel lvUpCountLabel;
	public GameObject levelGuageSprite;
	public GameObject Equipped;
	private ArtifactController artifactController;

	public void SetInfo(ArtifactData uiData){
		artifactController = new ArtifactController();
		itemSprite.spriteName = uiData.ResName;
		levelLabel.text = TextLoader.GetText("GAME_CHAR_20001")+ uiData.Level.ToString();
		lvUpCountLabel.text = uiData.LvUpCount.ToString()+"/"+artifactController.GetArtifactLvUpNeedCount(uiData.IdNum).ToString();
		// The gauge stays hidden when the artifact's level-up gold is zero; otherwise it shows
		// once LvUpCount reaches the needed count.
		if(artifactController.GetArtifactLvUpGold(uiData.IdNum)==0){
			levelGuageSprite.gameObject.SetActive(false);
		}
		else{
			if(uiData.LvUpCount>=artifactController.GetArtifactLvUpNeedCount( uiData.IdNum)){
				levelGuageSprite.gameObject.SetActive(true);
			}
			else{
				levelGuageSprite.gameObject.SetActive(false);
			}

		}
		// Progress is a fraction of the needed count, e.g. 3 of 5 gives 0.6.
		float progress = (float)uiData.LvUpCount / (float)artifactController.GetArtifactLvUpNeedCount(uiData.IdNum);
		slider.value = progress;
		// Equip state is checked against the equip type the controller reports.
		EquipUI(uiData.IsEquip(artifactController.GetArtifactEquipType()));
	}
	
	public void EquipUI(bool isEquip){
		if(isEquip){
			Equipped.gameObject.SetActive(true);
		}
		else{
			Equipped.gameObject.SetActive(false);

		}
	}
}
