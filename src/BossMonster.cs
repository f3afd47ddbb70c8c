/*
 * Drives a raid boss: its movement along a path, its attack cycle, its HP and its win or lose
 * outcome. Start launches a state-machine coroutine that moves the boss frame by frame, while
 * StartAttack begins a loop that picks an attack step by current HP percent and runs that step's
 * coroutine. Each attack coroutine runs alongside the loop, and the loop waits the interval the
 * step's setup method returns. Incoming damage goes first to queued totems and only reaches the
 * boss's HP when the queue is empty. The hero list is shared by targeting, damage and the lose
 * check.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BossMonster : MonoBehaviour {
	[Serializable]
	public class AttackStep {
		public AttackType m_AttackType;
		/// <summary>
		/// HP-percent threshold. A step qualifies while the boss's HP percent is at or below this
		/// value.
		/// </summary>
		public int m_AttackSize;
		/// <summary>
		/// Multiplier applied to m_AttackHero to get the damage dealt to each hit hero, truncated
		/// to int.
		/// </summary>
		public float m_AttackPointValue;
		public float m_AttackTime;
		/// <summary>
		/// Seconds the attack loop waits after starting this step before choosing the next one;
		/// Range adds m_AttackTime and m_AlertEffectTime to it.
		/// </summary>
		public float m_AttackInterval;

		// Log
		public int m_AttackHero;
		public int m_AttackCart;

		// Effect
		public float m_AlertEffectTime;
		public List<TotemData> m_TotemList;
		//---- Range
		public GameObject m_Area;

		//---- Range2
		public GameObject[] m_AreaStepList;
	}

	/// <summary>
	/// Attack_Col switches on these values to pick the setup method for each step.
	/// </summary>
	public enum AttackType {
		All,
		Single,
		Range,
		Range2,
		Range3,
		Totem
	}

	/// <summary>
	/// FSM starts a coroutine by the string name of the current value, so each name used must match
	/// a coroutine method of this class.
	/// </summary>
	public enum MonsterState {
		None,
		Idle,
		MoveNextElement,
	}

	public float m_fDelayTime;
	public MoveElement[] m_aMoveElementArray;
	
	/// <summary>
	/// Starts as MoveNextElement in Start and becomes Idle once the move path ends or is empty.
	/// </summary>
	MonsterState m_eMonsterState;
	
	// 항상 그자리 이동 블럭
	int elementCount;
	/// <summary>
	/// Anchor position, captured from the starting local position; each move element's x and y are
	/// offsets from it, not from the previous target.
	/// </summary>
	Vector3 resultVector;
	
	public BossHpBarControl m_HpBar;
	public int m_HpMax = 1000;

	/// <summary>
	/// Filled in Start from the hero manager; targeting, damage and IsGameLose all read it and
	/// check each hero's m_IsDead.
	/// </summary>
	List<Hero> m_HeroList = new List<Hero>();
	int m_Hp;
	public bool m_IsDead { get; private set; }
	AttackType m_PrevAttackType;
	/// <summary>
	/// Index into m_HeroList of the single-attack target, or -1 when no hero was alive at the last
	/// search.
	/// </summary>
	int m_AttackSingleTargetIndex;
	AttackStep m_CurrentAttackStep;
	AttackStep m_PrevAttackStep;

	BossMonsterControl m_BossControl;
	
	void Awake () {
		m_BossControl	= this.GetComponent<BossMonsterControl>();
		elementCount 	= 0;
	}

	[SerializeField] List<AttackStep> m_AttackStepList = new List<AttackStep>();
	/// <summary>
	/// While non-empty, the front totem absorbs all damage in SetDamage and the boss's HP is
	/// untouched.
	/// </summary>
	Queue<Totem> m_ActiveTotemQueue = new Queue<Totem>();

	void Start () {
		// OnEnable runs before Start, so m_Hp already equals m_HpMax here.
		m_HpBar.SetGuage( m_Hp, m_HpMax );
		// 항상 그자리 이동 블럭
		resultVector = this.transform.localPosition;
		m_eMonsterState = MonsterState.MoveNextElement;

		transform.GetComponent<BoxCollider2D>().enabled = false;
		
		StartCoroutine( this.FSM() );

		m_HeroList	= HeroObjectManager.Instance.GetCurStageHeroes( );

		// Looked up by child name; SetDamage and AttackTotem_Col both use it, so the child must
		// exist.
		Shield = this.gameObject.transform.Find("Shield1_");
	}

	void OnEnable() {
		// Resets HP each time the object is enabled.
		m_Hp = m_HpMax;
	}
	
	void Update () {

	}
	
	void OnDestroy () {
		StopCoroutine( this.Attack_Col() );
	}

	Transform Shield;

	/// <summary>
	/// Each pass runs the coroutine named by the current state to completion, then re-reads the
	/// state, so state changes take effect on the next pass; the loop ends once the boss is dead.
	/// </summary>
	IEnumerator FSM() {
		while( true ) {
			yield return StartCoroutine( m_eMonsterState.ToString() );

			if ( m_IsDead == true ) {
				break;
			}
		}
	}

	/// <summary>
	/// Yields one frame, so FSM keeps polling once per frame while idle.
	/// </summary>
	IEnumerator Idle () {
		yield return null;
	}
	
	/// <summary>
	/// Moves one frame's step toward the current element's target; FSM calls it again each frame
	/// until the state changes.
	/// </summary>
	IEnumerator MoveNextElement () {
		if ( 1 > m_aMoveElementArray.Length ) {
			m_eMonsterState = MonsterState.Idle;
			
			yield break;
		}
		
		Vector3 targetPos 	= new Vector3( this.resultVector.x + m_aMoveElementArray[this.elementCount].x, this.resultVector.y + m_aMoveElementArray[this.elementCount].y, 0f );
		Vector3 dir 		= targetPos - this.transform.localPosition;
		// The step is speed times frame time, capped at the remaining distance so it never
		// overshoots. With a distance of 5, a speed of 2 and a frame time of 0.02 it moves 0.04.
		Vector3 newPos 		= this.transform.localPosition + dir.normalized * Mathf.Min( m_aMoveElementArray[this.elementCount].speed * Time.deltaTime, dir.magnitude );
		
		// A speed of exactly 9999 skips interpolation and places the boss on the target at once.
		if ( 9999f == m_aMoveElementArray[this.elementCount].speed ) {
			this.transform.localPosition = targetPos;
		}
		else {
			this.transform.localPosition = newPos;
		}
		
		// Within 0.1 units the boss snaps to the target and the path advances.
		if( Vector3.Distance( newPos, targetPos ) < 0.1f ) {
			this.transform.localPosition = targetPos;
			
			// A repeat other than the string "null" is parsed as an element index to jump to,
			// which lets the path loop; otherwise the index advances and the boss goes Idle after
			// the last element.
			if ( "null" != m_aMoveElementArray[this.elementCount].repeat ) {
				this.elementCount = Convert.ToInt32( m_aMoveElementArray[this.elementCount].repeat );
			}
			else {
				++this.elementCount;
				
				if( this.elementCount >= m_aMoveElementArray.Length ) {
					m_eMonsterState = MonsterState.Idle;
				}
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Ignored once dead. The death check after either branch means totem hits never lower HP, but
	/// any HP already at zero or below triggers the win.
	/// </summary>
	public void SetDamage( int damage, RaidHpControl.HpColor color = RaidHpControl.HpColor.Monster, RaidHpControl.Size size = RaidHpControl.Size.Big ) {
		if ( m_IsDead == true ) {
			return;
		}

		if ( 0 == m_ActiveTotemQueue.Count ) {
			m_Hp -= damage;
			OnDamage( damage, color, size );
		}
		else {
			// A totem whose SetDamage returns 0 is removed; the next totem is activated, or, if
			// none remain, the shield is sent its end trigger.
			if ( 0 == m_ActiveTotemQueue.Peek().SetDamage( damage ) ) {
				DDDebug.Log("Totem Dequeue");

				m_ActiveTotemQueue.Dequeue();
				if ( m_ActiveTotemQueue.Count != 0 ) {
					m_ActiveTotemQueue.Peek().OnVitalize();
				}
				else {
					Shield.GetComponent<Animator>().SetTrigger("end");
				}
			}
			else {
				RaidHpControl hpControl = InGameUIControl.Instance.GetHpControl();
				if (hpControl != null && !m_IsDead)
				{
					hpControl.SetText(-damage, m_ActiveTotemQueue.Peek().transform, color, size);
					hpControl.StartHide();
				}
			}
		}
		
		// HP is clamped to 0 and the win fires exactly once, because later calls return early on
		// m_IsDead.
		if ( m_Hp < 1 ) { 
			m_Hp = 0;

			m_IsDead = true;

			OnGameWin();
		}
		RefreshHpBar();
	}
	void RefreshHpBar() {
		if ( null != m_HpBar ) {
			float maximumHP = m_HpMax;
			if ( 0 != maximumHP ) {
				// Float division, so 250 of 1000 HP gives 0.25; a zero maximum leaves the bar
				// unchanged.
				float ratio = m_Hp / maximumHP;
				m_HpBar.SetProgress( ratio );
			}
		}
	}
	public void StartAttack() {
		StartCoroutine( Attack_Col() );
	}

	/// <summary>
	/// Waits one second, then cycles through attack steps until the boss dies or every hero is
	/// dead.
	/// </summary>
	IEnumerator Attack_Col() {
		yield return new WaitForSeconds(1.0f);

		while ( !m_IsDead ) {
			
			float interval = 0;
			
			m_CurrentAttackStep = GetCurrentAttack();
			if ( null == m_CurrentAttackStep ) {
				// With no qualifying step the interval is 0, so the loop re-checks on the next
				// frame.
				yield return new WaitForSeconds(interval);
				continue;
			}
			
			switch ( m_CurrentAttackStep.m_AttackType ) {
			case AttackType.Single:		interval = SetAttackSingleTarget();		break;
			case AttackType.All:		interval = SetAttackAllTargets();		break;
			case AttackType.Range:		interval = SetAttackRangeTargets();		break;
			case AttackType.Range2:		interval = SetAttackRangeTargets2();	break;
			case AttackType.Range3:		interval = SetAttackRangeTargets3();	break;
			case AttackType.Totem:		interval = SetAttackTotem();			break;
			}
			// The previous type is recorded before the wait, but the previous step only after it,
			// which SetAttackSingleTarget compares against.
			m_PrevAttackType = m_CurrentAttackStep.m_AttackType;
			yield return new WaitForSeconds( interval );
			m_PrevAttackStep = m_CurrentAttackStep;
			
			// Checked after each interval, so a wipe ends the raid at most one interval late.
			if ( IsGameLose() ) {
				OnGameLose( false );
				yield break;
			}
		}
	}

	int GetPercentCurrentHp () {
		// Truncates, so 345 of 1000 HP gives 34.
		return (int)(((float)m_Hp / (float)m_HpMax) * 100f);
	}

	/// <summary>
	/// Picks a random living hero's index, or -1 when all are dead.
	/// </summary>
	void FindSingleTarget() {
		List<int> aliveHeroIndex = new List<int>();
		for ( int i = 0; i < m_HeroList.Count;  i++ ) {
			Hero hero = m_HeroList[i];
			if ( !hero.m_IsDead ) {
				aliveHeroIndex.Add(i);
			}
		}
		m_AttackSingleTargetIndex = (aliveHeroIndex.Count < 1) ? -1 : aliveHeroIndex[ UnityEngine.Random.Range( 0, aliveHeroIndex.Count ) ];
	}

	/// <summary>
	/// Keeps the same target across consecutive single attacks, and re-picks when coming from
	/// another type or when the step's HP threshold changed.
	/// </summary>
	float SetAttackSingleTarget () {
		if ( AttackType.Single != m_PrevAttackType ) {
			FindSingleTarget();
		}
		if ( null != m_PrevAttackStep ) {
			if ( m_CurrentAttackStep.m_AttackType == m_PrevAttackStep.m_AttackType && m_PrevAttackStep.m_AttackSize != m_CurrentAttackStep.m_AttackSize ) {
				FindSingleTarget();
			}
		}

		if ( -1 < m_AttackSingleTargetIndex ) { 
			Hero hero = m_HeroList[ m_AttackSingleTargetIndex ];
			// Re-picks until the chosen hero is alive or none is left; with -1 the break leaves a
			// dead hero, and the check below skips the attack.
			while( hero.m_IsDead ) {
				FindSingleTarget();
				if ( -1 < m_AttackSingleTargetIndex ) {
					hero = m_HeroList[ m_AttackSingleTargetIndex ];
				}
				else {
					break;
				}
			}

			if ( !hero.m_IsDead ) {
				StartCoroutine( AttackSingle_Col( hero ) );
			}
		}
		
		return m_CurrentAttackStep.m_AttackInterval;
	}

	IEnumerator AttackSingle_Col ( Hero hero ) {
		RENLAVO.Raid.TargetArrowControl arrowControl = BossRaidScene.Instance.GetTargetingArrowObject();
		arrowControl.SetTarget( hero.transform, new Vector3( 0, 1.5f, 0 ) );

		m_BossControl.PlayAttack1Animation();
		yield return new WaitForSeconds(2.0f);
		// Reads m_CurrentAttackStep after the two-second wait, so damage uses whichever step is
		// current at that moment. With an m_AttackHero of 120 and a multiplier of 1.5, the damage
		// is 180.
		int realDamage = (int)((float)m_CurrentAttackStep.m_AttackHero * m_CurrentAttackStep.m_AttackPointValue );
		OnAttack( hero, realDamage );

		StartCoroutine( ShowAttackSingle_Col( arrowControl ) );
	}

	/// <summary>
	/// The hit effect and the targeting arrow are pooled objects and are handed back to the scene
	/// after 0.8 seconds.
	/// </summary>
	IEnumerator ShowAttackSingle_Col( RENLAVO.Raid.TargetArrowControl arrowControl ) {
		Hero hero = m_HeroList[ m_AttackSingleTargetIndex ];

		AttackEffectControl effectObject = BossRaidScene.Instance.GetEffectObject( EffectNumber.Effect_8 );
		effectObject.transform.localPosition = hero.transform.localPosition;
		yield return new WaitForSeconds(0.8f);
		BossRaidScene.Instance.ReleaseEffectObject( EffectNumber.Effect_8, effectObject );
		BossRaidScene.Instance.ReleaseTargetingArrowObject( arrowControl );
	}
	public void ShowAttackAllEffect() {
		StartCoroutine(ShowAttackAll_Col());
	}

	IEnumerator ShowAttackAll_Col() 
	{
		AttackEffectControl effectObject = BossRaidScene.Instance.GetEffectObject( EffectNumber.Effect_6 );
		effectObject.transform.position = this.transform.position;
		yield return new WaitForSeconds(0.6f);
		
		BossRaidScene.Instance.ReleaseEffectObject( EffectNumber.Effect_6, effectObject );
	}

	float SetAttackAllTargets () {
		StartCoroutine( AttackAll_Col() );
		return m_CurrentAttackStep.m_AttackInterval;
	}

	/// <summary>
	/// Marks every living hero with an arrow, hits each hero still alive two seconds later with its
	/// own effect, then returns all pooled arrows and effects after 0.8 seconds.
	/// </summary>
	IEnumerator AttackAll_Col () {
		BossRaidScene bossScene 	= BossRaidScene.Instance;

		m_BossControl.PlayAttack3Animation();

		List<RENLAVO.Raid.TargetArrowControl> arrowList = new List<RENLAVO.Raid.TargetArrowControl>();
		for ( int i = 0; i < m_HeroList.Count; i++ ) {
			Hero hero = m_HeroList[ i ];
			if ( hero.m_IsDead ) {
				continue;
			}

			RENLAVO.Raid.TargetArrowControl arrowControl = BossRaidScene.Instance.GetTargetingArrowObject();
			arrowControl.SetTarget( hero.transform, new Vector3( 0, 1.5f, 0 ) );
			arrowList.Add( arrowControl );
		}

		yield return new WaitForSeconds(2.0f);

		List<AttackEffectControl> list = new List<AttackEffectControl>();
		for ( int i = 0; i < m_HeroList.Count; i++ ) {
			Hero hero = m_HeroList[ i ];
			if ( hero.m_IsDead ) {
				continue;
			}

			int realDamage = (int)((float)m_CurrentAttackStep.m_AttackHero * m_CurrentAttackStep.m_AttackPointValue );
			OnAttack( hero, realDamage );

			AttackEffectControl effectObject = bossScene.GetEffectObject( EffectNumber.Effect_8 );
			effectObject.transform.position = hero.transform.position + new Vector3( 0.0f, 0.0f, 0.0f );
			list.Add( effectObject );
		}

		ShowAttackAllEffect();

		yield return new WaitForSeconds(0.8f);

		for (int i = 0; i < arrowList.Count; i++)
		{
			BossRaidScene.Instance.ReleaseTargetingArrowObject(arrowList[i]);
		}
		arrowList.Clear();

		for ( int i = 0; i < list.Count; i++ ) {
			bossScene.ReleaseEffectObject( EffectNumber.Effect_8, list[i] );
		}
		list.Clear();
	}

	float SetAttackRangeTargets () {

		if ( m_CurrentAttackStep == null ) {
			return 1.0f;
		}

		StartCoroutine( AttackRange_Col( m_CurrentAttackStep ) );
		// The wait covers the warning and active phases plus the interval, so the next step starts
		// only after this area has finished.
		return m_CurrentAttackStep.m_AttackInterval + m_CurrentAttackStep.m_AttackTime + m_CurrentAttackStep.m_AlertEffectTime;
	}

	public AttackStep GetCurAttackRangeInfo() {
		return m_CurrentAttackStep;
	}

	/// <summary>
	/// The collider stays off during the warning and is on only for m_AttackTime, so the area
	/// damages only after the alert has played.
	/// </summary>
	IEnumerator AttackRange_Col ( AttackStep info ) {
		BossAlertEffectControl control = info.m_Area.GetComponent<BossAlertEffectControl>();
		control.SetCollider( false );
		info.m_Area.SetActive( true );
		control.StartAnim( info.m_AlertEffectTime );
		m_BossControl.PlayAttack2Animation();
		yield return new WaitForSeconds( info.m_AlertEffectTime );
		control.SetCollider( true );
		control.AttackAnim();
		yield return new WaitForSeconds( info.m_AttackTime );

		control.SetCollider( false );
		control.DestroyEffect();
		info.m_Area.SetActive( false );
	}
	
	float SetAttackRangeTargets2 () {

		if ( m_CurrentAttackStep == null ) {
			return 1.0f;
		}
		
		StartCoroutine( AttackRange_Col2( m_CurrentAttackStep ) );
		return m_CurrentAttackStep.m_AttackInterval;
	}

	/// <summary>
	/// All areas warn together. After the warning and a half-second wind-up, the areas strike one
	/// at a time, each on for m_AttackTime and then removed, before the boss returns to idle.
	/// </summary>
	IEnumerator AttackRange_Col2 ( AttackStep info ) {
		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.SetCollider( false );
			control.gameObject.SetActive( true );
			control.StartAnim( info.m_AlertEffectTime );
		}

		yield return new WaitForSeconds( info.m_AlertEffectTime );
		m_BossControl.PlayAttack4Animation();
		yield return new WaitForSeconds( 0.5f );

		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.DestroyEffectWarning();
		}

		// This wait sits inside the loop, so with three areas and an attack time of one second the
		// strikes take three seconds in total.
		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.SetCollider( true );
			control.AttackAnim();
			yield return new WaitForSeconds( info.m_AttackTime );

			control.SetCollider( false );
			control.DestroyEffect();
			control.gameObject.SetActive( false );
		}
		m_BossControl.PlayEndAttack4Animation();
	}

	
	float SetAttackRangeTargets3 () {
		
		if ( m_CurrentAttackStep == null ) {
			return 1.0f;
		}
		
		StartCoroutine( AttackRange_Col3( m_CurrentAttackStep ) );
		return m_CurrentAttackStep.m_AttackInterval;
	}
	
	/// <summary>
	/// Like AttackRange_Col2, except that areas switch on one after another and stay on until all
	/// are active, then are cleared together. With three areas and a one-second attack time, the
	/// first is live for three seconds and the last for one.
	/// </summary>
	IEnumerator AttackRange_Col3 ( AttackStep info ) {
		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.SetCollider( false );
			control.gameObject.SetActive( true );
			control.StartAnim( info.m_AlertEffectTime );
		}
		
		yield return new WaitForSeconds( info.m_AlertEffectTime );

		m_BossControl.PlayAttack4Animation();

		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.DestroyEffectWarning();
		}

		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.SetCollider( true );
			control.AttackAnim();
			yield return new WaitForSeconds( info.m_AttackTime );
		}
		for ( int i = 0; i < info.m_AreaStepList.Length; i ++ ) {
			BossAlertEffectControl control = info.m_AreaStepList[i].GetComponent<BossAlertEffectControl>();
			control.SetCollider( false );
			control.DestroyEffect();
			control.gameObject.SetActive( false );
		}
		m_BossControl.PlayEndAttack4Animation();
	}

	
	float SetAttackTotem () {
		if ( m_CurrentAttackStep == null ) {
			return 1.0f;
		}
		
		StartCoroutine( AttackTotem_Col( m_CurrentAttackStep ) );
		return m_CurrentAttackStep.m_AttackInterval;
	}
	
	/// <summary>
	/// Turning the shield off and on again restarts it before the totems are queued and the front
	/// one activated.
	/// </summary>
	IEnumerator AttackTotem_Col ( AttackStep info ) {
		List<Totem> totemTemp = new List<Totem>();
		Shield.gameObject.SetActive(false);
		Shield.gameObject.SetActive(true);
		yield return new WaitForSeconds(1.2f);

		foreach (Totem itemTotem in totemTemp)
			m_ActiveTotemQueue.Enqueue(itemTotem);
		m_ActiveTotemQueue.Peek().OnVitalize();
		// Removing the step means GetCurrentAttack never returns it again, so this attack fires
		// once.
		m_AttackStepList.Remove(info);
		yield return null;
	}

	/// <summary>
	/// Scans from the last entry down and returns the first step whose threshold is at or above the
	/// HP percent. With thresholds 100, 50 and 20 and 40 percent HP, it returns the 50 step.
	/// </summary>
	AttackStep GetCurrentAttack() {
		int hpPercent = GetPercentCurrentHp();
		for ( int i = m_AttackStepList.Count-1; i > -1; i-- ) {
			if ( m_AttackStepList[i].m_AttackSize >= hpPercent ) {
				return m_AttackStepList[i];
			}
		}
		return null;
	}
	/// <summary>
	/// Returns true when no hero is alive, including when the list is empty.
	/// </summary>
	bool IsGameLose () {
		for ( int i = 0; i < m_HeroList.Count; i++ ) {
			if ( !m_HeroList[i].m_IsDead ) {
				return false;
			}
		}
		return true;
	}
	/// <summary>
	/// Calls OnKillHero only for a hero already flagged dead.
	/// </summary>
	public void OnAttack( Hero hero, int attackPoint ) {
		if ( hero.m_IsDead ) {
			OnKillHero( hero );
		}
	}
	public void OnKillHero( Hero  hero ) {
		
	}
	/// <summary>
	/// Refreshes the gauge and shows a floating damage number on the boss; SetDamage calls this
	/// before setting m_IsDead, so the killing hit still shows its number.
	/// </summary>
	public void OnDamage( int damage, RaidHpControl.HpColor color,  RaidHpControl.Size size = RaidHpControl.Size.Big ) {
		m_HpBar.SetGuage( m_Hp, m_HpMax );
		m_HpBar.SetProgress( (float)m_Hp / (float)m_HpMax );

		RaidHpControl hpControl = InGameUIControl.Instance.GetHpControl();
		if ( hpControl != null && !m_IsDead ) {
			hpControl.SetText( -damage, this.transform, color, size );
			hpControl.StartHide();
		}
	}

	/// <summary>
	/// Plays the death animation and reports the win to the raid scene.
	/// </summary>
	public void OnGameWin() {
		m_BossControl.PlayDeathAnimation();
		BossRaidScene.Instance.OnGameWin();
	}
	
	IEnumerator Hide_Col() {
		yield return new WaitForSeconds(1.0f);
		this.gameObject.SetActive(false);
	}
	public void OnGameLose( bool isPlayerDeath ) {
		BossRaidScene.Instance.OnGameLose( isPlayerDeath );
	}

	public Transform GetBoneTransform (string boneName) {
		return m_BossControl.GetBoneTransform(boneName);
	}
}
