/*
 * Fills a result popup after an artifact level-up. Names, level and effect text come from the
 * given ArtifactLvUpUIData. The Stat value and the progress toward the next level are read from a
 * fresh ArtifactController for idNum. It then plays the result sound effect.
 */
using RENLAVO.Language;
using UnityEngine;

public class ArtifactLevelUpCompletePopUp : MonoPopupBehaviour
{

    public UISprite itemSprite;
    public UILabel itemLabel;
    public UILabel levelLabel;
    public UILabel itemStatLabel;
    public UILabel itemScriptLabel;
   
    public UILabel lvUpLabel;
    public GameObject lvUpGuageObj;
    public UISlider lvUpSlider;

    ArtifactController artifactController;

    public void SetInfo(ArtifactLvUpUIData uiData, int idNum)
    {
        artifactController = new ArtifactController();
        itemSprite.spriteName = uiData.ResName;
        itemLabel.text = TextLoader.GetText(uiData.ItemName);
        levelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + uiData.Level.ToString();
        itemStatLabel.text = TextLoader.GetText(uiData.EffectName);
        // The Stat inserted into the effect text comes from the controller, not from uiData.
        itemScriptLabel.text = string.Format(TextLoader.GetText(uiData.EffectScript), artifactController.GetArtifactDic()[idNum].Stat);

        int lvUpCount = artifactController.GetArtifactDic()[idNum].LvUpCount;
        int lvUpNeedCount = artifactController.GetArtifactLvUpNeedCount(idNum);
        lvUpLabel.text = lvUpCount.ToString() + "/" + lvUpNeedCount.ToString();
        // For example, 2 of 4 copies gives 0.5. The gauge object shows only once the count reaches
        // the need, meaning another level-up is possible.
        float lvGuageRatio = (float)lvUpCount / (float)lvUpNeedCount;
        lvUpSlider.value = lvGuageRatio;
        if (lvUpCount >= lvUpNeedCount)
        {
            lvUpGuageObj.gameObject.SetActive(true);
        }
        else
        {
            lvUpGuageObj.gameObject.SetActive(false);
        }
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Popup_Result", 0f);
    }
}
