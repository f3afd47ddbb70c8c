/*
 * Shows a hard-coded message in notEnoughLabel; Close hides the popup.
 */
using UnityEngine;

public class CharNotEnoughGoldPopUp : MonoPopupBehaviour{
  public UILabel notEnoughLabel;

  public void SetInfo(){
    notEnoughLabel.text = "골드가 부족합니다.";
  }

  public void Close(){
    Hide();
  }
}
