/*
 * Two popup views that hand button presses to NGUI-style UIButton onClick lists. GuestLoginVIew
 * forwards each of its two presses to a callback supplied through SetUI and then deactivates its
 * own GameObject. NicknamePopupView checks each character of the typed nickname locally, asks for
 * confirmation, then passes the name to CharController.MakeNickname. It maps the DDError that
 * comes back to a message popup, and only the success message's close action hides the nickname
 * popup.
 */
using System;
using RENLAVO.Language;
using UnityEngine;

public class GuestLoginVIew : MonoBehaviour
{
    public UIButton buttonGuest;
    public UIButton buttonHive;
    
    /// <summary>
    /// Both callbacks default to empty lambdas, so a press before SetUI is called does nothing
    /// instead of invoking null.
    /// </summary>
    private Action OnHive = () => {};
    private Action OnGuest = () => {};

    private void Awake()
    {
        buttonGuest.onClick.Add(new EventDelegate(OnButtonGuest));
        buttonHive.onClick.Add(new EventDelegate(OnButtonHive));
    }

    /// <summary>
    /// Replaces both callbacks. Callers must pass non-null actions, because the button handlers
    /// invoke them without a check.
    /// </summary>
    public void SetUI(Action onHive, Action onGuest)
    {
        OnHive = onHive;
        OnGuest = onGuest;
    }

    private void OnButtonHive()
    {
        // The callback runs first and the view hides itself afterwards, so the hide happens
        // whatever the callback opens.
        OnHive();
        gameObject.SetActive(false);
    }
    private void OnButtonGuest()
    {
        OnGuest();
        gameObject.SetActive(false);
    }
}

public class NicknamePopupView : MonoPopupBehaviour
{
    public UIInput input;
    public UIButton button;
    /// <summary>
    /// Kept for the popup's lifetime so OnCompleteMakeNickname can read the Nickname this same
    /// controller holds after the request.
    /// </summary>
    private CharController charController;
    public override void Start()
    {
        charController = new CharController();
        button.onClick.Add(new EventDelegate(OnButton));
    }

    public override bool OnBackPressed()
    {
        return false;
    }
    private void OnButton()
    {
        // Each UTF-16 char must fall in one of four ranges: Hangul syllables U+AC00–U+D7AF, ASCII
        // digits, ASCII uppercase or ASCII lowercase. For example "Ab1" passes every check, while
        // "A b" stops at the space (0x20) with the invalid-nickname alert. An empty string skips
        // the loop and goes straight to the confirmation. Length is not checked here; it arrives
        // later as NicknameLengthFault.
        string nickname = input.value;
        for (int i = 0; i < nickname.Length; i++)
        {
            char single = nickname[i];
            // Only the precomposed syllable block counts, so characters outside it, such as
            // standalone jamo, fall through to the rejection branch.
            if (single >= 0xAC00 && single <= 0xD7AF)
            {
                DDDebug.Log("한글." + single);
                continue;
            }
            else if (single >= 0x30 && single <= 0x39)
            {
                DDDebug.Log("숫자." + single);                
                continue;
            }
            else if (single >= 0x41 && single <= 0x5A)
            {
                DDDebug.Log("영대." + single);
                continue;
            }
            else if (single >= 0x61 && single <= 0x7A)
            {
                DDDebug.Log("영소." + single);
                continue;
            }
            else 
            {
                // The first rejected character shows the same alert used for NicknameNull and
                // returns, so no request is sent.
                DDDebug.Log("안대." + single);
                CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", TextLoader.GetText("NICKNAME_POPUP02"), TextLoader.GetText("COM_NOTI"), null, "COM_OK");
                return;
            }
        }
        // The MakeNickname request is sent only from the confirmation popup's callback, with
        // OnCompleteMakeNickname as its completion handler.
        string str = string.Format(TextLoader.GetText("NICKNAME_POPUP05"), input.value);
        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonPopUp", str, TextLoader.GetText("COM_NOTI"), null, ()=> charController.MakeNickname(input.value, OnCompleteMakeNickname), "COM_CANCEL", "COM_OK");

    }

    /// <summary>
    /// Only Success passes Hide as the popup's close action, so every failure leaves the nickname
    /// popup open for another try. Codes not listed here fall to the generic NICKNAME_TITLE02
    /// message.
    /// </summary>
    private void OnCompleteMakeNickname(DDError error)
    {
        if(error == DDError.Success)
        {
        // charController.Nickname is read after the request has completed, inside its completion
        // handler.
        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                    string.Format(TextLoader.GetText("NICKNAME_SUCCESS_DES"), charController.Nickname), 
                                                                                                                    TextLoader.GetText("NICKNAME_SUCCESS_HEADER"), Hide, "COM_OK");

        }
        else if(error == DDError.NicknameNull)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                        TextLoader.GetText("NICKNAME_POPUP02"), 
                                                                                                                        TextLoader.GetText("COM_NOTI"), null, "COM_OK");
        }
        else if(error == DDError.NicknameBan)
        {
             CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                        TextLoader.GetText("NICKNAME_POPUP03"), 
                                                                                                                        TextLoader.GetText("COM_NOTI"), null, "COM_OK");
        }
        else if(error == DDError.NicknameDuplicate)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                        TextLoader.GetText("NICKNAME_POPUP01"), 
                                                                                                                        TextLoader.GetText("COM_NOTI"), null, "COM_OK");
        }
        else if(error == DDError.NicknameLengthFault)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                   TextLoader.GetText("NICKNAME_POPUP04"), 
                                                                                                                   TextLoader.GetText("COM_NOTI"), null, "COM_OK");
        }
        else 
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UINickName_ArletPopUp", 
                                                                                                                    TextLoader.GetText("NICKNAME_TITLE02"), 
                                                                                                                    TextLoader.GetText("COM_NOTI") , null, "COM_OK");
        }
    }

}
