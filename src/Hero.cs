/*
 * Per-hero component for stats and icon state. SetHeroInfo copies fields from a HeroInfo and calls
 * SetPosition, which resets per-run flags and places the hero at StageManager's slot. It then
 * chooses strength, HP and attack by graduation. SetState only records a symbol state;
 * PlayStateAnim applies it to the icon renderer, hiding Success and Fail icons after 2 seconds of
 * real time. Idle and Walk forward to HeroControl animations.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class Hero : MonoBehaviour
{
	private const string BossRangeAttackTag = "BossRangeAttack";


	private HeroControl m_HeroControl;
	public int m_AttackPoint = 10;
	public float m_AttackInterval = 1.5f; //공격속도
	[HideInInspector]
	public int m_HeroId;
	[HideInInspector]
	public long m_HeroUid;
	public string m_HeroName;
	public string m_Job;
	public HeroClassType m_Class;
	public int m_iResIndex;
	public int m_CurrentDungeon;
	public int m_CurrentFloor;
	public int m_CurrentLevel;
	public int m_CurrentExp;
	public int m_ExpMax;
	public int m_MaxStrength;
	public int m_CurStrength;
	public int m_BaseStrength;
	public int m_HpMax = 100;
	public int m_RealGrade;
	public int m_Grade;
	public int m_HeroLocation;
	public float m_IconHideSec;
	public int m_Hp;
	public bool m_IsDead;
	public bool m_MoveToFloor { get; private set; }
	public bool m_Graduated { get; private set; }
	public HeroGender m_Gender;
	public int m_GetStrengthPoint { get; private set; }
	public string m_ResFileNmae { get; set; }
	public SpriteRenderer m_IconRender = null;
	public List<string> resList = new List<string>();
	private SymbolState m_State;
	public enum EFFECT_TYPE { BIND, FREEZE, POISON, MISSATTACK, CRITICAL}
	private GameObject m_objPoisonEffect = null;

	public enum SymbolState
	{
		Wait, Success, Fail, Hide, Count,Meet
	}

	public Sprite m_IconWait = null;
	public Sprite m_IconPotion = null;
	public Sprite m_IconFail = null;
	public Sprite m_IconSmile = null;

	public bool m_IsVisited = false;
	
	private Transform m_Transform;

	public HpBar m_HpBar;

	void Awake()
	{
		m_HeroControl = GetComponent<HeroControl>();
		m_Transform = transform;
	}

	public void SetPosition(int number)
	{
		// Wait is set before PlayStateAnim so that a reused hero shows the wait icon again.
		SetState(SymbolState.Wait);
		PlayStateAnim();
		m_MoveToFloor = false;
		m_Graduated = false;
		m_GetStrengthPoint = 0;
		m_HeroLocation = number;
		m_IsVisited = false;
		m_Transform.localPosition = StageManager.Instance.GetHeroPosition(number);

	}

	public void SetHeroInfo(HeroInfo info, int location)
	{
		m_HeroId = info.idNum;
		m_HeroUid = info.uid;
		m_CurrentLevel = info.Level;
		m_CurrentExp = info.Exp;
		m_HeroName = info.Name;
		m_CurrentFloor = info.FloorNum;
		m_CurrentDungeon = info.DungeonNum;
		m_Job = info.Job;
		m_Class = info.ClassType;
		m_Gender = info.Gender;
		m_ResFileNmae = info.GetFileName();
		SetPosition(location);
		m_IsDead = false;
		m_AttackInterval = info.AttackInterval;

		// 승급 여부에 따른 부분
		if( info.IsGraduated ){
			m_CurStrength = info.Strength;
			m_BaseStrength = m_CurStrength;
			m_HpMax = info.BaseHp;
			// Graduated attack is (BaseSTR + weapon strength) × AttackInterval, truncated.
			// Example: (20+5)×1.5 = 37.5, which becomes 37.
			m_AttackPoint = (int)((info.BaseSTR+info.GetWeaponStrength())*info.AttackInterval);
		} else {
			m_CurStrength = info.Strength;
			m_BaseStrength = info.Strength;
			m_HpMax = info.Hp;
			m_AttackPoint = info.AttackPoint;
		}

		m_MaxStrength = info.MaxStrength;
		// HP starts full at whichever maximum the branch above chose.
		m_Hp = m_HpMax;
		resList = info.GetResList();
		// Object names take the form ClassType_uid, so each hero gets a distinct name as long as
		// uids differ.
		gameObject.name = info.ClassType +"_"+info.uid;
	}

	public void SetState(SymbolState state)
	{
		m_State = state;
	}

	public void PlayStateAnim()
	{
		// StartCoroutine cannot run on an inactive object, so inactive heroes and heroes without
		// an icon renderer are skipped; Count and Meet states change nothing.
		if (m_IconRender == null || !gameObject.activeSelf) return;

		switch (m_State)
		{
			case SymbolState.Wait:
			m_IconRender.enabled = true;
			m_IconRender.sprite = m_IconWait;
				break;

			case SymbolState.Success:
			StartCoroutine ("RecoverEffectSchedule", 2.0f);
			m_IconRender.sprite = m_IconSmile;
				StartCoroutine(HideSymbol_Col());
				break;
			case SymbolState.Fail:
				m_IconRender.sprite = m_IconFail;
				StartCoroutine(HideSymbol_Col());
				break;
			case SymbolState.Hide:
				m_IconRender.enabled = false;
				break;
		}
	}
	
	IEnumerator HideSymbol_Col()
	{
		// Real time is used so the icon still hides when Time.timeScale is 0.
		float waitTime = Time.realtimeSinceStartup + 2f;
		yield return new WaitWhile(() => (Time.realtimeSinceStartup < waitTime));
		m_IconRender.enabled = false;
	}

	public void Idle()
	{
		m_HeroControl.PlayAnimation("bigidle", false);
	}
	
	public void Walk()
	{

		// Walk only starts the clip when it is not already playing, so calling it every frame does
		// not restart the walk cycle.
		if( ! m_HeroControl.IsPlayAnimation("bigwalk") )
		{
			m_HeroControl.PlayAnimation("bigwalk", false);
		}

	}
}
