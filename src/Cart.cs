/*
 * Drives the player cart along an ordered list of scene waypoints, and handles its health, its
 * collisions with heroes and monsters, and the end of the stage in each game mode. Awake caches
 * components, Start calls Init and then loads HP, speed and artifact values from the dungeon data.
 * A state machine is ticked from Update, and each movement tick snaps the cart to a waypoint on
 * arrival and hands off to a per-mode arrival routine. That routine picks the next target, idles,
 * or ends the stage. Monster hits route through SetDamage and the Function1–7 artifact rolls,
 * which can reduce damage, evade, revive or grant invincibility. The bool flags m_ArrivedWayPoint,
 * m_bBlinkMode, m_bReviveMode, m_IsDie and m_IsCartControl are shared by the movement code, the
 * trigger callbacks and the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.State;
using CartState = RENLAVO.State.CartState;
using RENLAVO.Skill;

public class Cart : MonoBehaviour
{
    /// <summary>
    /// Current movement speed used by every movement step. Blink_Col lowers it temporarily, and
    /// Function3 and the data loaders raise or replace it; m_nOriginSpeed holds the value it is
    /// restored to.
    /// </summary>
    [HideInInspector]
    public HerculesVar<float> m_MoveSpeed = 0;

    const string HeroTag = "Hero";
    const string MonsterTag = "Monster";
    const string BossMonsterTag = "BossMonster";
    const string BossRangeAttackTag = "BossRangeAttack";

    const string StartPointTag = "StartPoint";
    const string StopPointTag = "StopPoint";
    const string EndPointTag = "EndPoint";
    const string WayPointTag = "WayPoint";
    const string EndReversePointTag = "EndReversePoint";
    const string EndCyclePointTag = "EndCyclePoint";
    const string WayPointRootRag = "WayPointRoot";

    [SerializeField]
    private FollowCartCamera m_Camera;

    [SerializeField]
    private HpBar m_HpBar;

    [SerializeField]
    private Renderer m_CartBoneRenderer;

    [SerializeField]
    private GameObject m_StopPointEff;

    private Transform m_Transform;
    /// <summary>
    /// State machine whose current state is swapped through ChangeState and ticked once per frame
    /// in Update while the cart is alive.
    /// </summary>
    private StateMachine<Cart, CartState.State> m_Machine;
    private CartControl m_CartControl;
    public float m_TouchTime { get; private set; }

    /// <summary>
    /// Maximum HP and the denominator for the HP bar fill. Function1 can raise it at start.
    /// </summary>
    HerculesVar<int> m_HpMax = 0;
    public HerculesVar<float> m_nOriginSpeed { get; private set; }
    public HerculesVar<int> m_nHp { get; private set; }

    /// <summary>
    /// Index of the waypoint the cart last reached; m_TargetIndex is the one it is heading to. The
    /// cart is standing on a waypoint when the two are equal.
    /// </summary>
    public int m_WayIndex { get; private set; }
    public int m_TargetIndex { get; private set; }

    /// <summary>
    /// True while a revive is pending or playing. CollisionMonster ignores hits and StepSound_Col
    /// stays silent while it is set.
    /// </summary>
    public bool m_bReviveMode { get; private set; }
    /// <summary>
    /// True while the post-hit blink runs. It blocks further monster hits until Blink_Col sees the
    /// target reached, or until a later waypoint arrival clears it.
    /// </summary>
    public bool m_bBlinkMode { get; private set; }

    Vector3 m_MoveDir;
    Color m_OriginColor;
    /// <summary>
    /// Set while a hero collision is being processed. The Raid and Tomb trigger paths use it to
    /// avoid starting a second CollisionHero.
    /// </summary>
    public bool m_IsCartControl { get; private set; }
    /// <summary>
    /// When true, GetCurWayList returns the reversed waypoint list. RaidProgess switches it at
    /// StartPoint and EndReversePoint tags.
    /// </summary>
    public bool m_IsReserveWayPoint { get; private set; }
    public bool m_IsLookAtRight { get; private set; }
    public bool m_IsDie { get; private set; }

    /// <summary>
    /// Waypoints in the child order of the WayPointRoot object. m_ReserveWayPointList holds the
    /// same transforms in reverse order.
    /// </summary>
    [SerializeField] List<Transform> m_WayPointList = new List<Transform>();
    [SerializeField] List<Transform> m_ReserveWayPointList = new List<Transform>();
    /// <summary>
    /// Hero id of the last hero met in Raid mode. OnTriggerExit2D resets it to -1 so the same hero
    /// can be met again after leaving.
    /// </summary>
    int m_IsMeetHeroId = 0;
    public bool m_ArrivedWayPoint { get; private set; }
    public bool m_KeepMoving { get; set; }
    public bool m_IsBossDead { get; set; }

    /// <summary>
    /// m_function1 to m_function7 must stay public properties with exactly these names.
    /// SetCartInfo, SetTombCartInfo and SetFuntionValue assign them by reflection using the name
    /// "m_function" followed by a number, and Type.GetProperty(string) only finds public
    /// properties.
    /// </summary>
    HerculesVar<float> m_privateFunction1 = 0;
    public float m_function1
    {
        get { return m_privateFunction1; }
        set { m_privateFunction1 = value; }
    }

    HerculesVar<float> m_privateFunction2 = 0;
    public float m_function2
    {
        get { return m_privateFunction2; }
        set { m_privateFunction2 = value; }
    }

    HerculesVar<float> m_privateFunction3 = 0;
    public float m_function3
    {
        get { return m_privateFunction3; }
        set { m_privateFunction3 = value; }
    }
    HerculesVar<float> m_privateFunction4 = 0;
    public float m_function4
    {
        get { return m_privateFunction4; }
        set { m_privateFunction4 = value; }
    }
    HerculesVar<float> m_privateFunction5 = 0;
    public float m_function5
    {
        get { return m_privateFunction5; }
        set { m_privateFunction5 = value; }
    }
    HerculesVar<float> m_privateFunction6 = 0;
    public float m_function6
    {
        get { return m_privateFunction6; }
        set { m_privateFunction6 = value; }
    }
    HerculesVar<float> m_privateFunction7 = 0;
    public float m_function7
    {
        get { return m_privateFunction7; }
        set { m_privateFunction7 = value; }
    }

    /// <summary>
    /// Wind effect borrowed from BossRaidScene the first time a SpeedUp skill is pushed. After that
    /// it is only shown or hidden.
    /// </summary>
    AttackEffectControl m_WindEffect;
    /// <summary>
    /// Active skills, updated every frame. A skill is dropped once its m_IsActive becomes false.
    /// </summary>
    List<RENLAVO.Skill.Skill> m_SkillList = new List<RENLAVO.Skill.Skill>();
    List<Vector3> m_MonsterStopList = new List<Vector3>();


    #region Unity

    /// <summary>
    /// Caches components before Start. The tint colour is read here, before any blink changes it,
    /// so Blink_Col can restore the original.
    /// </summary>
    void Awake()
    {
        m_WindEffect = null;
        m_CartControl = gameObject.GetComponent<CartControl>();

        m_Machine = new StateMachine<Cart, CartState.State>(this);

        m_Transform = transform;
        m_Camera = null;
        if (m_Camera == null)
        {
            m_Camera = Camera.main.gameObject.AddComponent<FollowCartCamera>();
        }

        // The HP bar is found by object name and told to follow the cart 80 units above it.
        if (m_HpBar == null)
        {
            m_HpBar = GameObject.Find("HpBar").GetComponent<HpBar>();
            m_HpBar.SetTarget(m_Transform, new Vector3(0, 80, 0));
        }

        m_nOriginSpeed = m_MoveSpeed;
        m_OriginColor = m_CartBoneRenderer.material.GetColor("_TintColor");

        if (m_StopPointEff == null)
        {
            m_StopPointEff = GameObject.Find("Effect_objUi01");
        }
    }

    /// <summary>
    /// Init resets the cart to defaults first, then mode-specific data overwrites HP, speed and
    /// artifact values. Init's ShowArtifactValue coroutine waits 0.2s, so it reads the values
    /// loaded here rather than the defaults.
    /// </summary>
    void Start()
    {
        Init();

        if (StageManager.Instance.m_GameMode == StageManager.GameMode.InGame)
        {
            SetCartInfo(DungeonController.gameData);
        }
        else if (StageManager.Instance.m_GameMode == StageManager.GameMode.Tomb)
        {
            SetTombCartInfo(DungeonController.tombData);
        }

        // Marks the cart as standing still, so StepSound_Col stays silent and TestLoopMove may
        // start it.
        m_ArrivedWayPoint = true;

        StartCoroutine(StepSound_Col());

        if (ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON)
        {
            StartCoroutine(TestLoopMove());
        }
    }

    /// <summary>
    /// Test loop that starts the cart again one second after each stop, so it drives through the
    /// whole route without input.
    /// </summary>
    System.Collections.IEnumerator TestLoopMove()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);

            if (m_ArrivedWayPoint == true)
            {
                StartMoving();
            }
        }
    }

    /// <summary>
    /// Rebuilds the waypoint lists, places the cart on the first one, and applies the default HP
    /// and speed from CharController. Cheat mode replaces the speed with 11 and disables the
    /// MonsterCollider child, so monsters can no longer hit the cart.
    /// </summary>
    public void Init()
    {
        DDDebug.Log("Init Cart");

        InitWayPoint();
        GoToFirstWayPoint();

        if (m_StopPointEff != null && m_StopPointEff.GetComponent<TileEffectControl>() != null)
        {
            m_StopPointEff.GetComponent<TileEffectControl>().SetTileEffect(TileEffectControl.TileEffectType.Blue);
        }
        CharController charController = new CharController();
        m_nOriginSpeed = m_MoveSpeed = charController.Speed;
        m_HpMax = charController.HP;
        m_nHp = charController.HP;

        if (ConfigManager.Instance.IsCheatMode == ConfigManager.SWITCH.ON)
        {
            gameObject.transform.Find("MonsterCollider").gameObject.SetActive(false); ;
            m_nOriginSpeed = m_MoveSpeed = 11f;
        }
        // Started by name, so it could also be stopped by name. Its 0.2s delay is what lets Start
        // load artifact data first.
        StartCoroutine("ShowArtifactValue");
    }

    void OnEnable()
    {
    }

    void OnDestroy()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Nothing runs after death; the Death state set by OnDie is never ticked.
    /// </summary>
    void Update()
    {
        if (m_IsDie)
        {
            return;
        }

        m_Machine.Update();

        // Iterates backwards so RemoveAt does not shift an element that has not been visited yet.
        // Any expiring skill hides the wind effect, whatever its type.
        for (int i = m_SkillList.Count - 1; i > -1; i--)
        {
            m_SkillList[i].Update();
            if (m_SkillList[i].m_IsActive == false)
            {
                DDDebug.Log("m_SkillList.RemoveAt ");
                m_SkillList.RemoveAt(i);
                if (m_WindEffect != null)
                {
                    m_WindEffect.gameObject.SetActive(false);
                }
            }
        }

        if (m_WindEffect != null && m_WindEffect.gameObject.activeSelf == true)
        {
            m_WindEffect.transform.position = m_Transform.position + new Vector3(0.0f, 0.2f, 0.0f);
        }

        // Sorting order is the negated y position times ten, rounded away from zero. y = 1.25
        // gives 12.5, then 13, then -13, so a cart lower on screen draws in front.
        m_CartBoneRenderer.sortingOrder = -(int)Math.Round((double)(this.transform.position.y * 10), MidpointRounding.AwayFromZero);
    }

    #endregion

    #region Function

    /// <summary>
    /// Called when the player sends the cart on. m_ArrivedWayPoint is cleared first because
    /// FindNextTargetPoint returns early while it is set. m_TouchTime feeds the 0.05s grace window
    /// in IsIgnoreHero.
    /// </summary>
    public void StartMoving()
    {
        m_ArrivedWayPoint = false;
        m_TouchTime = Time.realtimeSinceStartup;

        if (m_bReviveMode == false || m_bBlinkMode == false)
        {
            FindNextTargetPoint();
        }

        SetMoveState();
    }

    public void StartIdle()
    {
    }

    /// <summary>
    /// Collects the direct children of the object tagged WayPointRoot in hierarchy order, then
    /// builds the reversed copy used for backward Raid runs. With 4 children A,B,C,D, the reserve
    /// list is D,C,B,A.
    /// </summary>
    void InitWayPoint()
    {
        GetCurWayList().Clear();
        m_ReserveWayPointList.Clear();
        var parent = GameObject.FindGameObjectWithTag(WayPointRootRag).transform;

        foreach (Transform currentTrans in parent)
        {
            GetCurWayList().Add(currentTrans);
            m_ReserveWayPointList.Add(currentTrans);
        }
        m_ReserveWayPointList.Reverse();
    }

    /// <summary>
    /// Full reset to the route start: flags cleared, HP refilled, Idle state, both indices 0, cart
    /// on waypoint 0, and all heroes unvisited. It also moves the stop marker to the next stop at
    /// or after index 1 and faces the cart right.
    /// </summary>
    public void GoToFirstWayPoint()
    {
        m_KeepMoving = false;
        m_ArrivedWayPoint = true;
        m_bReviveMode = false;
        m_bBlinkMode = false;

        m_nHp = (int)m_HpMax;
        m_HpBar.SetProgress(1.0f);

        ChangeState(CartState.State.Idle);
        m_MoveDir = Vector3.zero;
        m_IsDie = false;

        int index = 0;
        m_TargetIndex = index;
        m_WayIndex = index;

        // An empty waypoint list leaves the position untouched.
        if (GetCurWayList().Count > 0)
        {
            m_Transform.localPosition = GetCurrentWayPoint();
        }

        if (StageManager.Instance.m_GameMode == StageManager.GameMode.InGame || StageManager.Instance.m_GameMode == StageManager.GameMode.Tomb)
        {
            m_Camera.ResetPosition();
        }

        SetLeaveAllHeroes();

        ShowStopPointEffect(1);
        LookAtSide(1);

    }

    public void SetMoveState()
    {
        ChangeState(CartState.State.Run);
        m_CartControl.PlayWalkAnimation();
    }

    /// <summary>
    /// Advances the target by one, clamped to the last index. With 5 waypoints a target of 4 stays
    /// 4, and the arrival code then treats reaching index 4 as the end. Does nothing while the cart
    /// is marked as arrived.
    /// </summary>
    public void FindNextTargetPoint()
    {
        if (m_ArrivedWayPoint == true) { return; }

        m_TargetIndex += 1;

        if (m_TargetIndex > GetCurWayList().Count - 1)
        {
            m_TargetIndex = GetCurWayList().Count - 1;
        }

        LookAtSide(GetLookAtForward());
    }

    /// <summary>
    /// A target outside the list, such as the -1 set at an EndCyclePoint, counts as arrived.
    /// </summary>
    public bool GetIsArrivedTargetPoint()
    {
        if ((m_TargetIndex < 0) || (m_TargetIndex >= GetCurWayList().Count))
        {
            return true;
        }

        return m_WayIndex == m_TargetIndex;
    }

    /// <summary>
    /// One movement tick: face along the segment that follows the target, step toward the target,
    /// then let the camera follow. In Raid mode it stops once the boss is dead.
    /// </summary>
    public void MoveProcess()
    {
        if (m_IsDie)
        {
            return;
        }

        if (m_IsBossDead && StageManager.Instance.m_GameMode == StageManager.GameMode.Raid)
            return;

        LookAtSide(GetLookAtNext());

        UpdateMoving();
        UpdateNavigation();
    }

    /// <summary>
    /// Steps toward the target at m_MoveSpeed. It counts as arrival when the step would pass the
    /// target, because the direction from the new position to the target then points backwards and
    /// the dot product is ≤ 0. It also counts when the new position is within 0.1. Example: at
    /// (0,0) heading to (1,0) with speed 5 and dt 0.25, newPos is (1.25,0), the dot product is -1,
    /// so the cart snaps to (1,0).
    /// </summary>
    void UpdateMoving()
    {
        Vector3 targetPos = GetCurWayList()[m_TargetIndex].localPosition;

        m_MoveDir = targetPos - m_Transform.localPosition;
        m_MoveDir.Normalize();
        Vector3 newPos = m_Transform.localPosition + m_MoveDir * m_MoveSpeed * Time.deltaTime;
        Vector3 reverseDir = (targetPos - newPos).normalized;

        //도착, 이동
        if (Vector3.Dot(m_MoveDir, reverseDir) <= 0f || Vector3.Distance(newPos, targetPos) < 0.1f)
        {
            // Snapping to the exact target before CheckMoreMoving keeps the positions used by
            // later direction and tag checks free of drift.
            m_Transform.localPosition = targetPos;
            CheckMoreMoving();
        }
        else
        {
            m_Transform.localPosition = newPos;
        }
    }

    /// <summary>
    /// Linear scan of the monster stop positions for an exact Vector3 match. It stops at the first
    /// match.
    /// </summary>
    void CheckMonsterStopPoint(Vector3 targetPos)
    {
        for (int i = 0; i < m_MonsterStopList.Count; i++)
        {
            if (m_MonsterStopList[i] == targetPos)
            {
                break;
            }
        }
    }

    /// <summary>
    /// The camera only follows the cart in InGame and Tomb modes.
    /// </summary>
    void UpdateNavigation()
    {
        if (StageManager.Instance.m_GameMode != StageManager.GameMode.InGame && StageManager.Instance.m_GameMode != StageManager.GameMode.Tomb)
        {
            return;
        }

        if (m_Camera != null)
        {
            if (CameraUpdate())
            {
            }
        }
    }

    /// <summary>
    /// Returns the x component of the direction to the target, truncated to int. This is ±1 only
    /// for purely horizontal movement; a diagonal such as (0.7,0.7) gives 0, which LookAtSide
    /// treats as keep the current facing.
    /// </summary>
    int GetLookAtForward()
    {
        Vector3 targetPos = GetCurWayList()[m_TargetIndex].localPosition;
        Vector3 dir = targetPos - m_Transform.localPosition;

        return (int)dir.normalized.x;
    }

    /// <summary>
    /// Direction of the segment after the target, truncated the same way. Returns 0 at the last
    /// waypoint, so the facing stays unchanged.
    /// </summary>
    int GetLookAtNext()
    {
        if (m_TargetIndex + 1 < GetCurWayList().Count)
        {
            Vector3 targetPos = GetCurWayList()[m_TargetIndex + 1].localPosition;
            Vector3 dir = targetPos - GetCurWayList()[m_TargetIndex].localPosition;

            return (int)dir.normalized.x;
        }

        return 0;
    }

    /// <summary>
    /// side &gt; 0 faces right (Y rotation 0) and side &lt; 0 faces left (Y rotation 180). 0 keeps
    /// the stored m_IsLookAtRight.
    /// </summary>
    void LookAtSide(int side)
    {
        float leftAngle = 180;
        float rightAngle = 0;

        if (side != 0)
        {
            m_IsLookAtRight = (side > 0) ? true : false;
        }

        float currentAngle = m_IsLookAtRight ? rightAngle : leftAngle;
        m_CartBoneRenderer.transform.rotation = Quaternion.Euler(0, currentAngle, 0);
    }

    void LookAtHero(Hero hero)
    {
        Vector3 lookAt = hero.transform.position - m_Transform.position;
        lookAt.Normalize();

        LookAtSide((int)lookAt.x);
    }

    /// <summary>
    /// Runs once on each arrival at the target. It applies the mode's arrival rules, and if the
    /// reached point is not a plain WayPoint it moves the stop marker to the next stop beyond it.
    /// </summary>
    void CheckMoreMoving()
    {
        switch (StageManager.Instance.m_GameMode)
        {
            case StageManager.GameMode.InGame:
                InGameProcess();
                break;

            case StageManager.GameMode.Raid:
                RaidProgess();
                break;

            case StageManager.GameMode.Tomb:
                InGameProcess();
                break;
        }

        if (CheckWayPoint() == false)
        {
            ShowStopPointEffect(m_WayIndex + 1);
        }
    }

    /// <summary>
    /// In InGame and Tomb modes the cart passes straight through points tagged WayPoint, or any
    /// point while m_KeepMoving is set. It goes idle at any other tag. Reaching the last index
    /// clears the stage.
    /// </summary>
    void InGameProcess()
    {
        m_WayIndex = m_TargetIndex;
        bool isWayPoint = CheckWayPoint();
        // Set to true then cleared again, so that the early-return guard in FindNextTargetPoint
        // only passes on the continue path.
        m_ArrivedWayPoint = true;

        if (isWayPoint || m_KeepMoving)
        {
            m_ArrivedWayPoint = false;
            if (m_bReviveMode == false)
            {
                FindNextTargetPoint();
            }
        }
        else
        {
            ChangeState(CartState.State.Idle);
        }

        if (isWayPoint == false)
        {
            m_bBlinkMode = false;
        }

        if (m_WayIndex >= GetCurWayList().Count - 1)
        {
            ClearStage();
        }
    }

    /// <summary>
    /// OnLastWayPoint runs first, so in Tomb mode EndTombGame can still check the mode before the
    /// stage manager ends the game.
    /// </summary>
    public static void ClearStage()
    {
        Cart.OnLastWayPoint();
        StageManager.Instance.EndGame();
    }

    /// <summary>
    /// Raid arrival rules by tag. StartPoint restarts at index 0 on the forward list.
    /// EndReversePoint restarts at index 0 on the reversed list, whose first entry is the forward
    /// list's last child. EndCyclePoint sets the target to -1 so the next FindNextTargetPoint
    /// increments it to 0. All three reset the heroes' visited flags.
    /// </summary>
    void RaidProgess()
    {
        m_WayIndex = m_TargetIndex;

        bool isStart = GetCurWayList()[m_WayIndex].CompareTag(StartPointTag);
        bool isEndCycle = GetCurWayList()[m_WayIndex].CompareTag(EndCyclePointTag);
        bool isEndReverse = GetCurWayList()[m_WayIndex].CompareTag(EndReversePointTag);
        bool isWayPoint = GetCurWayList()[m_WayIndex].CompareTag(WayPointTag);
        bool isStopPoint = GetCurWayList()[m_WayIndex].CompareTag(StopPointTag);

        if (isStart)
        {
            m_TargetIndex = 0;
            m_IsReserveWayPoint = false;
            SetLeaveAllHeroes();
        }

        if (isEndReverse)
        {
            m_TargetIndex = 0;
            m_IsReserveWayPoint = true;
            SetLeaveAllHeroes();
        }

        if (isEndCycle)
        {
            m_TargetIndex = -1;
            SetLeaveAllHeroes();
        }

        // As in InGameProcess, the arrived flag is cleared again only when the cart continues, so
        // FindNextTargetPoint is not blocked.
        bool isCurWayPoint = CheckWayPoint();
        m_ArrivedWayPoint = true;

        if (isCurWayPoint || m_KeepMoving)
        {
            m_ArrivedWayPoint = false;
            FindNextTargetPoint();
        }
        else
        {
            ChangeState(CartState.State.Idle);
        }

        if (isCurWayPoint == false)
        {
            m_bBlinkMode = false;
        }


        // isPoint and pointType are parallel arrays. The loop finds the entry for the active gauge
        // type and fills the gauge only if the reached point has that tag. At most one gauge step
        // happens per arrival.
        if (BossRaidScene.Instance.m_GauageSystem.UsePointGauge == true)
        {
            bool[] isPoint = new bool[]
            {
                isWayPoint,
                isStopPoint,
                isStart,
                isEndReverse,
                isEndCycle
           };

            BossRaidScene.PointGaugeType[] pointType = new BossRaidScene.PointGaugeType[]
            {
                BossRaidScene.PointGaugeType.WayPoint,
                BossRaidScene.PointGaugeType.StopPoint,
                BossRaidScene.PointGaugeType.StartPoint,
                BossRaidScene.PointGaugeType.EndReversePoint,
                BossRaidScene.PointGaugeType.EndCyclePoint
            };

            for (int i = 0; i < pointType.Length; i++)
            {
                if (pointType[i] == BossRaidScene.Instance.m_GauageSystem.GaugeType)
                {
                    if (isPoint[i])
                    {
                        BossRaidScene.Instance.SetAmountGauge();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// An index past the end of the list counts as a plain waypoint.
    /// </summary>
    bool CheckWayPoint()
    {
        if (m_WayIndex >= GetCurWayList().Count) { return true; }
        return GetCurWayList()[m_WayIndex].CompareTag(WayPointTag);
    }

    /// <summary>
    /// Passes the cart's y and the final waypoint's y to the camera. GetLastWayPoint needs a
    /// non-empty list.
    /// </summary>
    bool CameraUpdate()
    {
        if (m_Camera == null)
        {
            return false;
        }
        return m_Camera.CameraUpdate
            (m_Transform.localPosition.y, GetLastWayPoint().y);
    }

    /// <summary>
    /// Within 0.05s of StartMoving, heroes are never ignored, so a hero touched right at departure
    /// is still met. After that, heroes are skipped only while m_KeepMoving is set.
    /// </summary>
    bool IsIgnoreHero()
    {
        //멈춰있다가 출발했을 경우(0.05)
        if (Time.realtimeSinceStartup - m_TouchTime < 0.05f)
        {
            return false;
        }
        return m_KeepMoving;
    }

    /// <summary>
    /// Returns false (do not ignore) when, on an axis the cart is moving along, the hero is level
    /// with or ahead of the cart. Returns true otherwise, including when m_MoveDir is zero.
    /// Example: moving (1,0) from x=2, a hero at x=3 is met, and a hero at x=1 is ignored.
    /// </summary>
    bool IsIgnoreHeroRaid(Hero hero)
    {
        Vector3 heroPos = hero.transform.position;
        Vector3 cartPos = m_Transform.localPosition;
        Vector3 dir = m_MoveDir;

        {
            if (dir.x > 0 && cartPos.x <= heroPos.x)
            {
                return false;
            }

            if (dir.x < 0 && cartPos.x >= heroPos.x)
            {
                return false;
            }
        }
        {
            if (dir.y > 0 && cartPos.y <= heroPos.y)
            {
                return false;
            }

            if (dir.y < 0 && cartPos.y >= heroPos.y)
            {
                return false;
            }
        }

        return true;
    }


    #endregion

    #region Collision 

    void OnTriggerExit2D(Collider2D other)
    {
        if (StageManager.Instance.m_GameMode == StageManager.GameMode.Raid)
        {
            switch (other.tag)
            {
                case HeroTag:
                    {
                        m_IsMeetHeroId = -1;
                    }
                    break;
            }
        }
    }


    /// <summary>
    /// Raid only: a hero is met while the cart overlaps it and the primary mouse button is not
    /// held. It must not be ignored as behind the cart, no other hero collision may be running, and
    /// it must differ from the last hero met.
    /// </summary>
    void OnTriggerStay2D(Collider2D other)
    {
        bool isRaidMode = StageManager.Instance.m_GameMode == StageManager.GameMode.Raid;
        if (isRaidMode == false) { return; }

        switch (other.tag)
        {
            case HeroTag:
                {
                    if (Input.GetMouseButtonUp(0) || Input.GetMouseButton(0) == false)
                    {
                        Hero hero = other.transform.GetComponent<Hero>();
                        if (!IsIgnoreHeroRaid(hero) && m_IsCartControl == false && m_IsMeetHeroId != hero.m_HeroId)
                        {
                            StartCoroutine(CollisionHero(other.transform));
                        }
                    }
                }
                break;
        }
    }

    /// <summary>
    /// InGame meets every hero on contact. The other modes apply the IsIgnoreHero and
    /// m_IsCartControl gates. Monster colliders count as hits only while touching the Monster
    /// layer; touching the Avoid layer instead triggers the avoid-face coroutine on CartControl.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        switch (other.tag)
        {
            case HeroTag:
                {
                    if (StageManager.Instance.m_GameMode == StageManager.GameMode.InGame)
                    {
                        StartCoroutine(CollisionHero(other.transform));
                    }
                    else
                    {
                        if (IsIgnoreHero() == false && m_IsCartControl == false)
                        {
                            StartCoroutine(CollisionHero(other.transform));
                        }
                    }
                }
                break;

            case MonsterTag:
                {
                    int monsterEtcLayer = 1 << LayerMask.NameToLayer(MonsterTag);
                    if (other.IsTouchingLayers(monsterEtcLayer))
                        CollisionMonster(other.transform);
                    else
                    {
                        int avoidLayer = 1 << LayerMask.NameToLayer("Avoid");
                        if (other.IsTouchingLayers(avoidLayer))
                        {
                            m_CartControl.StartCoroutine("ChangeAvoidFace");
                        }
                    }

                }
                break;
            // A boss touching the cart anywhere except the first waypoint ends its follow and
            // kills the cart 0.5 real seconds later.
            case BossMonsterTag:
                if (m_WayIndex != 0)
                {
                    other.GetComponent<FollowMonster>().SetEndMode();
                    StartCoroutine(TombDieByBoss());
                }
                break;
        }
    }

    System.Collections.IEnumerator CollisionAvoidMonster()
    {
        DDDebug.Log("CollisionAvoidMonster");
        yield return null;
    }

    /// <summary>
    /// Contains no yield return, so the whole body runs during the StartCoroutine call. In InGame a
    /// hero already visited puts the cart back into Run. Otherwise the hero is recorded as met and
    /// marked visited.
    /// </summary>
    System.Collections.IEnumerator CollisionHero(Transform heroTrans)
    {
        Hero hero = heroTrans.GetComponent<Hero>();
        m_IsCartControl = true;

        if (m_IsDie)
        {
            yield break;
        }

        if (hero != null)
        {
            if (StageManager.Instance.m_GameMode == StageManager.GameMode.InGame)
            {
                if (hero.m_IsVisited == true)
                {
                    ChangeState(CartState.State.Run);
                    yield break;
                }
            }
            else
            {
                if (hero.m_IsVisited == true)
                {
                    m_IsCartControl = false;
                    yield break;
                }
            }

            m_IsMeetHeroId = hero.m_HeroId;
            OnMeetHero(hero);
            m_IsCartControl = false;
        }
    }

    /// <summary>
    /// Hits are ignored while reviving, blinking or dead. A hit that gets through starts blink
    /// mode, may be evaded through Function7, is reduced by Function2, and otherwise plays the
    /// damage stop and blink.
    /// </summary>
    void CollisionMonster(Transform monsterTrans)
    {
        if (m_bReviveMode)
        {
            return;
        }

        if (m_bBlinkMode)
        {
            return;
        }

        if (m_IsDie)
        {
            return;
        }

        // Set before the monster checks, so hits arriving in the same frame are rejected by the
        // blink guard above.
        m_bBlinkMode = true;

        MonsterMove monster = monsterTrans.GetComponent<MonsterMove>();
        if (monster == null || monster.m_IsFreeze)
        {
            return;
        }

        if (Function7())
        {
            StartCoroutine(PlayEvadeEff());
            DDDebug.Log("Miss");
            m_bBlinkMode = false;
            return;
        }

        SetDamage(Function2(monster.GetAttackPoint()));

        if (!m_IsDie)
        {
            StartCoroutine("SetStopState");
            StartCoroutine(Blink_Col());
        }

        Camera.main.GetComponent<CameraSetControl>().DamageEffect();
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_ChaCrash02");

        // m_bReviveMode is set by SetDamage when Function4 saves the cart from dying on this hit.
        if (m_bReviveMode)
        {
            StartCoroutine(PlayReviveEff());
        }
    }

    #endregion

    #region Process

    /// <summary>
    /// From index onward, moves the stop marker to the first waypoint tagged StopPoint, StartPoint
    /// or EndPoint. Indices outside the list, and a search that finds no such tag, leave the marker
    /// where it was.
    /// </summary>
    void ShowStopPointEffect(int index)
    {
        if (m_StopPointEff == null) { return; }
        if (GetCurWayList().Count - 1 < index || index < 0) { return; }

        Vector3 pos = GetCurWayList()[index].localPosition;
        Transform tr = null;

        for (int i = index; i < GetCurWayList().Count; i++)
        {
            tr = GetCurWayList()[i];
            if (tr.CompareTag(StopPointTag) || tr.CompareTag(StartPointTag) || tr.CompareTag(EndPointTag))
            {
                pos = tr.localPosition;
                m_StopPointEff.transform.localPosition = pos;
                break;
            }

        }

    }

    /// <summary>
    /// Maps the state enum to the singleton state objects. Enum values not listed are ignored.
    /// </summary>
    public void ChangeState(RENLAVO.State.CartState.State state)
    {
        switch (state)
        {
            case RENLAVO.State.CartState.State.Idle:
                {
                    m_Machine.ChangeState(CartState.IdleState.Instance);
                }
                break;
            case RENLAVO.State.CartState.State.Run:
                {
                    m_Machine.ChangeState(CartState.RunState.Instance);
                }
                break;

            case RENLAVO.State.CartState.State.Death:
                {
                    m_Machine.ChangeState(CartState.DeathState.Instance);
                }
                break;

            case RENLAVO.State.CartState.State.Victory:
                {
                    m_Machine.ChangeState(CartState.VictoryState.Instance);
                }
                break;
        }
    }
    #endregion

    #region Collision & Coroutine

    /// <summary>
    /// While the cart moves, alternates two step sounds 0.12s apart. While stopped or reviving it
    /// polls every 0.1s. It ends once the cart dies.
    /// </summary>
    System.Collections.IEnumerator StepSound_Col()
    {
        float dealyTime = 0.12f;
        while (!m_IsDie)
        {
            if (m_ArrivedWayPoint == true)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            if (m_bReviveMode == true)
            {
                yield return new WaitForSeconds(0.1f);
                continue;
            }

            SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_ChaMove01");
            yield return new WaitForSeconds(dealyTime);
            SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_ChaMove02");
            yield return new WaitForSeconds(dealyTime);
        }
    }

    /// <summary>
    /// Plays the hit animation. The 0.3s wait ends the coroutine without further effect.
    /// </summary>
    System.Collections.IEnumerator SetStopState()
    {
        CartState.State prev = m_Machine.m_CurState.GetState();
        DDDebug.Log("SetStopState : " + prev);

        m_CartControl.PlayDamageAnimation();
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Moves the cart along its current axis until it is beside the hero. If the cart travels
    /// mostly horizontally, the target keeps the cart's y and uses the hero's x; otherwise it keeps
    /// the cart's x and uses the hero's y. When the hero lies within 0.1 of the cart's line, the
    /// target stops 1 unit short. Example: cart (0,0) moving right, hero (3,0.05): the target is
    /// (2,0).
    /// </summary>
    System.Collections.IEnumerator MoveToHero_Col(Vector3 heroPos)
    {
        Vector3 targetPos = Vector3.zero;

        float amount = 0.0f;
        float dist = 0.0f;

        if (Mathf.Abs(m_MoveDir.x) > 0.1f)
        {
            dist = Mathf.Abs((heroPos.y) - (m_Transform.localPosition.y));
            if (dist < 0.1f)
            {
                amount = 1.0f;
            }

            if (heroPos.x > m_Transform.localPosition.x)
            {
                targetPos = new Vector3((heroPos.x - amount), m_Transform.localPosition.y, m_Transform.localPosition.z);
            }
            else
            {
                targetPos = new Vector3((heroPos.x + amount), m_Transform.localPosition.y, m_Transform.localPosition.z);
            }
        }
        else
        {
            dist = Mathf.Abs((heroPos.x) - (m_Transform.localPosition.x));
            if (dist < 0.1f)
            {
                amount = 1.0f;
            }

            if (heroPos.y > m_Transform.localPosition.y)
            {
                targetPos = new Vector3(m_Transform.localPosition.x, (heroPos.y - amount), m_Transform.localPosition.z);
            }
            else
            {
                targetPos = new Vector3(m_Transform.localPosition.x, (heroPos.y + amount), m_Transform.localPosition.z);
            }
        }

        Vector3 dir = targetPos - m_Transform.localPosition;
        dir.Normalize();


        // Steps at m_MoveSpeed once per frame until within 0.1, then snaps to the target.
        while (Vector3.Distance(m_Transform.localPosition, targetPos) > 0.1f)
        {
            Vector3 newPos = m_Transform.localPosition + dir * m_MoveSpeed * Time.deltaTime;
            m_Transform.localPosition = newPos;

            yield return null;
        }

        m_Transform.localPosition = targetPos;
    }

    /// <summary>
    /// While blinking, the cart runs at 80% of its base speed (base 5 gives 4) and flashes red and
    /// white every 0.1s. Blinking stops when the target is reached or when another routine clears
    /// m_bBlinkMode. Then the colour and speed are restored and a Function5 roll may start
    /// invincibility.
    /// </summary>
    System.Collections.IEnumerator Blink_Col()
    {
        m_MoveSpeed = (float)m_nOriginSpeed * (float)(0.8f);

        while (m_bBlinkMode)
        {
            m_CartBoneRenderer.material.SetColor("_TintColor", Color.red);
            yield return new WaitForSeconds(0.1f);
            m_CartBoneRenderer.material.SetColor("_TintColor", Color.white);
            yield return new WaitForSeconds(0.1f);

            if (GetIsArrivedTargetPoint() == true)
            {
                m_bBlinkMode = false;
            }
        }

        yield return null;

        m_CartBoneRenderer.material.SetColor("_TintColor", m_OriginColor);

        m_MoveSpeed = m_nOriginSpeed;

        float result = Function5();
        if (result > 0)
        {
            StartCoroutine(PlayGodMode(result));
        }
    }

    /// <summary>
    /// Disables the MonsterCollider child for time seconds: the loop effect shows for time - 1
    /// seconds and the end effect for the final second. time = 3 gives 2s of loop and 1s of end
    /// effect. A time ≤ 0 does nothing.
    /// </summary>
    IEnumerator PlayGodMode(float time)
    {
        if (time > 0)
        {
            DDDebug.Log("GodModeIn");
            SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Artifact_Shield");
            GameObject obj = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectInvincibleLoopBlue");
            gameObject.transform.Find("MonsterCollider").gameObject.SetActive(false);
            yield return new WaitForSeconds(time - 1);
            DDResource.Destroy(obj);
            GameObject endobj = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectInvincibleEndBlue");
            yield return new WaitForSeconds(1f);
            DDResource.Destroy(endobj);
            gameObject.transform.Find("MonsterCollider").gameObject.SetActive(true);
            DDDebug.Log("GodModeOut");
        }
    }

    /// <summary>
    /// Plays death, then shows the mode's loss: InGame after one scaled second, Raid immediately,
    /// Tomb after one real second. The real-time wait still runs when the time scale is 0.
    /// </summary>
    System.Collections.IEnumerator Die_Col()
    {
        m_CartControl.PlayDeathAnimation();

        switch (StageManager.Instance.m_GameMode)
        {
            case StageManager.GameMode.InGame:
                {
                    yield return new WaitForSeconds(1f);
                    InGameUIControl.Instance.ViewSummaryLosePopup();
                }
                break;

            case StageManager.GameMode.Raid:
                BossRaidScene.Instance.OnGameLose(true);
                break;

            case StageManager.GameMode.Tomb:
                yield return new WaitForSecondsRealtime(1f);
                EndTombGame(false);
                break;
        }

    }

    /// <summary>
    /// Position of the final entry of the current list; the list must not be empty.
    /// </summary>
    Vector3 GetLastWayPoint()
    {
        return (GetCurWayList()[GetCurWayList().Count - 1].localPosition);
    }

    /// <summary>
    /// Clamps an index past the end to the final waypoint.
    /// </summary>
    Vector3 GetCurrentWayPoint()
    {
        if (m_WayIndex >= GetCurWayList().Count) { return GetLastWayPoint(); }

        return GetCurWayList()[m_WayIndex].localPosition;
    }

    #endregion

    #region Public function

    /// <summary>
    /// Applies the start-of-stage artifacts after the 0.2s delay: invincibility for Function6
    /// seconds, then the HP and speed bonuses. Floating labels are shown for the bonuses that are
    /// above zero. When both are shown, the speed label sits higher (offsets 1.6 and 140) so it
    /// does not overlap the HP one.
    /// </summary>
    System.Collections.IEnumerator ShowArtifactValue()
    {
        yield return new WaitForSeconds(0.2f);
        float value = Function6();
        StartCoroutine(PlayGodMode(value));
        int hp = Function1();
        float spd = Function3();
        if (hp > 0)
        {
            var hpEff = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectHPUp");
            hpEff.transform.localPosition = new Vector3(-0.3f, 1);
            GameObject go = DDResource.Instantiate(GameObject.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/InDungeon/IGEFFont");
            go.GetComponent<EFFont>().SetText(hp.ToString(), EFFont.FontColor.HP);
            go.GetComponent<EFFont>().SetTarget(this.transform, new Vector3(40, 90));
            if (spd > 0)
            {
                var spdEff = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectSPDUp");
                spdEff.transform.localPosition = new Vector3(-0.3f, 1.6f);
                GameObject go2 = DDResource.Instantiate(GameObject.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/InDungeon/IGEFFont");
                go2.GetComponent<EFFont>().SetText(spd.ToString(), EFFont.FontColor.SPD);
                go2.GetComponent<EFFont>().SetTarget(this.transform, new Vector3(40, 140));
            }
        }
        else if (spd > 0)
        {
            var spdEff = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectSPDUp");
            spdEff.transform.localPosition = new Vector3(-0.3f, 1);
            GameObject go = DDResource.Instantiate(GameObject.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/InDungeon/IGEFFont");
            go.GetComponent<EFFont>().SetText(spd.ToString(), EFFont.FontColor.SPD);
            go.GetComponent<EFFont>().SetTarget(this.transform, new Vector3(40, 90));
        }
    }

    /// <summary>
    /// Evade feedback: the sound, the effect, and a MISS label that is removed after 1.2s. The
    /// effect is removed 1.1s after that.
    /// </summary>
    IEnumerator PlayEvadeEff()
    {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Artifact_dodge");
        GameObject obj = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectEvade");
        GameObject missfont = DDResource.Instantiate(GameObject.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/InDungeon/IGEFFont");
        missfont.GetComponent<EFFont>().SetText("MISS", EFFont.FontColor.MISS);
        missfont.GetComponent<EFFont>().SetTarget(this.transform, new Vector3(0, 100));
        yield return new WaitForSeconds(1.2f);
        DDResource.Destroy(missfont);
        yield return new WaitForSeconds(1.1f);
        DDResource.Destroy(obj);
    }

    /// <summary>
    /// Runs at most once per stage: after EndGame the mode check fails on later calls. Time is
    /// frozen, and in network mode the result is sent to the server, with OnSuccesCallback building
    /// the popup.
    /// </summary>
    static void EndTombGame(bool isWin)
    {
        if (StageManager.Instance.m_GameMode != StageManager.GameMode.End)
        {
            StageManager.Instance.EndGame();
            Time.timeScale = 0f; //한번 끝나면 endgame상태들어가면서 다시 안들어감

            if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON)
            {
                DungeonController dc = new DungeonController();
                dc.EndTombGame(isWin, OnSuccesCallback);
            }
        }
    }

    /// <summary>
    /// A nonzero clearedTombId means a win; non-null firstClearAssetData marks it as the first
    /// clear.
    /// </summary>
    static void OnSuccesCallback(EndTombGameResPacket packet)
    {
        if (packet.returnData.clearedTombId != 0)
        {
            if (packet.returnData.firstClearAssetData != null)
            {
                SetTombResultPopup(true, true);
            }
            else
            {
                SetTombResultPopup(true, false);
            }
        }
        else
        {
            SetTombResultPopup(false, false);
        }
    }

    /// <summary>
    /// Instantiates the result popup under the UIRoot. A win also records the selected dungeon as
    /// cleared.
    /// </summary>
    public static void SetTombResultPopup(bool isWin, bool isFirst = false)
    {
        var popup = DDResource.Instantiate(GameObject.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/TombRob/UITombResultPopUp");
        TombResultPopUp resultPop = popup.GetComponent<TombResultPopUp>();
        resultPop.SetUI(isWin, isFirst);

        if (isWin)
        {
            DungeonController dc = new DungeonController();
            dc.ClearTomb(IngameDungeonContoller.SelectedDungeonID);
        }
    }

    /// <summary>
    /// Revive sequence: idle for 1.5s with the effect, then blinking starts, the cart moves on and
    /// the revive flag clears. m_bBlinkMode is set before Blink_Col so the blink loop runs at least
    /// once.
    /// </summary>
    IEnumerator PlayReviveEff()
    {
        m_bReviveMode = true;
        ChangeState(CartState.State.Idle);
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Artifact_revive");
        GameObject obj = DDResource.Instantiate(this.gameObject, "Prefab/ScenePrefab/InDungeon/IGEffectRevive");
        yield return new WaitForSeconds(1.5f);
        m_bBlinkMode = true;
        StartCoroutine(Blink_Col());
        StartMoving();
        m_bReviveMode = false;
        DDResource.Destroy(obj);

    }

    IEnumerator TombDieByBoss()
    {
        yield return new WaitForSecondsRealtime(0.5f);
        OnDie();
    }

    /// <summary>
    /// Loads HP and speed from InGame start data. For artifacts in slots 0–2 with an id below
    /// 30008, it writes figure into m_function(id - 30000); id 30003 fills m_function3.
    /// </summary>
    public void SetCartInfo(StartGameResData data)
    {
        m_HpMax = data.hp;
        m_nHp = data.hp;
        m_nOriginSpeed = data.speed;
        m_MoveSpeed = data.speed;

        if(data.equippedArtifactGroup != null)
        {
            foreach(IngameArtifactNetData ig in data.equippedArtifactGroup)
            {
                if(ig.slot_index < 3 && ig.artifactId < 30008)
                {
                    this.GetType().GetProperty("m_function" + (ig.artifactId - 30000)).SetValue(this, ig.figure, null);
                    DDDebug.Log("Funtion" + (ig.artifactId - 30000) + " : " + (float)this.GetType().GetProperty("m_function" + (ig.artifactId - 30000)).GetValue(this, null));
                }
            }
        }
    }

    /// <summary>
    /// Same as SetCartInfo for Tomb data, except that only artifacts in slots above 2 are applied.
    /// </summary>
    public void SetTombCartInfo(StartTombGameResData data)
    {
        m_HpMax = data.hp;
        m_nHp = data.hp;
        m_nOriginSpeed = data.speed;
        m_MoveSpeed = data.speed;

        if (data.equippedArtifactGroup != null)
        {
            foreach (IngameArtifactNetData ig in data.equippedArtifactGroup)
            {
                if (2 < ig.slot_index && ig.artifactId < 30008)
                {
                    this.GetType().GetProperty("m_function" + (ig.artifactId - 30000)).SetValue(this, ig.figure, null);
                    DDDebug.Log("Funtion" + (ig.artifactId - 30000) + " : " + (float)this.GetType().GetProperty("m_function" + (ig.artifactId - 30000)).GetValue(this, null));
                }
            }
        }
    }

    /// <summary>
    /// Copies the first seven artifact values from ArtifactController into m_function1–7. The
    /// returned array needs at least seven entries. Tomb mode then zeroes the revive chance.
    /// </summary>
    public void SetFuntionValue()
    {
        ArtifactController ac = new ArtifactController();
        float[] value = ac.GetIngameArtifactValue();
        for (int i = 0; i < 7; i++)
        {
            this.GetType().GetProperty("m_function" + (i + 1)).SetValue(this, value[i], null);
            DDDebug.Log("Funtion" + (i + 1) + " : " + (float)this.GetType().GetProperty("m_function" + (i + 1)).GetValue(this, null));
        }

        if(StageManager.Instance.m_GameMode == StageManager.GameMode.Tomb)
        {
            m_function4 = 0;
        }
    }

    /// <summary>
    /// Subtracts damage and updates the HP bar. At 0 HP or below, a Function4 success leaves 1 HP
    /// and flags a revive; otherwise the cart dies. Example: max 100, HP 10, damage 15 gives -5;
    /// with a revive, HP becomes 1 and the bar shows 0.01.
    /// </summary>
    public void SetDamage(int damage, RaidHpControl.Size size = RaidHpControl.Size.small)
    {
        if (m_IsDie == true)
        {
            return;
        }

        m_nHp -= damage;

        OnDamage(damage, size);

        float progress = (float)m_nHp / (float)m_HpMax;

        if (m_nHp < 1)
        {
            if (Function4())
            {
                m_nHp = 1;
                progress = (float)m_nHp / (float)m_HpMax;
                m_bReviveMode = true;
            }
            else
            {
                m_nHp = 0;
                progress = 0;
                OnDie();
            }
        }

        m_HpBar.SetProgress(progress);
    }

    /// <summary>
    /// m_IsDie is set first so Update, the movement code and the collision handlers stop reacting
    /// before the death coroutine runs.
    /// </summary>
    public void OnDie()
    {
        m_IsDie = true;
        StartCoroutine(Die_Col());
        ChangeState(CartState.State.Death);
    }

    public static void OnLastWayPoint()
    {
        if (StageManager.Instance.m_GameMode == StageManager.GameMode.InGame)
        {
            InGameUIControl.Instance.ViewSummaryWinPopup();
        }
        else if (StageManager.Instance.m_GameMode == StageManager.GameMode.Tomb)
        {
            EndTombGame(true);
        }
    }

    /// <summary>
    /// InGame marks the hero's navigation symbol as waiting. In every mode the hero is flagged
    /// visited, which blocks meeting it again until SetLeaveAllHeroes.
    /// </summary>
    public void OnMeetHero(Hero hero)
    {
        switch (StageManager.Instance.m_GameMode)
        {
            case StageManager.GameMode.InGame:
                {
                    InGameUIControl.Instance.heroNavigationControl.SetHeroDeal(hero.m_HeroId, Hero.SymbolState.Wait);
                }
                break;

            case StageManager.GameMode.Raid:
                {
                }
                break;

            case StageManager.GameMode.Tomb:
                {
                }
                break;
        }

        hero.m_IsVisited = true;
    }

    /// <summary>
    /// Shows the damage as a negative floating number on the shared HP text, if one exists.
    /// </summary>
    public void OnDamage(int damage, RaidHpControl.Size size)
    {
        RaidHpControl hpControl = InGameUIControl.Instance.GetHpControl();
        if (hpControl != null)
        {
            hpControl.SetText(-damage, this.transform, RaidHpControl.HpColor.Hero, size);
            hpControl.StartHide();
        }
    }

    /// <summary>
    /// Only positive values are shown, as heal-coloured text.
    /// </summary>
    public void ShowDamageFont(int value)
    {
        if(value > 0)
        {
            RaidHpControl hpControl = InGameUIControl.Instance.GetHpControl();
            if (hpControl != null)
            {
                hpControl.SetText(value, this.transform, RaidHpControl.HpColor.Heal);
                hpControl.StartHide();
            }
        }
    }

    /// <summary>
    /// Every waypoint lookup goes through here, so flipping m_IsReserveWayPoint redirects all
    /// index-based code to the reversed order.
    /// </summary>
    List<Transform> GetCurWayList()
    {
        return m_IsReserveWayPoint ? m_ReserveWayPointList : m_WayPointList;
    }

    public List<Transform> GetWayPointList()
    {
        return this.GetCurWayList();
    }

    public Transform GetCartTrans()
    {
        return m_Transform;
    }

    void SetLeaveAllHeroes()
    {
        List<Hero> heroList = HeroObjectManager.Instance.GetCurStageHeroes();
        for (int i = 0; i < heroList.Count; i++)
        {
            heroList[i].m_IsVisited = false;
        }
    }

    #endregion

    #region Animation

    public void SetIdleAnim()
    {
        m_CartControl.PlayIdleAnimation();
    }

    public void SetDamageAnim()
    {
        m_CartControl.PlayDamageAnimation();
    }

    public void OnDieAnim()
    {
        m_CartControl.PlayDeathAnimation();
    }

    public void SetRunAnim()
    {
        m_CartControl.PlayWalkAnimation();
    }

    public void SetSuccessAnim()
    {
        m_CartControl.PlaySuccessAnimation();
    }

    public void SetFailAnim()
    {
        m_CartControl.PlayFailAnimation();
    }

    #endregion

    /// <summary>
    /// A null skill is ignored. A skill that disallows duplicates first removes the first existing
    /// skill of its type. SpeedUp shows the wind effect 1.0 above the cart; Update then keeps it
    /// 0.2 above.
    /// </summary>
    public void PushSkill(RENLAVO.Skill.Skill skill)
    {
        if(skill == null)
        {
            return;
        }
        if (skill.m_AllowDuplicates == false)
        {
            ReleaseSkill(skill.GetSkillType());
        }

        m_SkillList.Add(skill);

        if (skill.GetSkillType() == SkillType.SpeedUp)
        {
            if (m_WindEffect == null)
            {
                m_WindEffect = BossRaidScene.Instance.GetSkillWind();
            }

            m_WindEffect.gameObject.SetActive(true);
            m_WindEffect.transform.position = m_Transform.position + new Vector3(0.0f, 1.0f, 0.0f);
        }
    }

    /// <summary>
    /// Removes only the first skill of the given type. Releasing SpeedUp hides the wind effect even
    /// if another SpeedUp remains.
    /// </summary>
    public void ReleaseSkill(SkillType skill)
    {
        for (int i = 0; i < m_SkillList.Count; i++)
        {
            if (m_SkillList[i].GetSkillType() == skill)
            {
                m_SkillList.RemoveAt(i);
                break;
            }
        }

        if (skill == SkillType.SpeedUp && m_WindEffect != null)
        {
            m_WindEffect.gameObject.SetActive(false);
        }
    }

    public void AddMonsterStopPoint(Vector3 pos)
    {
        m_MonsterStopList.Add(pos);
    }

    //function[1] HP + : 카트의 HP를 소량 충전시켜줍니다.
    public int Function1()
    {
        // Raises max HP by m_function1 percent, truncated, and refills HP. Max 200 at 15% gives
        // 30, so max and current HP become 230. Returns the bonus for the floating label.
        if (m_function1 != 0)
        {
            DDDebug.Log("HP : " + m_HpMax);
            int value = Convert.ToInt32(Math.Truncate((m_HpMax * m_function1 / 100)));
            m_HpMax += value;
            m_nHp = m_HpMax;
            DDDebug.Log("Function1 : HP+ :" + value + " HP :" + m_nHp);
            return value;
        }
        return 0;
    }

    //function[2] DMG- : 공격을 당할 때 입는 피해를 줄여줍니다.
    public int Function2(int dmg)
    {
        // Reduces damage by m_function2 percent, with the reduction truncated. 37 damage at 20%
        // removes 7 (from 7.4), giving 30.
        if (m_function2 != 0)
        {
            int value = Convert.ToInt32(Math.Truncate(dmg * m_function2 / 100));
            int retVal = dmg - value;
            DDDebug.Log("Function2 : dmg :" + dmg + " - " + value);
            return retVal;
        }
        return dmg;
    }

    //function[3] SPD+ : 카트의 속도를 증가시켜줍니다.
    public float Function3()
    {
        DDDebug.Log("SPD : " + m_function3);
        if (m_function3 != 0)
        {
            // Bonus is m_function3 percent of the base speed, rounded to one decimal. Base 6 at
            // 10% gives 0.6, so base and current speed become 6.6.
            float value = (m_nOriginSpeed * m_function3 / 100);
            value = (float)Math.Round((double)value, 1);
            m_nOriginSpeed += value;
            m_MoveSpeed = m_nOriginSpeed;
            DDDebug.Log("Function3 : SPD+ :" + value + " SPD :" + m_MoveSpeed);
            return value;
        }
        return 0;
    }

    /// <summary>
    /// Revive roll. The int Random.Range excludes its upper bound, so the roll is 1–99 and succeeds
    /// when it is ≤ m_function4. At 30 that is 30 of 99 outcomes; 0 never succeeds.
    /// </summary>
    public bool Function4()
    {
        int random = UnityEngine.Random.Range(1, 100);
        if (m_function4 != 0)
        {
            DDDebug.Log("Funtion4 : " + random + " / " + m_function4);
        }
        if (random <= m_function4)
        {
            return true;
        }
        return false;
    }

    //function[5] 무적 : 공격을 받아도 데미지를 입지 않습니다.(일정시간)
    public float Function5()
    {
        // The roll succeeds at a fixed 20 out of 99 and then returns m_function5 as the
        // invincibility duration. The returned duration is 0 when no such artifact is set.
        int random = UnityEngine.Random.Range(1, 100);
        if (m_function5 != 0)
        {
            DDDebug.Log("Funtion5 : " + random + " / " + m_function5);
        }
        if (random <= 20)
        {
            return m_function5;
        }
        return 0;
    }

    /// <summary>
    /// Duration in seconds of the start-of-stage invincibility; 0 means none.
    /// </summary>
    public float Function6()
    {
        if (m_function6 != 0)
        {
            DDDebug.Log("Funtion6 : time" + m_function6);
        }
        return m_function6;
    }

    //function[7] 회피 : 일정 확률로 데미지를 회피 하여 0의 데미지를 받습니다.
    public bool Function7()
    {
        // Evade roll, using the same 1–99 range as Function4. It succeeds when the roll is ≤
        // m_function7.
        int random = UnityEngine.Random.Range(1, 100);
        if (m_function7 != 0)
        {
            DDDebug.Log("Funtion7 : " + random + " / " + m_function7);
        }
        if (random <= m_function7)
        {
            return true;
        }
        return false;
    }
}
