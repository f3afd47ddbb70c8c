/*
 * Runs a monster through a timed cycle: after MonsterStart it can draw path markers, waits a
 * delay, then walks its MoveElement path relative to its start position. A separate hide timer
 * later hides it and then either respawns it or deactivates it. FSM runs the coroutine named by
 * m_eMonsterState, and HideMonster, Respawn and the freeze coroutines change that state from
 * outside the loop. SetFreeze stops every coroutine, and Freeze_Col restarts the hide timer and
 * the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class MonsterMove : MonoBehaviour 
{
    public enum MonsterState
    {
        None,
        Idle,
        DrawLine,
        WaitDelay,
        MoveNextElement,
        Respawn,
    }

    public bool m_RandomDelayTimeOn;
    public float m_fDelayTimeMin;
    public float m_fDelayTimeMax;
    bool m_bfirstDelay;
    public float m_fDelayTime;
    /// <summary>
    /// Seconds the monster stays visible; when it is 0, MonsterStart starts no hide timer.
    /// </summary>
    public float m_fHideTime;

    public bool m_RespawnOn;
    public float m_fRespownTime;

    public bool m_IsFreeze;
    public float m_FreezeTime;
    /// <summary>
    /// These are timestamps: when movement began, when hiding began and when a freeze began, with 0
    /// meaning none is recorded.
    /// </summary>
    public float m_MoveStartTime;
    public float m_HideStartTime;
    public float m_FreezeStartTime;
	public MoveElement[]    m_aMoveElementArray;

    public MonsterState m_eMonsterState;

    private int elementCount;

    /// <summary>
    /// Both hold the local position at MonsterStart: path points are offsets from resultVector, and
    /// a respawn returns to initVector.
    /// </summary>
    private Vector3 resultVector;
    private Vector3 initVector;


    private SpriteRenderer spriteRenderer;
    private Animator animator;
    private bool isAnimatorHasShow = false;
    
    [SerializeField]
    private bool m_bDrawLine;

    [SerializeField]
    private bool m_bDrawMonsterStopPoint;

    [SerializeField]
    private int m_iAttackPoint;

    public GameObject MonsterWayPrefab;
    public GameObject MonsterWayPointPrefab;

    void Awake()
    {
        elementCount = 0;
        

    }

    /// <summary>
    /// Stands in for Start, so nothing happens until it is called. It needs a SpriteRenderer, an
    /// Animator and a BoxCollider2D on this object.
    /// </summary>
    public void MonsterStart()
    {
        spriteRenderer = transform.GetComponent<SpriteRenderer>();
        animator = transform.GetComponent<Animator>();

        if (animator.parameterCount > 0 )
        {
            foreach (var item in animator.parameters)
            {
                if (item.type == AnimatorControllerParameterType.Bool && item.name.Equals("SHOW"))
                {
                    isAnimatorHasShow = true;
                }
            }
        }

        if (m_RandomDelayTimeOn)
        {
            // Random.Range on floats includes both ends, so the +1 widens the range; e.g. min 2
            // and max 4 give a delay between 2 and 5 seconds.
            m_fDelayTime = Random.Range(m_fDelayTimeMin, m_fDelayTimeMax + 1);
        }

        m_FreezeStartTime = 0;
        m_HideStartTime = 0;
        m_MoveStartTime = 0;

        m_bfirstDelay = true;
        resultVector = transform.localPosition;
        initVector = transform.localPosition;

        m_eMonsterState = MonsterState.DrawLine;

        spriteRenderer.enabled = false;
        transform.GetComponent<BoxCollider2D>().enabled = false;

        if (m_fHideTime != 0)
        {
            StartCoroutine(HideMonster());
        }

        StartCoroutine(FSM());
    }

    void AnimatorShow(bool isShow)
    {
        if (isAnimatorHasShow)
        {
            animator.SetBool("SHOW", isShow);
        }

    }

    /// <summary>
    /// Waits out the visible time, then hides the monster. The first call also covers the start
    /// delay, and a recorded freeze subtracts the time spent moving before it; e.g. hide 5, moving
    /// since 12 and frozen at 13 leaves 5 - 1 = 4 seconds.
    /// </summary>
    private IEnumerator HideMonster()
    {
        float moveTime;

        if (m_bfirstDelay)
        {
           

            if(m_FreezeStartTime != 0)
            {
                moveTime = m_fHideTime + m_fDelayTime - (m_FreezeStartTime - m_MoveStartTime);
            }
            else
            {
                moveTime = m_fHideTime + m_fDelayTime;
            }
            m_bfirstDelay = false;
        }
        else
        {
            if(m_FreezeStartTime != 0 )
            {
                moveTime = m_fHideTime - (m_FreezeStartTime - m_MoveStartTime);
            }
            else
            {
                moveTime = m_fHideTime;
            }
        }

        // The freeze timestamp is cleared so the next call does not subtract the same freeze again,
        // and the move start is reset to now.
        m_FreezeStartTime = 0;
        m_MoveStartTime = Time.time;

        yield return new WaitForSeconds(moveTime);

        // The SHOW flag is cleared first, and the sprite and collider go off 0.1 s later.
        m_HideStartTime = Time.time;
        
        AnimatorShow(false);
        yield return new WaitForSeconds(0.1f);
        
        spriteRenderer.enabled = false;
        transform.GetComponent<BoxCollider2D>().enabled = false;

        // The FSM loop picks up the Respawn state and runs it; deactivating the object instead
        // also stops its coroutines.
        if(m_RespawnOn)
        {
            m_eMonsterState = MonsterState.Respawn;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Waits the respawn time, which is shortened when a freeze start is recorded. It then puts the
    /// monster back on element 0 at its start position, shows it and starts a new hide timer, so
    /// the show, hide and respawn cycle repeats while respawn stays on.
    /// </summary>
    private IEnumerator Respawn()
    {
        float respownTime;
        if (m_FreezeStartTime != 0)
        {
            respownTime = m_fRespownTime - (m_FreezeTime - m_HideStartTime);
        }
        else
        {
            respownTime = m_fRespownTime;
        }

        m_FreezeTime = 0;
        m_HideStartTime = 0;

        AnimatorShow(true);

        yield return new WaitForSeconds(respownTime);

        transform.localPosition = initVector;

        elementCount = 0;
        spriteRenderer.enabled = true;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        m_eMonsterState = MonsterState.MoveNextElement;

        StartCoroutine(HideMonster());
    }

    private IEnumerator FSM()
    {
        // A state set by HideMonster or Respawn takes effect when the running state coroutine
        // ends.
        while (true)
        {
            yield return StartCoroutine(m_eMonsterState.ToString());
        }
    }

    IEnumerator Idle()
    { yield return null; }



    IEnumerator DrawLine()
    {        
        #region define waypoints
        // All markers go under one shared "MonsterWay" object, which is created under "World_Root"
        // when none is found.
        GameObject temp = GameObject.Find("MonsterWay");

        if (temp == null)
        {
            temp = new GameObject();
            temp.name = "MonsterWay";
            temp.transform.parent = GameObject.Find("World_Root").transform;
        }

        Cart Player = GameObject.FindGameObjectWithTag("Player").GetComponent<Cart>();
        List<Transform> wayPointList = Player.GetWayPointList();

        #endregion

        if (m_bDrawLine)
        {
            #region draw line
            // Markers are placed every 1 unit along each segment, in world space from this
            // object's position plus the element offsets; e.g. a segment of length 3 gets markers
            // at 0, 1, 2 and 3.
            for (int i = 0; i < m_aMoveElementArray.Length; i++)
            {
                Vector2 dv;
                
                // The last element's segment goes to its repeat index; a path that does not loop
                // ("null") has no segment there.
                if(i == m_aMoveElementArray.Length-1)
                {
                    dv = m_aMoveElementArray[i].repeat == "null" ? Vector2.zero : new Vector2(m_aMoveElementArray[System.Convert.ToInt32(m_aMoveElementArray[i].repeat)].x - m_aMoveElementArray[i].x, m_aMoveElementArray[System.Convert.ToInt32(m_aMoveElementArray[i].repeat)].y - m_aMoveElementArray[i].y);
                }
                else
                {
                    dv = new Vector2(m_aMoveElementArray[i+1].x - m_aMoveElementArray[i].x, m_aMoveElementArray[i+1].y - m_aMoveElementArray[i].y);
                }
                Vector2 norDv;

                for (int j = 0; j < dv.magnitude+1; j++)
                {
                    norDv = dv.normalized;
                    
                    GameObject obj = (GameObject)Instantiate(MonsterWayPrefab, new Vector3(this.gameObject.transform.position.x + m_aMoveElementArray[i].x + norDv.x * j, this.gameObject.transform.position.y + m_aMoveElementArray[i].y + norDv.y * j), Quaternion.identity);
                    obj.transform.parent = temp.transform;

                }
            }
            #endregion

        }


        if (m_bDrawMonsterStopPoint)
        {
            #region draw stop sign
            // Each StopPoint waypoint is tested against the same samples, without the segment end.
            // A sample within 0.1 gets a marker and is added to the Cart once per hit.
            foreach (Transform WayPoint in wayPointList)
            {
                if (WayPoint.CompareTag("StopPoint"))
                {
                    for (int i = 0; i < m_aMoveElementArray.Length; i++)
                    {
                        Vector2 dv;

                        if (i == m_aMoveElementArray.Length - 1)
                        {
                            dv = m_aMoveElementArray[i].repeat == "null" ? Vector2.zero : new Vector2(m_aMoveElementArray[System.Convert.ToInt32(m_aMoveElementArray[i].repeat)].x - m_aMoveElementArray[i].x, m_aMoveElementArray[System.Convert.ToInt32(m_aMoveElementArray[i].repeat)].y - m_aMoveElementArray[i].y);
                        }
                        else
                        {
                            dv = new Vector2(m_aMoveElementArray[i + 1].x - m_aMoveElementArray[i].x, m_aMoveElementArray[i + 1].y - m_aMoveElementArray[i].y);
                        }
                        Vector2 norDv;

                        for (int j = 0; j < dv.magnitude; j++)
                        {
                            norDv = dv.normalized;

                            Vector3 pos = new Vector3(this.gameObject.transform.position.x + m_aMoveElementArray[i].x + norDv.x * j, this.gameObject.transform.position.y + m_aMoveElementArray[i].y + norDv.y * j);

                            if (Vector3.Distance(WayPoint.transform.position, pos) < 0.1f)
                            {
                                DDDebug.Log("In");

                                Vector3 pos2 = new Vector3(this.gameObject.transform.position.x + m_aMoveElementArray[i].x + norDv.x * j, this.gameObject.transform.position.y + m_aMoveElementArray[i].y + norDv.y * j);
                                GameObject obj = (GameObject)Instantiate(MonsterWayPointPrefab, pos2 , Quaternion.identity);
                                obj.transform.parent = temp.transform;

                                Player.AddMonsterStopPoint(pos2);
                            }

                        }
                    }
                }
                #endregion
            }
        }


        m_eMonsterState = MonsterState.WaitDelay;
        yield return null;
    }

    /// <summary>
    /// The next state is set first, so movement begins as soon as the delay ends; the sprite,
    /// collider and move start time are set only after the wait.
    /// </summary>
    IEnumerator WaitDelay()
    {
        m_eMonsterState = MonsterState.MoveNextElement;
        AnimatorShow(true);

        yield return new WaitForSeconds(m_fDelayTime);
     
        spriteRenderer.enabled = true;
        transform.GetComponent<BoxCollider2D>().enabled = true;
        m_MoveStartTime = Time.time;
    }

    float moveTime;
    IEnumerator MoveNextElement()
    {
        // Targets are offsets from the start position, and a segment takes its length divided by
        // its speed; e.g. 4 units at speed 2 take 2 seconds.
        Vector3 targetPos = new Vector3(resultVector.x + m_aMoveElementArray[elementCount].x, resultVector.y + m_aMoveElementArray[elementCount].y , 0);

        Vector3 oldPos = new Vector3(transform.localPosition.x, transform.localPosition.y , 0);

        Vector3 temp = targetPos - oldPos;
        float length = temp.magnitude / m_aMoveElementArray[elementCount].speed;

        if (m_aMoveElementArray[elementCount].speed >= 9999)
        {
            transform.localPosition = targetPos;
            NextElement();
            yield break;
        }

        while (true)
        {
            yield return null;
            moveTime += Time.deltaTime;

            temp = targetPos - oldPos;
            // The position is interpolated by elapsed time over that duration; a zero duration
            // skips the division.
            Vector3 newPos = temp / length * moveTime;
            transform.localPosition = oldPos + (length == 0 ? Vector3.zero : newPos);
            if (moveTime >= length)
            {
                NextElement();

                // Time past the segment's end carries into the next one; e.g. 2.05 s on a 2 s
                // segment starts the next one 0.05 s in.
                moveTime -= length;
                transform.localPosition = targetPos;
                break;
            }


            Vector3 dir = targetPos - transform.localPosition;

            // The sprite is flipped when it moves toward larger x, and a higher y gives a lower
            // order; e.g. y 1.25 gives -13.
            spriteRenderer.flipX = (dir.x > 0) ? true : false;
            spriteRenderer.sortingOrder = -(int)System.Math.Round(transform.position.y * 10, System.MidpointRounding.AwayFromZero);
        }
    }

    /// <summary>
    /// The element reached moves on to its repeat index, or to the next one; past the last, the
    /// monster idles unless the hide timer has set another state meanwhile.
    /// </summary>
    void NextElement()
    {
        if (m_aMoveElementArray[elementCount].repeat != "null")
        {
            elementCount = System.Convert.ToInt32(m_aMoveElementArray[elementCount].repeat);
        }
        else
        {
            elementCount++;
            if (elementCount >= m_aMoveElementArray.Length && m_eMonsterState == MonsterState.MoveNextElement)
            {
                m_eMonsterState = MonsterState.Idle;
            }
        }
    }

    public int GetAttackPoint()
    {
        return m_iAttackPoint;
    }

    public void SetAttackPoint(int attack)
    {
        this.m_iAttackPoint = attack;
    }
    public bool GetDrawLine() { return m_bDrawLine; }

    public void SetDrawLine(bool isDraw)
    {
        this.m_bDrawLine = isDraw;
    }

    public bool GetDrawStopPoint()
    {
        return m_bDrawMonsterStopPoint;
    }

    public void SetDRawStopPoint(bool isDraw)
    {
        this.m_bDrawMonsterStopPoint = isDraw;
    }

    /// <summary>
    /// Halts the FSM, the hide timer and the movement, and records the freeze start so HideMonster
    /// can shorten its next wait. Zeroing moveTime restarts the interrupted segment from the
    /// current position.
    /// </summary>
    public void SetFreeze(float freezeTime)
    {
        DDDebug.Log("freeze start" + Time.time);
        m_FreezeStartTime = Time.time;
        m_FreezeTime = freezeTime;
        m_IsFreeze = true;
        StopAllCoroutines();
        moveTime = 0;

        StartCoroutine(Freeze_Col());
    }

    /// <summary>
    /// After the freeze time, a new hide timer and a new FSM loop start and resume whichever state
    /// was current.
    /// </summary>
    IEnumerator Freeze_Col()
    {
        spriteRenderer.color = Color.blue;
        yield return new WaitForSeconds(m_FreezeTime);
        spriteRenderer.color = Color.white;
        m_IsFreeze = false;

        StartCoroutine(HideMonster());
        StartCoroutine(FSM());
        DDDebug.Log("freeze end" + Time.time);
    }

    /// <summary>
    /// Scales each element's speed in place by speed + 1; e.g. 0.5 makes each speed 1.5 times
    /// higher, and a second call multiplies again.
    /// </summary>
    public void SetMosterTombInfo(float speed, int attackPoint)
    {
        foreach (var _moveElemnet in m_aMoveElementArray)
        {
            _moveElemnet.speed = _moveElemnet.speed * (speed + 1);
        }

        m_iAttackPoint = attackPoint;

    }
}
