/*
 * Runs a boss raid scene: it spawns the boss when none is present, builds object pools for
 * warnings, range attacks, tombs, numbered boss effects and hero skill effects, and hands them out
 * through the static Instance as paired Get and Release calls. A fever gauge fills while the mouse
 * button is held and through SetAmountGauge. The hero and cart slot callbacks spend that gauge,
 * and the cart slot pushes a speed-up skill onto the Cart. Start creates the raid and keeps the
 * cart colliders off briefly. The win and lose calls put the cart into its end state before a
 * timed DecrementPostion step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.State;
using CartState = RENLAVO.State.CartState;
using RENLAVO.Skill;

public class BossRaidScene : BaseSceneBehaviour {
    public enum PointGaugeType {
        StartPoint,
        EndCyclePoint,
        EndReversePoint,
        WayPoint,
        StopPoint,
    }

    [System.Serializable]
    public class GauageSystem {
        public bool UsePointGauge;

        public PointGaugeType GaugeType;

        /// <summary>
        /// Seconds the button must be held before the gauge starts filling; UpdageGuage compares
        /// m_HoldCountSec against it.
        /// </summary>
        public float m_TouchHoldSec;
        public int m_FeverGuageAmount;
        public int m_FeverPointGuageAmount;
        public int m_FeverGuageMax;

        [HideInInspector]
        public int m_FeverGuageValue;

        [HideInInspector]
        public float m_HoldCountSec;
        [HideInInspector]
        public float m_RunngngCountSec;

        /// <summary>
        /// When false, UpdageGuage returns immediately, so holding stops filling; SetAmountGauge
        /// still adds points.
        /// </summary>
        public bool UseCurrentGauge = true;

        /// <summary>
        /// Fill fraction for a slider, e.g. a value of 50 with a max of 100 gives 0.5.
        /// </summary>
        public float GetSlideValue() {
            return (float)m_FeverGuageValue / (float)m_FeverGuageMax;
        }

        /// <summary>
        /// Adds one hold tick and clamps at the max: with an amount of 10, a max of 100 and a value
        /// of 95, the result is 100, not 105.
        /// </summary>
        public void Amount() {
            m_FeverGuageValue += m_FeverGuageAmount;
            if (m_FeverGuageValue > m_FeverGuageMax) {
                m_FeverGuageValue = m_FeverGuageMax;
            }
        }

        /// <summary>
        /// Same clamp as Amount but uses the per-point amount; reached through SetAmountGauge.
        /// </summary>
        public void AmountPointGauge() {
            m_FeverGuageValue += m_FeverPointGuageAmount;
            if (m_FeverGuageValue > m_FeverGuageMax) {
                m_FeverGuageValue = m_FeverGuageMax;
            }
        }
    }

    [System.Serializable]
    public class SkillCart {
        /// <summary>
        /// Gauge cost of the cart slot. SkillTime sets both the slot lock length and the
        /// SkillSpeedUp duration, and FeverSpeed is passed to SkillSpeedUp.
        /// </summary>
        public int FeverPoint;

        public float FeverSpeed;
        public float SkillTime;
    }

    [System.Serializable]
    public class SkillWarrior {
        /// <summary>
        /// OnSlotHeroCallback reads FeverPoint and SkillTime as the cost and lock time of a warrior
        /// slot, and reads the same pair on the archer and wizard settings.
        /// </summary>
        public int FeverPoint;

        public float SkillTime;
        public float ArmorRatio;
    }

    [System.Serializable]
    public class SkillArcher {
        public int FeverPoint;

        public float SkillTime;
        public int FeverAttackPoint;
    }

    [System.Serializable]
    public class SkillWizzard {
        public int FeverPoint;

        public float SkillTime;
    }

    /// <summary>
    /// Set only by the first Awake, exposed as Instance and cleared in OnDestroy.
    /// </summary>
    private static BossRaidScene m_instance;

    private ObjectPool<RangeEffectControl> m_EffectWarningPool;
    private ObjectPool<RangeEffectControl> m_EffectRangeAttackPool;
    private ObjectPool<AuroraEffectControl> m_SkillAuroraPool;
    private ObjectPool<AttackEffectControl> m_SkillShieldPool;
    private ObjectPool<AttackEffectControl> m_SkillArrowPool;
    private ObjectPool<AttackEffectControl> m_SkillArrowEffectPool;
    private ObjectPool<AttackEffectControl> m_SkillWindPool;
    private ObjectPool<RENLAVO.Raid.TargetArrowControl> m_TargetArrowPool;

    private ObjectPool<TombControl> m_TombPool;

    /// <summary>
    /// One pool per registered EffectNumber, filled in Awake from bossEffect in array order.
    /// </summary>
    private Dictionary<EffectNumber, ObjectPool<AttackEffectControl>> m_AttackEffectDic = new Dictionary<EffectNumber, ObjectPool<AttackEffectControl>>();
    /// <summary>
    /// Prefabs for the numbered boss effects; Awake reads indices 0 to 14.
    /// </summary>
    public GameObject[] bossEffect = new GameObject[15];

    /// <summary>
    /// When true, Awake skips spawning a boss.
    /// </summary>
    public bool isTestScene = false;

    public UILabel itemCountLabel;

    public GameObject warningEffect;
    public GameObject rangeAttackEffect;

    public GameObject tomb;
    public GameObject auraSkill;
    public GameObject shiledSkill;
    public GameObject arrowSkill;
    public GameObject arrowEffect;
    public GameObject wind;
    public GameObject bossTargetArrow;

    [Header("게이지 시스템")]
    public GauageSystem m_GauageSystem;

    [Header("특수 능력")]
    public SkillCart m_SkillCart;
    public SkillWarrior m_SkillWarrior;
    public SkillArcher m_SkillArcher;
    public SkillWizzard m_SkillWizzard;

    [Header("용사공격 계수")]
    public float fAtkCoef;

    public static BossRaidScene Instance {
        get {
            return m_instance;
        }
    }

    private int iInitItemCount { get; set; }

    /// <summary>
    /// Shown on itemCountLabel; DecreaseItem lowers it by one with no lower bound.
    /// </summary>
    public int iItemCount {
        get;
        private set;
    }

    private Cart m_Cart;

    private void OnDestroy() {

        HeroObjectManager.Instance.DestroyHeroes();

        m_instance = null;
    }

    private void Awake() {

        // A later instance keeps running but cannot be reached through Instance.
        if (m_instance == null) {
            m_instance = this;
        }

        // Outside test scenes a boss is created only when no object tagged BossMonster exists. It
        // uses the first prefab loaded from the Resources folder BossMonster, is parented under
        // MonsterRoot and is then moved to a fixed world position.
        if (!isTestScene) {
            if (GameObject.FindGameObjectWithTag("BossMonster") == null) {
                GameObject boss = Instantiate(Resources.LoadAll<GameObject>("BossMonster")[0], new Vector3(0, 0), Quaternion.identity);
                boss.transform.parent = GameObject.FindGameObjectWithTag("MonsterRoot").transform;
                boss.transform.position = new Vector3(12.0f, 7.48f);
            }
        }

        // Requires an object tagged Player that carries a Cart; the collider, skill and result
        // methods all use m_Cart.
        m_Cart = GameObject.FindGameObjectWithTag("Player").GetComponent<Cart>();

        // With no warning prefab no pool is built, so the Get and Release methods below must not
        // be called in that setup.
        if (warningEffect == null) {
            SetItemCount();
            return;
        }

        m_EffectWarningPool = new ObjectPool<RangeEffectControl>(warningEffect, transform, 50, 100);
        m_EffectRangeAttackPool = new ObjectPool<RangeEffectControl>(rangeAttackEffect, transform, 50, 500);
        m_TombPool = new ObjectPool<TombControl>(tomb, transform, 5, 40);

        // Array indices 0 to 14 map in this order onto the listed EffectNumber keys; the last five
        // pools get smaller counts.
        m_AttackEffectDic.Add(EffectNumber.Effect_1, new ObjectPool<AttackEffectControl>(bossEffect[0], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_2, new ObjectPool<AttackEffectControl>(bossEffect[1], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_3, new ObjectPool<AttackEffectControl>(bossEffect[2], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_4, new ObjectPool<AttackEffectControl>(bossEffect[3], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_5, new ObjectPool<AttackEffectControl>(bossEffect[4], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_6, new ObjectPool<AttackEffectControl>(bossEffect[5], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_7, new ObjectPool<AttackEffectControl>(bossEffect[6], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_8, new ObjectPool<AttackEffectControl>(bossEffect[7], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_9, new ObjectPool<AttackEffectControl>(bossEffect[8], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_10, new ObjectPool<AttackEffectControl>(bossEffect[9], transform, 5, 40));
        m_AttackEffectDic.Add(EffectNumber.Effect_11, new ObjectPool<AttackEffectControl>(bossEffect[10], transform, 1, 5));
        m_AttackEffectDic.Add(EffectNumber.Effect_12, new ObjectPool<AttackEffectControl>(bossEffect[11], transform, 1, 5));
        m_AttackEffectDic.Add(EffectNumber.Effect_14, new ObjectPool<AttackEffectControl>(bossEffect[12], transform, 1, 5));
        m_AttackEffectDic.Add(EffectNumber.Effect_15, new ObjectPool<AttackEffectControl>(bossEffect[13], transform, 1, 5));
        m_AttackEffectDic.Add(EffectNumber.Effect_16, new ObjectPool<AttackEffectControl>(bossEffect[14], transform, 1, 5));

        m_SkillAuroraPool = new ObjectPool<AuroraEffectControl>(auraSkill, transform, 5, 10);
        m_SkillShieldPool = new ObjectPool<AttackEffectControl>(shiledSkill, transform, 5, 10);
        m_SkillArrowPool = new ObjectPool<AttackEffectControl>(arrowSkill, transform, 5, 10);
        m_SkillArrowEffectPool = new ObjectPool<AttackEffectControl>(arrowEffect, transform, 5, 10);
        m_SkillWindPool = new ObjectPool<AttackEffectControl>(wind, transform, 1, 2);

        m_TargetArrowPool = new ObjectPool<RENLAVO.Raid.TargetArrowControl>(bossTargetArrow, transform, 1, 5);

        SetItemCount();
    }

    public override void Start() {

        base.Start();

        StageManager.Instance.CreateRaid(StageManager.RaidLevel.Low);
        itemCountLabel.text = "ItemCount : " + iItemCount;

        // Cart colliders stay off until ShowStart_Col finishes, so nothing collides with the cart
        // during the first 0.1 s.
        SetCartCollider(false);
        StartCoroutine(ShowStart_Col());
    }

    public void SetCartCollider(bool isActive) {
        if (m_Cart == null) {
            return;
        }

        BoxCollider2D[] cols = m_Cart.transform.GetComponentsInChildren<BoxCollider2D>();

        foreach (BoxCollider2D col in cols) {
            col.enabled = isActive;
        }
    }

    private IEnumerator ShowStart_Col() {

        // Uses a real-time wait, so this finishes even when Time.timeScale is 0; the scale is then
        // set back to 1.
        yield return new WaitForSecondsRealtime(0.1f);

        Time.timeScale = 1.0f;
        SetCartCollider(true);
    }

    /// <summary>
    /// Reuses the target's TweenPosition or adds one. ResetToBeginning followed by PlayForward
    /// restarts it from f, so calling this on a running tween starts it over rather than continuing
    /// it.
    /// </summary>
    private TweenPosition SetTweenPosition(GameObject target, Vector3 f, Vector3 t, float startDealy, float duration) {
        TweenPosition tp = target.GetComponent<TweenPosition>();

        if (tp == null) {
            tp = target.AddComponent<TweenPosition>();
        }

        tp.from = f;
        tp.to = t;
        tp.delay = startDealy;
        tp.duration = duration;

        tp.ResetToBeginning();
        tp.PlayForward();

        return tp;
    }

    /// <summary>
    /// Spends the gauge for a living hero's slot. The hero class picks the cost and lock time, and
    /// a cost above the current value changes nothing: with a value of 30 and a cost of 40, the
    /// gauge and the slot stay as they are. A class outside the three cases costs 0 with a lock
    /// time of 0.
    /// </summary>
    private void OnSlotHeroCallback(object infoObj, object controlObj) {
        Hero heroInfo = infoObj as Hero;
        if (heroInfo.m_IsDead) {
            return;
        }

        int gauge = 0;
        float skillTime = 0.0f;
        switch (heroInfo.m_Class) {
            case HeroClassType.Warrior:
                gauge = m_SkillWarrior.FeverPoint;
                skillTime = m_SkillWarrior.SkillTime;
                break;
            case HeroClassType.Archer:
                gauge = m_SkillArcher.FeverPoint;
                skillTime = m_SkillArcher.SkillTime;
                break;
            case HeroClassType.Wizard:
                gauge = m_SkillWizzard.FeverPoint;
                skillTime = m_SkillWizzard.SkillTime;
                break;
        }

        if (gauge > m_GauageSystem.m_FeverGuageValue) {
            return;
        }

        m_GauageSystem.m_FeverGuageValue -= gauge;

        RaidGaugePopupHeroItemControl itemControl = controlObj as RaidGaugePopupHeroItemControl;
        itemControl.StartLock(skillTime, 0.0f);
    }

    /// <summary>
    /// Uses the same cost check as the hero slot. It then locks the slot for SkillTime and pushes a
    /// SkillSpeedUp, built from the cart, SkillTime and FeverSpeed, onto the cart.
    /// </summary>
    private void OnSlotCartCallback(object controlObj) {
        if (m_SkillCart.FeverPoint > m_GauageSystem.m_FeverGuageValue) {
            return;
        }
        m_GauageSystem.m_FeverGuageValue -= m_SkillCart.FeverPoint;

        RaidGaugePopupCartItemControl itemControl = controlObj as RaidGaugePopupCartItemControl;
        itemControl.StartLock(m_SkillCart.SkillTime);

        SkillSpeedUp skill = new SkillSpeedUp();
        skill.Init(m_Cart, m_SkillCart.SkillTime, m_SkillCart.FeverSpeed);

        m_Cart.PushSkill(skill);
    }

    private void Update() {
        UpdageGuage();
    }

    /// <summary>
    /// A press resets the hold timer and primes the run timer at 1. While the button is held,
    /// frames add to the hold timer until it reaches m_TouchHoldSec. From the next frame the run
    /// timer grows, and each time it reaches 1 it resets to 0 and Amount fires. With m_TouchHoldSec
    /// at 0.5, the first fill comes just after 0.5 s, then one every second. Releasing the button
    /// stops filling.
    /// </summary>
    private void UpdageGuage() {
        if (!m_GauageSystem.UseCurrentGauge) {
            return;
        }
        if (Input.GetMouseButtonDown(0)) {
            m_GauageSystem.m_HoldCountSec = 0;
            m_GauageSystem.m_RunngngCountSec = 1.0f;
        }
        if (Input.GetMouseButton(0)) {
            if (m_GauageSystem.m_HoldCountSec >= m_GauageSystem.m_TouchHoldSec) {
                m_GauageSystem.m_RunngngCountSec += Time.deltaTime;
                if (m_GauageSystem.m_RunngngCountSec >= 1.0f) {
                    m_GauageSystem.m_RunngngCountSec = 0.0f;
                    m_GauageSystem.Amount();
                }
            }
            else {
                m_GauageSystem.m_HoldCountSec += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Adds the per-point amount directly, bypassing the hold timing and the UseCurrentGauge check.
    /// </summary>
    public void SetAmountGauge() {
        m_GauageSystem.AmountPointGauge();
    }

    public void DecreaseItem() {
        iItemCount--;
        itemCountLabel.text = "ItemCount : " + iItemCount;
    }

    public AuroraEffectControl GetSkillAurora() {
        return m_SkillAuroraPool.GetObject();
    }

    public void ReleaseSkillAurora(AuroraEffectControl control) {
        m_SkillAuroraPool.ReleaseObject(control);
    }

    public AttackEffectControl GetSkillShield() {
        return m_SkillShieldPool.GetObject();
    }

    public void ReleaseSkillShield(AttackEffectControl control) {
        m_SkillShieldPool.ReleaseObject(control);
    }

    public AttackEffectControl GetSkillArrow() {
        return m_SkillArrowPool.GetObject();
    }

    public void ReleaseSkillArrow(AttackEffectControl control) {
        m_SkillArrowPool.ReleaseObject(control);
    }

    public AttackEffectControl GetSkillArrowEffect() {
        return m_SkillArrowEffectPool.GetObject();
    }

    public void ReleaseSkillArrowEffect(AttackEffectControl control) {
        m_SkillArrowEffectPool.ReleaseObject(control);
    }

    public AttackEffectControl GetSkillWind() {
        return m_SkillWindPool.GetObject();
    }

    public void ReleaseSkillWind(AttackEffectControl control) {
        m_SkillWindPool.ReleaseObject(control);
    }

    public TombControl GetTomb() {
        return m_TombPool.GetObject();
    }

    public void ReleaseTomb(TombControl tomb) {
        m_TombPool.ReleaseObject(tomb);
    }

    public RangeEffectControl GetWarningObject() {
        return m_EffectWarningPool.GetObject();
    }

    public void ReleaseWarningObject(RangeEffectControl control) {
        m_EffectWarningPool.ReleaseObject(control);
    }

    public RangeEffectControl GetRangeAttackObject() {
        return m_EffectRangeAttackPool.GetObject();
    }

    public void ReleaseRangeAttackObject(RangeEffectControl control) {
        m_EffectRangeAttackPool.ReleaseObject(control);
    }

    /// <summary>
    /// Returns null for an EffectNumber that Awake did not register, so callers must handle null.
    /// </summary>
    public AttackEffectControl GetEffectObject(EffectNumber num) { 
        if (!m_AttackEffectDic.ContainsKey(num)) {
            return null;
        }

        return m_AttackEffectDic[num].GetObject();
    }

    /// <summary>
    /// A release under an unregistered number is ignored.
    /// </summary>
    public void ReleaseEffectObject(EffectNumber num, AttackEffectControl control) {
        if (!m_AttackEffectDic.ContainsKey(num)) {
            return;
        }

        m_AttackEffectDic[num].ReleaseObject(control);
    }

    public void OnGameWin() {
        StartCoroutine(ShowResult_Win());
    }

    /// <summary>
    /// isPlayerDeath picks the lose path. Player death waits 1 s; heroes' death also stops the
    /// cart, plays the fail animation and waits 1.5 s.
    /// </summary>
    public void OnGameLose(bool isPlayerDeath) {
        if (isPlayerDeath) {
            StartCoroutine(ShowResultLose_PlayerDie());
        }
        else {
            StartCoroutine(ShowResultLose_HeroesDie());
        }
    }

    public RENLAVO.Raid.TargetArrowControl GetTargetingArrowObject() {
        return m_TargetArrowPool.GetObject();
    }

    public void ReleaseTargetingArrowObject(RENLAVO.Raid.TargetArrowControl control) {
        m_TargetArrowPool.ReleaseObject(control);
    }

    /// <summary>
    /// Marks the cart victorious and the boss dead. After 3.5 s of scaled time it runs
    /// DecrementPostion and then saves the raid stage info.
    /// </summary>
    private IEnumerator ShowResult_Win() {
        m_Cart.ChangeState(CartState.State.Victory);
        m_Cart.m_IsBossDead = true;
        m_Cart.SetSuccessAnim();
        yield return new WaitForSeconds(3.5f);

        GameInfoManager gameInfo = GameInfoManager.Instance;

        DecrementPostion();

        gameInfo.SaveRaidStageInfo();
    }

    private IEnumerator ShowResultLose_PlayerDie() {
        m_Cart.ChangeState(CartState.State.Death);

        yield return new WaitForSeconds(1.0f);

        DecrementPostion();
    }

    private IEnumerator ShowResultLose_HeroesDie() {
        m_Cart.ChangeState(CartState.State.Death);
        m_Cart.m_KeepMoving = false;
        m_Cart.SetFailAnim();

        yield return new WaitForSeconds(1.5f);
        DecrementPostion();
    }

    public void ShowArrowEffect(Vector3 bossPos) {
        StartCoroutine(ShowArrowEffect_Col(bossPos));
    }

    /// <summary>
    /// Places the pooled arrow effect at bossPos and returns it to its pool after 0.5 s of scaled
    /// time.
    /// </summary>
    private IEnumerator ShowArrowEffect_Col(Vector3 bossPos) {
        AttackEffectControl control = GetSkillArrowEffect();
        control.transform.position = bossPos;
        yield return new WaitForSeconds(0.5f);
        Instance.ReleaseSkillArrowEffect(control);
    }

    private void SetItemCount() {

    }

    public void DecrementPostion() {

    }
}
