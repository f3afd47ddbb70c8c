/*
 * Places a pooled marker at a target's position plus an offset, and can run a countdown that calls
 * a callback when it runs out. The countdown only advances between OnActive and OnDeactivate, and
 * DelayHide starts it. Deactivating cancels any pending countdown.
 */
using UnityEngine;

namespace RENLAVO.Raid
{
	public class TargetArrowControl : MonoBehaviour, ObjectPoolData
	{
		private Camera m_GameCamera;
		private Camera m_UiCamera;
		private bool m_IsActive = false;
		
		private bool m_IsDelay = false;
		private float m_DelayTime = 0.0f;
		private OnDelayCallback m_Callback = null;
		public delegate void OnDelayCallback();

		#region MonoBehaviour functions
		
		private void Awake()
		{
			if (m_GameCamera == null)
				m_GameCamera = Camera.main;
			
			if (m_UiCamera == null)
				m_UiCamera = NGUITools.FindCameraForLayer (gameObject.layer);
		}
		
		private void Update()
		{
			if (m_IsActive == false) return;
			
			if (m_IsDelay)
			{
				m_DelayTime -= Time.deltaTime;
				
				// Fires on the first frame the remaining time drops below zero. With a null
				// callback the delay stays armed and nothing is called.
				if (m_DelayTime < 0f)
				{
					if (m_Callback != null)
					{
						m_IsDelay = false;
						
						m_Callback();
					}
				}
			}
		}
		#endregion


		public void SetTarget( Transform target , Vector3 offset )
		{
			Vector3 xPosition = target.position;

			xPosition += offset;
			
			transform.localPosition = xPosition;
		}
		
		public void DelayHide( float time , OnDelayCallback callback )
		{
			m_Callback		= callback;
			m_DelayTime		= time;
			m_IsDelay		= true;
		}
		
		public void OnActive()
		{
			m_IsActive = true;
			
			gameObject.SetActive( true );
		}
		
		public void OnDeactivate()
		{
			m_IsActive = false;
			
			m_IsDelay = false;
			
			gameObject.SetActive( false );
		}
	}
}
