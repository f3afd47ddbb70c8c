/*
 * Chaser that walks, in order, the children of the object tagged WayPointRoot. FSM loops forever,
 * starting the coroutine named after the current State and waiting for it. Each state method runs
 * once per pass and sets the next state. GetWayPoint places the monster on the current waypoint.
 * WaitDelay hides the sprite for waitTime. MoveNextElement steps one frame toward the next point.
 * PlaySkill pauses at StopPoint-tagged points. Idle follows the last point. Speed and delays come
 * from DungeonController; SetEndMode switches to GameEnd.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FollowMonster : MonoBehaviour {

	public enum FollowState{Idle, GetWayPoint, WaitDelay, MoveNextElement, PlaySkill, GameEnd}

	public float moveSpeed = 5f;
	public float waitTime = 1f;
	public float stopTime = 1f;
	
	SpriteRenderer spriteRenderer;
	public Animator followmonsterAnimator;
	private int elementCount ;
	List<Transform> WayPointList = new List<Transform>();
	const string WayPointRootTag = "WayPointRoot";
	
	private int damage = default (int);
	FollowState State = FollowState.GetWayPoint;
	
	void Start () 
	{
		initMonster();
	}
	public void SetMonster(){
		DungeonController dungeonController = new DungeonController();
		moveSpeed = dungeonController.GetTombBossSpd();
		waitTime = dungeonController.GetTombBossDelay();
		stopTime = dungeonController.GetTombBossStopTime();
	}
	//초기화
	void initMonster()
	{
		gameObject.layer = 8; // 8번 레이어 이펙트
		spriteRenderer = GetComponentInChildren<SpriteRenderer>();
		elementCount = 0;
		State = FollowState.GetWayPoint;
		SetMonster();
		StartCoroutine(FSM());
	}
	
	IEnumerator Idle()
	{
		yield return null;
	}
	
	IEnumerator WaitDelay()
	{
		spriteRenderer.enabled = false;
		yield return new WaitForSeconds (waitTime);
		spriteRenderer.enabled = true;
		State = FollowState.MoveNextElement;
	}
	
	IEnumerator GetWayPoint()
	{
		WayPointList.Clear ();
		
		Transform waypointRoot = GameObject.FindGameObjectWithTag(WayPointRootTag).transform; 
		foreach(Transform tf in waypointRoot)
		{
			WayPointList.Add(tf);
		}
		
		// elementCount is 0 after initMonster, so the monster appears on the first child and then
		// heads for the second.
		transform.position = WayPointList[elementCount].position;

		elementCount++;
		State = FollowState.WaitDelay;
		yield return null;
	}
	
	IEnumerator FSM()
	{
		while(true)
		{
			// State.ToString() must match a coroutine method name exactly; renaming an enum member
			// or a state method breaks this lookup.
			yield return StartCoroutine(State.ToString());
		}
	}
	
	IEnumerator MoveNextElement()
	{
		Vector3 targetPos = WayPointList[elementCount].transform.localPosition;
		Vector3 dir = targetPos - transform.localPosition;

		Vector3 newPos = transform.localPosition + dir.normalized * moveSpeed * Time.deltaTime;
		transform.localPosition = newPos;
		
		
		//최종위치에 도착하면 다음 에포짓으로.
		if(Vector3.Distance(newPos, targetPos) < 0.1f)
		{
			transform.localPosition = targetPos;
			
			// A StopPoint sets PlaySkill, but on the last waypoint Idle below overrides it.
			// Example with 3 waypoints: reaching index 2 makes elementCount 3, so the state is
			// Idle.
			if(WayPointList[elementCount].CompareTag("StopPoint"))
			{
				State = FollowState.PlaySkill;
			}
			
			elementCount++;
			
			if(elementCount >= WayPointList.Count)
			{
				State = FollowState.Idle;
			}
		}
		
		// Faces right only for positive x movement; zero or negative x flips the sprite left.
		transform.localScale = new Vector3( (dir.x>0) ? 1:-1, 1, 1);
		

		// Sorting order comes from world y. Example: y 1.25 gives 12.5, which rounds away from
		// zero to 13, so the order is -13 and lower objects draw on top.
		spriteRenderer.sortingOrder = -(int)System.Math.Round(transform.position.y * 10, System.MidpointRounding.AwayFromZero);
		
		yield return null;
	}
	
	IEnumerator PlaySkill()
	{
		yield return new WaitForSeconds (stopTime);
		State = FollowState.MoveNextElement;
	}

	IEnumerator GameEnd(){
		// A timeScale of 0 freezes scaled-time movement and waits game-wide while the attack
		// trigger is set.
		Time.timeScale = 0.0f;
		followmonsterAnimator.StopPlayback ();
		followmonsterAnimator.SetTrigger("Attack");
		State = FollowState.Idle;
		StopCoroutine ("FSM");
		yield return null;
	}

	public void SetEndMode(){
		StopCoroutine ("FSM");
		State = FollowState.GameEnd;
		StartCoroutine ("FSM");
	}
}
