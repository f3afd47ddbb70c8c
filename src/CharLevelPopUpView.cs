/*
 * Level-up confirm popup for one character stat. SetInfo fills the current and next level and
 * value, the gold cost, and the stat's description, title and unit texts, and stores the confirm
 * callback. The level-up button calls LevelUp, which runs that callback and then hides the popup.
 */
using UnityEngine;

public class CharLevelPopUpView : MonoPopupBehaviour {

  public UILabel curLvLabel;
  public UILabel nextLvLabel;
  public UILabel curValue;
  public UILabel nextValue;
  public UILabel levelUpScript;
  public UIButton levelUpButton;
  public UILabel lvupGoldLabel;
  public UILabel titleLabel;

  public UILabel[] selectedStatLabel = new UILabel[2];

  /// <summary>
  /// Starts as an empty action, so pressing level-up before SetInfo invokes nothing instead of a
  /// null delegate.
  /// </summary>
  System.Action OnLevelUp = () => { };
  static System.Action closed;

  protected override void Awake() {
    base.Awake();
    levelUpButton.onClick.Add(new EventDelegate(LevelUp));
  }

  public void SetInfo(CharUpGradeUIData uiData, System.Action levelUp) {
    OnLevelUp = levelUp;
    curLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + uiData.CurLevel;
    nextLvLabel.text = RENLAVO.Language.TextLoader.GetText("GAME_CHAR_20001") + uiData.NextLevel;
    // Sale bonus is shown as a percentage; for example, CurValue 5 gives "+5%". Other stats show
    // the bare number.
    if (uiData.Type == CharLevelUpType.SALEBONUS) {
      curValue.text = "+" + uiData.CurValue + "%";
      nextValue.text = "+" + uiData.NextValue + "%";
    }
    else {
      curValue.text = uiData.CurValue + "";
      nextValue.text = uiData.NextValue + "";
    }
    lvupGoldLabel.text = uiData.LvUpGold + "";

    // Each type picks its own numbered description, header and unit keys, and every label in
    // selectedStatLabel gets the same unit. A type outside these four leaves the previous texts in
    // place.
    switch (uiData.Type) {
      case CharLevelUpType.HP: {
          levelUpScript.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_1");
          titleLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_1");
          for (int i = 0; i < selectedStatLabel.Length; i++) {
            selectedStatLabel[i].text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT1");
          }
          break;
        }
      case CharLevelUpType.SPEED: {
          levelUpScript.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_2");
          titleLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_2");
          for (int i = 0; i < selectedStatLabel.Length; i++) {
            selectedStatLabel[i].text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT2");
          }
          break;
        }
      case CharLevelUpType.SALEBONUS: {
          levelUpScript.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_3");
          titleLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_3");
          for (int i = 0; i < selectedStatLabel.Length; i++) {
            selectedStatLabel[i].text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT3");
          }
          break;
        }
      case CharLevelUpType.POTIONMAX: {
          levelUpScript.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_DES_4");
          titleLabel.text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_HEADER_4");
          for (int i = 0; i < selectedStatLabel.Length; i++) {
            selectedStatLabel[i].text = RENLAVO.Language.TextLoader.GetText("CHAR_LVUP_UNIT4");
          }
          break;
        }
    }
  }

  /// <summary>
  /// The callback runs before Hide, and the popup closes whatever the level-up outcome. Any alert
  /// the callback opens is a separate popup.
  /// </summary>
  public void LevelUp() {
    OnLevelUp.Invoke();
    Hide();
  }
}
