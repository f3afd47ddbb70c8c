/*
 * Fills the artifact tooltip from one ArtifactData: localized name, level, sprite and effect text,
 * plus level-up progress (LvUpCount against the count ArtifactController requires) shown as a
 * "count/needed" label, a slider fill and an arrow.
 */
using UnityEngine;

public class ArtifactToopTipView : MonoBehaviour {
  public UILabel itemNameLabel;
  public UILabel itemLevelLabel;
  public UILabel artifactCountLabel;
  public UISlider slider;
  public UISprite itemSprite;
  public UILabel effectLabel;
  public UILabel effectScriptLabel;
  public GameObject lvupArrowObj;

  private ArtifactController artifactController;

  public void SetInfo(ArtifactData data) {
    this.artifactController = new ArtifactController();
    itemNameLabel.text = RENLAVO.Language.TextLoader.GetText(data.Name);
    itemLevelLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + data.Level;
    itemSprite.spriteName = data.ResName;
    effectLabel.text = RENLAVO.Language.TextLoader.GetText(data.Effect);
    // The effect script text is a format string with data.Stat placed at {0}.
    effectScriptLabel.text = string.Format(RENLAVO.Language.TextLoader.GetText(data.EffectScript), data.Stat);

    int lvUpCount = data.LvUpCount;
    int needLvUpCount = artifactController.GetArtifactLvUpNeedCount(data.IdNum);

    artifactCountLabel.text = lvUpCount + "/" + needLvUpCount;
    // Example: 3 of 5 gives 0.6. A need of 0 gives infinity or NaN from float division instead of
    // throwing.
    var progress = (float)lvUpCount / (float)needLvUpCount;
    slider.value = progress;

    // The arrow shows once the count reaches or passes the need.
    if (lvUpCount >= needLvUpCount) {
      lvupArrowObj.gameObject.SetActive(true);
    }
    else {
      lvupArrowObj.gameObject.SetActive(false);
    }
  }
}
