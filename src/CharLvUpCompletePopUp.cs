/*
 * Result popup after a character stat level-up: shows the new level and, for the stat type, its
 * description, unit name and new value, then plays the result sound effect.
 */
using UnityEngine;

public class CharLvUpCompletePopUp : MonoPopupBehaviour {

  public UILabel scriptLabel;
  public UILabel levelLabel;
  public UILabel valueLabel;
  public UILabel levelUpScriptLabel;
  public UILabel statNameLabel;

  /// <summary>
  /// The value comes from charController.GetStat. Sale bonus is written as "+value%", so 7 gives
  /// "+7%", and other types show the plain number. The sound plays even when type matches no case.
  /// </summary>
  public void SetInfo(int level, float value, CharLevelUpType type){
    levelLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + level;

    switch(type){
      case CharLevelUpType.HP:{
        levelUpScriptLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_1");
        statNameLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT1");
        valueLabel.text = value + "";
        break;
      }
      case CharLevelUpType.SPEED:{
        levelUpScriptLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_2");
        statNameLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT2");
        valueLabel.text = value + "";
        break;
      }
      case CharLevelUpType.SALEBONUS:{
        levelUpScriptLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_3");
        statNameLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT3");
        valueLabel.text = "+" + value + "%";
        break;
      }
      case CharLevelUpType.POTIONMAX:{
        levelUpScriptLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_4");
        statNameLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT4");
        valueLabel.text = value + "";
        break;
      }
    }

    SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Popup_Result");
  }
}
