/*
 * Drives one stage button on the world map. SetInfo stores a DungeonUIData, derives a StageState
 * from its lock, open and clear flags, and toggles the lock, open, close and challenge objects to
 * match. Clicking the enter button opens the stage-select popup (WorldMapStep2) for the stored
 * stage. SetInfo must run before StageID, State or a click, because all of them read stageInfo.
 */
using UnityEngine;
using System.Collections.Generic;


public class StageSlot : MonoBehaviour
{

    public GameObject openUI;

    public GameObject closeUI;

    public GameObject challengeUI;

    public UIGridEx heroIconGrid;

    public UILabel stageNameLabel;

    public UILabel countLabel;

    public UIButton gameEnterBtn;

    public UIButton enterCloseBtn;

    public UILabel energyLabel;

    public GameObject lockObj;

    /// <summary>
    /// Stays null until SetInfo is called.
    /// </summary>
    DungeonUIData stageInfo = null;
    private List<GameObject> objList = new List<GameObject>();

    public int StageID
    {
        get { return stageInfo.IdNum; }
    }

    /// <summary>
    /// This is recomputed on every read and logs each time. Lock takes precedence over everything
    /// else. Open and uncleared gives Challenge, open and cleared gives Normal, and anything else
    /// gives NotOpen.
    /// </summary>
    public StageState State
    {
        get
        {
            StageState state = StageState.Normal;

            DDDebug.Log("num:" + stageInfo.FloorNum + "isOpen:" + stageInfo.IsOpen + "isclear:" + stageInfo.IsClear + "islock" + stageInfo.IsLock);

            if (stageInfo.IsLock)
            {
                state = StageState.Lock;
            }
            else if (stageInfo.IsOpen && stageInfo.IsClear == false)
            {
                state = StageState.Challenge;
            }
            else if (stageInfo.IsOpen)
            {
                state = StageState.Normal;
            }
            else
            {
                state = StageState.NotOpen;
            }
            return state;
        }
    }

    void Awake()
    {
        // Registered once here, so repeated SetInfo calls do not add more click handlers.
        gameEnterBtn.onClick.Add(new EventDelegate(new EventDelegate.Callback(OnStageCallback)));

    }

    void SetDefault(string name)
    {
        ClearHeroes();
        closeUI.SetActive(true);
        openUI.SetActive(false);
        ////이름
        stageNameLabel.text = name;
        countLabel.text = string.Empty;
        energyLabel.text = "-1";

    }

    /// <summary>
    /// Returns true only for a Challenge stage. The caller can use this to tell which slot is the
    /// next stage to play.
    /// </summary>
    public bool SetInfo(DungeonUIData data)
    {
        stageInfo = data;
        switch (State)
        {
            case StageState.Normal:
                SetNormalStage(data);
                break;
            case StageState.Challenge:
                SetChallengeStage(data);
                break;

            case StageState.NotOpen:
                SetNotOepnStage(data);
                break;

            case StageState.Lock:
                SetLockStage(data);
                break;
            default:
                SetDefault(string.Empty);
                break;
        }
        if (State == StageState.Challenge)
        {
            return true;
        }
        return false;
    }

    public void OnStageCallback()
    {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");
        // Opens the popup under the scene's UIRoot and casts it to WorldMapStep2. That popup looks
        // the stage up again by IdNum rather than using this object's fields.
        WorldMapStep2 stepObj = MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIStageSelect", FindObjectOfType<UIRoot>().transform) as WorldMapStep2;
        stepObj.SetInfo(stageInfo);
    }

    void SetNormalStage(DungeonUIData data)
    {
        lockObj.SetActive(false);
        openUI.SetActive(true);
        closeUI.SetActive(false);
        challengeUI.SetActive(false);

        // With DungeonNum 3 and FloorNum 2 this shows "3-2". An Energy of 5 shows as "-5".
        stageNameLabel.text = string.Format("{0}-{1}", data.DungeonNum, data.FloorNum);
        energyLabel.text = "-" + data.Energy;
    }

    /// <summary>
    /// Same as the normal layout, except challengeUI is also shown.
    /// </summary>
    void SetChallengeStage(DungeonUIData data)
    {
        lockObj.SetActive(false);
        openUI.SetActive(true);
        closeUI.SetActive(false);
        challengeUI.SetActive(true);
        stageNameLabel.text = string.Format("{0}-{1}", data.DungeonNum, data.FloorNum);
        energyLabel.text = "-" + data.Energy;
    }

    /// <summary>
    /// Hides the open layout and shows the closed one, without the lock marker.
    /// </summary>
    void SetNotOepnStage(DungeonUIData data)
    {
        lockObj.SetActive(false);
        openUI.SetActive(false);
        closeUI.SetActive(true);
        challengeUI.SetActive(false);
        stageNameLabel.text = string.Format("{0}-{1}", data.DungeonNum, data.FloorNum);
        energyLabel.text = "-" + data.Energy;
    }

    /// <summary>
    /// Like the not-open layout, but with lockObj shown.
    /// </summary>
    void SetLockStage(DungeonUIData data)
    {
        lockObj.SetActive(true);
        openUI.SetActive(false);
        closeUI.SetActive(true);
        challengeUI.SetActive(false);
        stageNameLabel.text = string.Format("{0}-{1}", data.DungeonNum, data.FloorNum);
        energyLabel.text = "-" + data.Energy;
    }

    /// <summary>
    /// Only empties the tracking list. The GameObjects it held are not destroyed here.
    /// </summary>
    void ClearHeroes()
    {
        objList.Clear();
    }

    /// <summary>
    /// The order of checks in State decides which value a stage gets.
    /// </summary>
    public enum StageState
    {
        Normal,
        Challenge,
        NotOpen,
        Lock,
    }
}
