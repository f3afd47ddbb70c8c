/*
 * Scrolls the main camera upward in pages of 9 units as the cart climbs. CameraUpdate maps the
 * cart's y to a page number. On a change it starts CamerasScroll_Col, which raises the camera at
 * m_ScrollSpeed until it reaches the page target, then snaps to it. ResetPosition stops that
 * scroll and returns to page 0 at y 4.5.
 */
using UnityEngine;
using System.Collections;

public class FollowCartCamera : MonoBehaviour
{
	public enum CameraType
	{
		Type1,
		Type2
	}

	public CameraType m_CameraType;
	private int m_CurrentPage;
	public float m_ScrollSpeed = 7f;

	private Camera m_MainCamera;
	private Transform m_Transform;

	private float m_fCameraY;
	private float m_fCartPosY;
	private bool m_isPageChage;

	void Awake()
	{
		m_MainCamera = Camera.main;
		m_Transform = m_MainCamera.transform;
		// The camera's y at Awake is the base from which every page target is offset.
		m_fCameraY = m_Transform.localPosition.y;
		m_CurrentPage = 0;
		m_isPageChage = true;
	}
	
	public void ResetPosition()
	{
		float cameraRectHalfHeight = 4.5f;
		m_CurrentPage = 0;
		// StopCoroutine by name only stops coroutines started by that name, so CameraUpdate must
		// keep using the string overload.
		StopCoroutine ("CamerasScroll_Col");

		Vector3 pos = m_Transform.localPosition;
		pos.y = cameraRectHalfHeight;
		m_Transform.localPosition = pos;
	}

	public bool CameraUpdate(float cartPosY, float lastWayPointY)
	{
		int height = 9; //카메라가 몇 줄씩 넘어가야되는가
		// The ceiling is cast to int before dividing, so this is integer division. Example:
		// cartPosY 19.5 gives ceil(18.5)=19, and 19/9=2, so page 2 targets base y + 18.
		int targetPageNum = (int)Mathf.Ceil(cartPosY - 1f) / height;
		m_fCartPosY = cartPosY;

		if( m_CurrentPage != targetPageNum )
		{
			m_isPageChage = false;
		}

		// Returns true only when the page changed and a new scroll was started.
		if( m_CurrentPage == targetPageNum ) return false;

		m_CurrentPage = targetPageNum;

		float destPosY = m_fCameraY + targetPageNum * height;

		StartCoroutine("CamerasScroll_Col", destPosY);

		return true;
	}

	private void CameraTinyChange()
	{
		float camY;
		Vector3 pos = m_Transform.localPosition;
		camY = pos.y;

		float cartY = m_fCartPosY;

		if (cartY - camY > 3.1f)
		{
			StartCoroutine("CameraScroll_Up");
		}
		else if (camY - cartY > 3.5f)
		{
			StartCoroutine("CameraScroll_Down");
		}
	}

	IEnumerator CameraScroll_Up()
	{
		while (m_fCartPosY - m_Transform.localPosition.y > 2.9f)
		{
			Vector3 newPos = m_Transform.localPosition + Vector3.up * m_ScrollSpeed * Time.deltaTime;
			
			m_Transform.localPosition = newPos;

			yield return null;
		}
	}

	IEnumerator CameraScroll_Down()
	{
		while (m_Transform.localPosition.y - m_fCartPosY > 3.3f)
		{
			Vector3 newPos = m_Transform.localPosition + Vector3.down * m_ScrollSpeed * Time.deltaTime;

			m_Transform.localPosition = newPos;

			yield return null;
		}
	}

	IEnumerator CamerasScroll_Col(float targetPosY)
	{

		// The camera only scrolls upward: if the target is below the current y, the loop is
		// skipped and the camera snaps straight down to it.
		while (m_Transform.localPosition.y < targetPosY)
		{
			// With the iPhoneX switch on, the scroll stops early once the camera is more than 3.3
			// above the cart, leaving it short of the target.
			if(ConfigManager.Instance.m_eiPhoneX == ConfigManager.SWITCH.ON){

				Vector3 pos = m_Transform.localPosition;

				if(pos.y - m_fCartPosY > 3.3f)
				{
					m_isPageChage = true;
					yield break;
				}
			}

			Vector3 newPos = m_Transform.localPosition + Vector3.up * m_ScrollSpeed * Time.deltaTime;
			m_Transform.localPosition = newPos;

			yield return null;
		}
		Vector3 modifyPos = m_Transform.localPosition;
		modifyPos.y = targetPosY;
		m_Transform.localPosition = modifyPos;
		m_isPageChage = true;
	}
}
