/*
 * Shows and edits the player's alarm settings as four checkmark sprites, and the sprites' active
 * state is the only state the popup keeps. Start sets the marks from the stored PlayerOption
 * values for the all and game alarms. On Android or iPhone it also sets the notice and night marks
 * from the remote push settings, which are fetched asynchronously. The button handlers then toggle
 * the marks, and OnDisable writes them back: the all and game flags are stored locally, and the
 * notice and night flags are sent to the push service. Notice, night and all presses also show a
 * dated toast through OnMessage, but only when the language option is "ko".
 */
using hive;
using System;
using System.Collections;
using UnityEngine;
using static hive.Push;
using Language = RENLAVO.Language;

public class AlarmSetPopupView : MonoPopupBehaviour
{
    /// <summary>
    /// Each button toggles the sprite of the same name, and that sprite's active state is the
    /// chosen on/off value.
    /// </summary>
    public UIButton buttonAll;
    public UIButton buttonGame;
    public UIButton buttonNotice;
    public UIButton buttonNight;
    /// <summary>
    /// Row for the night option, which Start shows only when the language option is ko.
    /// </summary>
    public GameObject objectNight;

    public UISprite spriteAll;
    public UISprite spriteGame;
    public UISprite spriteNotice;
    public UISprite spriteNight;

    /// <summary>
    /// Toast panel that OnMessage fills in and AutoDisable hides again after two seconds.
    /// </summary>
    public GameObject objectAlarmAgree;
    
    protected override void Awake()
    {
        base.Awake();
        buttonAll.onClick.Add(new EventDelegate(OnButtonAll));
        buttonGame.onClick.Add(new EventDelegate(OnButtonGame));
        buttonNotice.onClick.Add(new EventDelegate(OnButtonNotice));
        buttonNight.onClick.Add(new EventDelegate(OnButtonNight));
    }
    

    private void OnButtonNight()
    {
        // Night can only be switched while notice is on, and a press with notice off does nothing,
        // so night is never on without notice.
        if (spriteNotice.gameObject.activeSelf == true)
            
        {
            spriteNight.gameObject.SetActive(!spriteNight.gameObject.activeSelf);
            // Passes isNight as true so the toast uses the night wording for the new state.
            OnMessage(spriteNight.gameObject.activeSelf,true);
        }
    }

    private void OnButtonNotice()
    {
        spriteNotice.gameObject.SetActive(!spriteNotice.gameObject.activeSelf);

        // Turning notice off also clears night, which keeps night dependent on notice.
        if (spriteNotice.gameObject.activeSelf == false)
        {
            spriteNight.gameObject.SetActive(false);
        }
        OnMessage(spriteNotice.gameObject.activeSelf,false);
    }

    private void OnButtonGame()
    {
        // Only flips the mark, with no toast; the game flag is saved later in OnDisable.
        spriteGame.gameObject.SetActive(!spriteGame.gameObject.activeSelf);
        
    }

    private void OnButtonAll()
    {
        // Sets all, game and notice to the opposite of the current all mark, so with all on and
        // game off, one press turns all three off.
        if (spriteAll.gameObject.activeSelf == true)
        {
            
            spriteAll.gameObject.SetActive(false);
            spriteGame.gameObject.SetActive(false);
            spriteNotice.gameObject.SetActive(false);
           
        }
        else
        {
            
            spriteAll.gameObject.SetActive(true);
            spriteGame.gameObject.SetActive(true);
            spriteNotice.gameObject.SetActive(true);
            

        }
        // Night is cleared in both branches, so after this press it stays off until it is chosen
        // again.
        spriteNight.gameObject.SetActive(false);
        // The toast reports the new all state using the daytime wording.
        OnMessage(spriteAll.gameObject.activeSelf,false);
    }

