/*
 * Shows one stage on a dungeon page in one of three looks, chosen from its DungeonUIData. An open
 * stage shows the dungeon art, hero image and rewards, and its enter button opens the stage select
 * popup. A stage that isn't open yet shows its name without rewards. A locked stage hides the name
 * behind "?". The close overlay's button shows a locked alert. RefreshUI, given to the stage
 * select popup, reloads this stage by id and applies it again.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DungeonController에 인터페이스
/// </summary>
public class StageHeroSlot : MonoBehaviour {
	/// <summary>
	/// Set by SetInfo; StageID and State read it, so both need SetInfo to have run first.
	/// </summary>
	DungeonUIData stageInfo = null;
	public enum StageState{
		Normal,
		NotOpen,
		Lock,
	};
	public GameObject openUI;
	public GameObject closeUI;
	public UISprite stageImage;
	public UISprite stageNameImage;
	public UITexture heroTexture;
	public UILabel stageNameLabel;
	public UIButton gameEnterBtn;
	public GameObject lockObj;
	public StageRewardSlot rewardSlot;

    private List<GameObject> objList = new List<GameObject>();

	public int StageID {
		get{ return stageInfo.IdNum; }
	}
	/// <summary>
	/// IsLock is checked before IsOpen, so a stage flagged both locked and open reports Lock.
	/// </summary>
	public StageState State {
		get{ 
			StageState curStat = StageState.Normal;
			if (stageInfo.IsLock) {
				curStat = StageState.Lock;
			} else if (stageInfo.IsOpen){
				curStat = StageState.Normal;
			} else {
				curStat = StageState.NotOpen;
			}    
			return curStat;
		}
	}
	private void Awake() {
		gameEnterBtn.onClick.Add(new EventDelegate(OnStageCallback));
		closeUI.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnStageCloseCallback));
	}
	private void SetDefault(string name) {
		ClearHeroes();
		closeUI.SetActive (true);
		openUI.SetActive (false);

		stageNameLabel.text = name;
	}
	public bool SetInfo(DungeonUIData data) {
        stageInfo = data;
		// None of the three values that State returns reaches the default branch.
		switch (State) {
			case StageState.Normal:
				SetNormalStage(data);
				break;            
			case StageState.NotOpen:
				SetNotOepnStage(data);
				break;
            case StageState.Lock:
				SetLockStage(data);
				break;
		default:
			SetDefault (string.Empty);
			break;
		}
        return false;
    }
    public void OnStageCallback() {
		SoundManager.Instance.EffectSoundPlay ("Sound/Effect/EF_Btn", 0f);
        // 스테이지 진입 팝업
        WorldMapStep2 step2 = MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIStageSelect", FindObjectOfType<UIRoot>().transform, RefreshUI) as WorldMapStep2;
		step2.SetInfo (stageInfo);
    }
	private void RefreshUI() {
		DungeonController ctrl = new DungeonController ();
		DungeonUIData newData = ctrl.GetStageInfo (stageInfo.IdNum);
		SetInfo (newData);
	}

    public void OnStageCloseCallback() {
		SoundManager.Instance.EffectSoundPlay ("Sound/Effect/EF_Btn", 0f);
		CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", RENLAVO.Language.TextLoader.GetText("WMAP_LOCKED"), (null), null, "COM_OK");			
    }
 
	private void SetNormalStage(DungeonUIData data) {		
		stageImage.spriteName = "w_dg" + data.DungeonNum;
        stageNameImage.spriteName = "w_dg" + data.DungeonNum + "title";
        lockObj.SetActive (false);
		openUI.SetActive (true);
		closeUI.SetActive (false);
        // The hero texture is looked up by HeroNum as text.
        heroTexture.mainTexture = DDResource.LoadHeroTexture(data.HeroNum.ToString(), true);
		stageNameLabel.text = string.Format("{0}.{1}{2}", data.FloorNum, data.HeroName.ToString(), RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + data.DungeonNum));

		rewardSlot.gameObject.SetActive (true);
		rewardSlot.SetInfo (data.rewarditemData);
	}
	private void SetNotOepnStage(DungeonUIData data) {		
		stageImage.spriteName = "w_dg" + data.DungeonNum;
        stageNameImage.spriteName = "w_dg" + data.DungeonNum + "title";
        lockObj.SetActive (false);
        openUI.SetActive(false);       
        closeUI.SetActive(true);
        stageNameLabel.text = string.Format("{0}.{1}{2}", data.FloorNum, data.HeroName.ToString(), RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + data.DungeonNum));
        rewardSlot.gameObject.SetActive(false);
    }
    private void SetLockStage(DungeonUIData data) {
		lockObj.SetActive (true);
        openUI.SetActive(false);
		closeUI.SetActive(true);
		// Only the floor number shows: floor 3 reads "3.?".
		stageNameLabel.text = string.Format("{0}.?", data.FloorNum);
		rewardSlot.gameObject.SetActive (false);
    }
    /// <summary>
    /// Clears objList only; no scene objects are destroyed.
    /// </summary>
    private void ClearHeroes() {
        objList.Clear();        
    }   
}
