/*
 * Moves a monster along a list of points, where each MoveElement holds a point, a speed and a
 * repeat field. Start sets the first state, and FSM then runs, one after another, the coroutine
 * whose name matches the current state. InitFirstPosition snaps to element 0, MoveNextElement
 * steps toward the current element each frame, and the monster idles once a path that does not
 * loop runs past its last element.
 */
using UnityEngine;
using System.Collections;


[System.Serializable]
public class MoveElement
{
    public float x;
    public float y;
    public float speed;
    public string repeat;
    public MoveElement (){}
    public MoveElement(float x, float y, float speed, string repeat)
    {
        this.x = x;
        this.y = y;
        this.speed = speed;
        this.repeat = repeat;
    }  
}
public class Monster : MonoBehaviour 
{
    public enum MonsterState
    {
        None,
        Idle,
        InitFirstPosition,
        MoveNextElement,
    }

    public MoveElement[]    m_aMoveElementArray;
    [SerializeField]
    private int m_iAttackPoint;

    private MonsterState    m_eMonsterState;

    private int elementCount;


    void Awake()
    {
        elementCount = 0;

    }
    
    void Start()
    {
        transform.localPosition = new Vector3(0, 0, 0);
        m_eMonsterState = MonsterState.InitFirstPosition;
        StartCoroutine(FSM());
    }

    private IEnumerator FSM()
    {
        // Each state coroutine is started by its method name and awaited before the state is read
        // again, so a state change takes effect on the next pass; Idle yields one frame, so the
        // loop keeps polling.
        while (true)
        {
            yield return StartCoroutine(m_eMonsterState.ToString());
        }
    }

    IEnumerator Idle()
    { yield return null; }


    IEnumerator InitFirstPosition()
    {
        elementCount = 0;
        // The array must hold at least one element; a one-element path goes straight to Idle.
        transform.localPosition = new Vector3(m_aMoveElementArray[elementCount].x, m_aMoveElementArray[elementCount].y, 0);
        elementCount ++;
        m_eMonsterState = elementCount < m_aMoveElementArray.Length ? MonsterState.MoveNextElement : MonsterState.Idle;

        yield return null;
    }


    IEnumerator MoveNextElement()
    {
        Vector3 targetPos = new Vector3(m_aMoveElementArray[elementCount].x, m_aMoveElementArray[elementCount].y, 0);

       
        Vector3 dir = (targetPos - transform.localPosition);
        Vector3 newPos = transform.localPosition + dir.normalized * Mathf.Min(m_aMoveElementArray[elementCount].speed * Time.deltaTime, dir.magnitude);

        transform.localPosition = newPos;

        // Arrival is accepted within 0.1 units. The step stops at the target, so a fast monster
        // does not overshoot it.
        if (Vector3.Distance(newPos, targetPos) < 0.1f)
        {
            // A repeat other than "null" is parsed as the index to continue from; e.g. repeat "1"
            // on the last of three elements loops 1, 2, 1, 2. A non-numeric string makes
            // Convert.ToInt32 throw.
            if (m_aMoveElementArray[elementCount].repeat != "null")
            {
                elementCount = System.Convert.ToInt32(m_aMoveElementArray[elementCount].repeat);
            }
            else
            {
                elementCount++;
                if (elementCount >= m_aMoveElementArray.Length)
                {
                    m_eMonsterState = MonsterState.Idle;
                }
            }
        }

        yield return null;
    }

    public int GetAttackPoint()
    {
        return m_iAttackPoint;
    }

    public void SetAttackPoint(int attack)
    {
        this.m_iAttackPoint = attack;
    }
}
