/*
 * Modal network error alert. Both static Create overloads instantiate the prefab under the scene's
 * UIRoot, fill a localized or caller-given title and body, and set the panel depth to 2000. By
 * default the reset button runs Reset, which saves options, stops music, restarts to the main
 * title and removes the session timer object. SetOnButton can replace that default with a caller
 * action followed by Hide.
 */
using System;

using UnityEngine;

public class NetworkAlertPopUp : MonoPopupBehaviour
{
    public UILabel labelTitle;
    public UILabel labelBody;
    public UIButton anotherButton;
    public UIButton resetButton;

    /// <summary>
    /// Clearing before adding keeps a single Reset listener even if SetUI runs more than once.
    /// labelTitle may be absent from the prefab, so setting the title is optional.
    /// </summary>
    private void SetUI(string body, string title)
    {
        resetButton.onClick.Clear();
        resetButton.onClick.Add(new EventDelegate(Reset));

        labelBody.text = body;
        if (labelTitle != null)
        {
            labelTitle.text = title;
        }
    }

    /// <summary>
    /// Header and body keys are chosen by the error code. All HIVE codes share one pair of texts,
    /// and any code not listed falls back to the generic data error texts.
    /// </summary>
    public static NetworkAlertPopUp Create(string res, string body, NetErrorCode title, Action onClose = null)
    {
        UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
        NetworkAlertPopUp popup = MonoPopupBehaviour.Create(res, uiRoot.transform, onClose) as NetworkAlertPopUp;
        switch (title)
        {
            case NetErrorCode.ALREADY_BUY:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_ALREADY_BUY_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_ALREADY_BUY_HEADER"));
                break;
            case NetErrorCode.HIVE_AUTH_FAIL:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.HIVE_DB_ERROR:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.HIVE_DENIED:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.HIVE_INVALID_GAME_INDEX:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.HIVE_UNEXPECTED:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.HIVE_UNKNOWN_ERROR:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_HIVE_HEADER"));
                break;
            case NetErrorCode.SESSION_EXPIRED:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_EXPIRED_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_EXPIRED_HEADER"));
                break;
            case NetErrorCode.SESSION_MISMATCH:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_MISMATCH"), RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_MISMATCH_HEADER"));
                break;
            default:
                popup.SetUI(RENLAVO.Language.TextLoader.GetText("ERROR_DATA_DES"), RENLAVO.Language.TextLoader.GetText("ERROR_DATA_HEADER"));
                break;
        }
        popup.GetComponent<UIPanel>().depth = 2000;
        return popup;
    }
    
    /// <summary>
    /// Same construction with caller-supplied texts; SetUI takes the body first and the title
    /// second.
    /// </summary>
    public static NetworkAlertPopUp Create(string res, string body, string title, Action onClose = null)
    {
        UIRoot uiRoot = UnityEngine.Object.FindObjectOfType<UIRoot>();
        NetworkAlertPopUp popup = MonoPopupBehaviour.Create(res, uiRoot.transform, onClose) as NetworkAlertPopUp;
        popup.SetUI(body, title);
        popup.GetComponent<UIPanel>().depth = 2000;
        return popup;
    }

    /// <summary>
    /// Replaces the default Reset handler: the caller's action runs first, then the popup hides.
    /// Call it after Create, because Create's SetUI clears the button's listeners.
    /// </summary>
    public void SetOnButton(Action onButton)
    {
        resetButton.onClick.Clear();
        resetButton.onClick.Add(new EventDelegate(() => { onButton(); }));
        resetButton.onClick.Add(new EventDelegate(Hide));
    }


    /// <summary>
    /// Options are saved and all BGM stopped before the restart to the main title. The
    /// SessionExpireView is then destroyed; it persists across scene loads and would otherwise keep
    /// timing the old session.
    /// </summary>
    private void Reset()
    {
        PlayerOption.Save();
        SoundManager.Instance.BGMAllStop();
        DDSceneManager.Instance.RestartGameGoMainTitle();

        SessionExpireView sessionExpireView = GameObject.FindObjectOfType<SessionExpireView>();
        if(sessionExpireView != null)
        {
            Destroy(sessionExpireView.gameObject);
        }
    }

    public override bool OnBackPressed()
    {
        return true;
    }
}
