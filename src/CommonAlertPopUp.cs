/*
 * Builds alert popups from a prefab path under the scene's UIRoot. One overload shows a single
 * close button with a localized caption. The other shows two buttons and runs an action when the
 * close button is clicked. Both set the body and optional title, and raise the panel depth 1000
 * above MonoPopupBehaviour.depth.
 */
using UnityEngine;

public class CommonAlertPopUp : MonoPopupBehaviour {
  public UILabel labelTitle;
  public UILabel labelBody;
  public UIButton anotherButton;
  public UIGrid buttonGrid;

  protected override void Awake() {
    base.Awake();
    if (anotherButton != null) {
      // The secondary button only hides the popup; its click never runs onButton.
      anotherButton.onClick.Add(new EventDelegate(Hide));
    }
  }

  void SetUI(string body, string title) {
    labelBody.text = body;
    if (labelTitle != null) labelTitle.text = title;
  }

  public static CommonAlertPopUp Create(string res, string body, string title, System.Action onClose = null, string textKeyClose = "COM_OK") {
    UIRoot parent = FindObjectOfType<UIRoot>();
    CommonAlertPopUp popup = MonoPopupBehaviour.Create(res, parent.transform, onClose) as CommonAlertPopUp;
    popup.SetUI(body, title);

    // The single-button form hides the secondary button. The null checks let prefabs without that
    // button or the grid work here.
    if (popup.anotherButton != null)
      popup.anotherButton.gameObject.SetActive(false);

    if (popup.buttonGrid != null)
      popup.buttonGrid.Reposition();

    popup.GetComponent<UIPanel>().depth = MonoPopupBehaviour.depth + 1000;

    popup.closeButton.GetComponentInChildren<DDLabel>().Key = RENLAVO.Language.TextLoader.GetText(textKeyClose);
    return popup;
  }

  public static CommonAlertPopUp Create(string res, string body, string title, System.Action onClose, System.Action onButton, string textKeyLeft = "COM_CANCEL", string textKeyRight = "COM_OK") {
    UIRoot parent = FindObjectOfType<UIRoot>();
    CommonAlertPopUp popup = MonoPopupBehaviour.Create(res, parent.transform, onClose) as CommonAlertPopUp;
    popup.SetUI(body, title);

    if (popup.anotherButton != null)
      popup.anotherButton.gameObject.SetActive(true);

    // This overload expects buttonGrid, anotherButton and closeButton all to be assigned in the
    // prefab.
    popup.buttonGrid.Reposition();

    // onButton runs on a closeButton click, so it must not be null.
    popup.closeButton.onClick.Add(new EventDelegate(() => {
      onButton();
    }));
    popup.GetComponent<UIPanel>().depth = MonoPopupBehaviour.depth + 1000;

    popup.anotherButton.GetComponentInChildren<DDLabel>().Key = RENLAVO.Language.TextLoader.GetText(textKeyLeft);
    popup.closeButton.GetComponentInChildren<DDLabel>().Key = RENLAVO.Language.TextLoader.GetText(textKeyRight);
    return popup;
  }
}
