/*
 * Drives the in-dungeon HUD: a pause button, a play-time label, end-of-game result popups and a
 * pool of HP gauges lent out to callers. Awake sets the static instance if none is set yet, builds
 * the pool and the dungeon controller and wires the pause button, and OnEnable starts the timer.
 * Win or lose requests reach the dungeon controller only in network mode, and its reply opens the
 * summary popup and, when a stage was cleared, records the clear.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InGameUIControl : MonoPopupBehaviour
{
    #region SerializeField

    [SerializeField] private HeroNavigationControl m_HeroNavigationControl;

	#endregion // SerializeField

	#region Public

	public UIButton buttonPause;
	
	#endregion // Public

	#region Private

	[SerializeField] private UILabel m_LabelTimer;
	private float m_StartTime;
	private ObjectPool<RaidHpControl> m_HpObjectPool;

	private static InGameUIControl m_instance;

	#region 지워짐

	public InventoryController inventoryController;
	
	private int gameResult;
	private DungeonController dungeonController;
	private float timeSpan;

	#endregion // 지워짐

	public HeroNavigationControl heroNavigationControl {
        get { return m_HeroNavigationControl; }
    }

	public static InGameUIControl Instance {
		get {
			return m_instance;
		}
	}
	
	#endregion // Private

	private void OnDestroy ()
	{
		m_instance = null;
	}

	protected override void Awake()
	{
		base.Awake();
		
		// Only the first instance to wake becomes the static Instance; a later one still works but
		// is not reachable through it.
		if(m_instance == null)
		{
			m_instance = this;
		}
		
        m_HpObjectPool = new ObjectPool<RaidHpControl>( DDResource.Load("objects","Map/Objects/UIHpLabel") as GameObject, transform, 5, 40 );	// 체력 게이지 ObjectPool 생성
		dungeonController = new DungeonController();

		if(buttonPause != null)
		{
			buttonPause.onClick.Add( new EventDelegate( OnButtonPause ) );
		}

		if(ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
		{
			buttonPause.gameObject.SetActive(false);
		}
	}

    public override bool OnBackPressed()
    {
        OnButtonPause();
        return false;
    }

	#region Debug 시간 찍기

	protected override void OnEnable()
	{
		base.OnEnable();

		StartCoroutine(ShowTimer());
	}

	private void OnDisable()
	{
		StopCoroutine(ShowTimer());
	}

	IEnumerator ShowTimer()
	{
		m_StartTime = Time.timeSinceLevelLoad;

		string answer = null;
	    
		while (m_LabelTimer != null)
		{
			// Elapsed time since the last start or ResetTimer, shown as hours mod 24, minutes and
			// seconds; e.g. 3725.4 s becomes "01 : 02 : 05". The label refreshes once a second,
			// and the loop ends when there is no label.
			timeSpan = Time.timeSinceLevelLoad - m_StartTime;
	        
		    answer = string.Format("{0:00} : {1:D2} : {2:D2}", (((int)timeSpan / 3600) % 24), ((int)timeSpan / 60) % 60, ((int)timeSpan) % 60);
	        
		    m_LabelTimer.text = answer;
	        
		    yield return new WaitForSeconds(1f);
		}
	}

	public void ResetTimer()
	{
		m_StartTime = Time.timeSinceLevelLoad;
	}

	#endregion // Debug 시간 찍기

	public void ViewSummaryWinPopup()
	{
		SoundManager.Instance.BGMAllStop();

		// 1 is passed for a win and 0 for a loss; outside network mode only the music stops and no
		// popup opens.
		if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
		{
			dungeonController.EndGame(1, OnSuccessCallback);
		}
	}

	public void ViewSummaryLosePopup()
	{
		SoundManager.Instance.BGMAllStop();

		if(ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
		{
			dungeonController.EndGame(0, OnSuccessCallback);
		}
	}

	void OnSuccessCallback(EndGameResPacket obj)
	{
		// The summary popup opens for every reply, but the dungeon clear is recorded only when the
		// reply carries a nonzero cleared stage id.
		ResultPopUp(obj.returnData);
		if (obj.returnData.clearedStageId != 0)
			dungeonController.ClearDungeon (obj.returnData);
	}

	void ResultPopUp(EndGameResData data)
	{
		// The popup goes under the first UIRoot found in the scene, and the result of Create is
		// cast to SummaryPopUpControl before ShowResult is called.
		var go   = Create("Prefab/ScenePrefab/InDungeon/UISummaryPopUp", UnityEngine.GameObject.FindObjectOfType<UIRoot>().transform) as SummaryPopUpControl;
		go.ShowResult(data);
	}

	public void OnButtonPause()
	{
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");
		Create("Prefab/ScenePrefab/InDungeon/UIPanelPausePopup", UnityEngine.GameObject.FindObjectOfType<UIRoot>().transform);
	}

	public RaidHpControl GetHpControl()
	{
		return m_HpObjectPool.GetObject();
	}

	public void ReleaseHpControl(RaidHpControl control)
	{
		m_HpObjectPool.ReleaseObject(control);
	}
}