    public override void Start()
    {
        

        // Raises every child panel's depth by 1000 so the popup draws above other panels, e.g. a
        // depth of 5 becomes 1005.
        foreach (var panel in GetComponentsInChildren<UIPanel>())
        {
            panel.depth += 1000;
        }

        if (PlayerOption.GetOption(PlayerOption.Option.Lang) == "ko")
        {
            objectNight.SetActive(true);

        }
        else
        {
            objectNight.SetActive(false);
        }

        
        // Notice and night set here are only starting values, which the push callback replaces on
        // mobile.
        if (PlayerOption.GetOption(PlayerOption.Option.AlarmAll) == "on")
        {
            spriteAll.gameObject.SetActive(true);
            spriteGame.gameObject.SetActive(true);
            spriteNotice.gameObject.SetActive(true);
            spriteNight.gameObject.SetActive(false);
           
        }
        else
        {
            spriteAll.gameObject.SetActive(false);
            spriteGame.gameObject.SetActive(false);
            spriteNotice.gameObject.SetActive(false);
            spriteNight.gameObject.SetActive(false);
           
        }

        // The game option is applied after the all option, so all=on with game=off leaves the game
        // mark off.
        if (PlayerOption.GetOption(PlayerOption.Option.AlarmGame) == "on")
        {
            spriteGame.gameObject.SetActive(true);
        }
        else
        {
            spriteGame.gameObject.SetActive(false);
        }


        
            //AlarmState 
        if (Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The indicator is shown before the request and hidden first thing in the callback,
            // whether or not the request succeeded.
            NetTaskManager.instance.ShowLoadingIndicator(true);

            hive.Push.getRemotePush(
                delegate (hive.ResultAPI result, hive.RemotePush remotePush)
                {
                    NetTaskManager.instance.ShowLoadingIndicator(false);

                    // Any non-zero error code shows an alert with the server message and leaves
                    // the marks as they were set from stored options.
                    if ((int)result.errorCode != 0)
                    {
                        CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp",
                            result.errorMessage,
                            result.errorCode.ToString(), null, "COM_OK");
                    }
                    else if (remotePush.isAgreeNotice)
                    {
                        spriteNotice.gameObject.SetActive(true);
                        if (remotePush.isAgreeNight)
                        {
                            spriteNight.gameObject.SetActive(true);

                        }
                        else
                        {
                            spriteNight.gameObject.SetActive(false);

                        }
                    }
                    else
                    {
                        spriteNotice.gameObject.SetActive(false);
                        spriteNight.gameObject.SetActive(false);
                    }
                }
            );
        }
    }

    /// <summary>
    /// Saves the state each time the popup is disabled, writing the strings on and off that Start
    /// compares against.
    /// </summary>
    private void OnDisable()
    {
        if (spriteAll.gameObject.activeSelf == true)
        {
            PlayerOption.SetOption(PlayerOption.Option.AlarmAll, "on");
        }
        else
        {
            PlayerOption.SetOption(PlayerOption.Option.AlarmAll, "off");
        }
        if (spriteGame.gameObject.activeSelf == true)
        {
            PlayerOption.SetOption(PlayerOption.Option.AlarmGame, "on");
        }
        else
        {
            PlayerOption.SetOption(PlayerOption.Option.AlarmGame, "off");
        }

        // Notice and night go to the remote push service rather than PlayerOption, and the result
        // is only logged.
        RemotePush PayLoad = new RemotePush(spriteNotice.gameObject.activeSelf, spriteNight.gameObject.activeSelf);

        setRemotePush(PayLoad, delegate (hive.ResultAPI result, hive.RemotePush remotePUsh)
        {
            DDDebug.Log(result.errorMessage);
        }
         );
    }

    
    private void OnMessage(bool isAgree, bool isNight)
    {
        

        // Toasts appear only for ko; in other languages the settings change without a toast.
        if (PlayerOption.GetOption(PlayerOption.Option.Lang) != "ko")
        {
            return;
        }
        DateTime TimeNow = DateTime.Now;
        // Joins year, month and day with dots and no zero padding, so a single-digit month or day
        // stays one digit, such as .3.7.
        string date = TimeNow.Year.ToString() + "." + TimeNow.Month.ToString() + "." + TimeNow.Day.ToString();
        Debug.Log(date);

        objectAlarmAgree.gameObject.SetActive(true);

        // isAgree picks the ON or OFF text and isNight picks the NIGHT or DAY text, which gives
        // four toast keys.
        if(isAgree == true)
        {
            if (isNight == true)
            {
                objectAlarmAgree.GetComponentInChildren<UILabel>().text = string.Format(Language.TextLoader.GetText("TOAST_NIGHT_ON"), date);
            }
            else
            {
                objectAlarmAgree.GetComponentInChildren<UILabel>().text = string.Format(Language.TextLoader.GetText("TOAST_DAY_ON"), date);
            }
        }
        else
        {
            if (isNight == true)
            {
                objectAlarmAgree.GetComponentInChildren<UILabel>().text = string.Format(Language.TextLoader.GetText("TOAST_NIGHT_OFF"), date);
            }
            else
            {
                objectAlarmAgree.GetComponentInChildren<UILabel>().text = string.Format(Language.TextLoader.GetText("TOAST_DAY_OFF"), date);
            }
        }

       
        // Each call starts its own hide timer.
        StartCoroutine(AutoDisable());
    }

    IEnumerator AutoDisable()
    {
        // Uses a realtime wait, so the toast hides after two seconds even when Time.timeScale is
        // zero.
        yield return new WaitForSecondsRealtime(2.0f);
        objectAlarmAgree.gameObject.SetActive(false);
    }

}
