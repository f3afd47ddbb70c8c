/*
 * Update prompt that shows the download size and runs callbacks supplied by the caller. Confirm
 * also hides the popup, while close leaves that to its callback.
 */
using System;
using UnityEngine;
using Language = RENLAVO.Language;

public class UpdatePopUpView : MonoBehaviour
{
    
    [SerializeField]
    private UIButton confirmBtn;
    [SerializeField]
    private UIButton closeBtn;
    [SerializeField]
    private UILabel UpdateSize;

    /// <summary>
    /// Defaults to no-op actions, so a button press before SetInfo does nothing.
    /// </summary>
    private Action actionConfirm = () => { };
    private Action actionClose = () => { };

    private void Awake()
    {
        confirmBtn.onClick.Add(new EventDelegate(OnButtonConfirm));
        closeBtn.onClick.Add(new EventDelegate(OnButtonClose));
    }

    public void SetInfo(float size, Action onConfirm, Action onClose)
    {
        // Converts bytes to megabytes by dividing by 1024 twice, e.g. 5242880 gives 5.
        UpdateSize.text = string.Format(Language.TextLoader.GetText("COM_UPDATE"), size / 1024 / 1024);
        actionConfirm = onConfirm;
        actionClose = onClose;

    }
    public void SetRetry(Action onConfirm, Action onClose)
    {
        UpdateSize.text = Language.TextLoader.GetText("ERROR_NETWORK_CONNECT_DES");
    }

    private void OnButtonConfirm()
    {
        actionConfirm();
        gameObject.SetActive(false);
    }

    private void OnButtonClose()
    {
        actionClose();
    }

}
