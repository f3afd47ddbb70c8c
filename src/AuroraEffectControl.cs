/*
 * Pooled sprite effect that shows an image chosen by hero class. Like the particle effect, it runs
 * a countdown that calls back once the time drops below zero, and only while it is active.
 */
using UnityEngine;

public class AuroraEffectControl : MonoBehaviour, ObjectPoolData 
{
		// 델리겟
		public delegate void OnDelayCallback();
		private OnDelayCallback m_Callback;
		// 홀드 시간
		private float m_DelayTime;
		// 활성화
		private bool m_IsActive;
		// 홀드
		private bool m_IsDelay = false;

		[SerializeField]
		private SpriteRenderer m_Render;
		[SerializeField]
		private Sprite m_Warrior;
		[SerializeField]
		private Sprite m_Magician;
		[SerializeField]
		private Sprite m_Archer;

		void Awake () 
		{
		}
		
		// Update is called once per frame
		void Update () 
		{
				if (!m_IsActive) {
						return;
				}
				if (m_IsDelay) {
						m_DelayTime -= Time.deltaTime;
						// With a null callback m_IsDelay stays set and the countdown keeps going
						// without ever firing.
						if (m_DelayTime < 0f) {
								if (m_Callback != null) {
										m_IsDelay = false;
										m_Callback();
								}
						}
				}
		}

		public void DelayHide(float time, OnDelayCallback callback)
		{
				m_Callback = callback;
				m_DelayTime = time;
				m_IsDelay = true;
		}

		public void OnActive()
		{
				m_IsActive = true;
				gameObject.SetActive (true);
		}

		public void OnDeactivate()
		{
				m_IsActive = false;
				// Clearing m_IsDelay here drops a pending callback if the object is deactivated
				// before the countdown ends.
				m_IsDelay = false;
				gameObject.SetActive (false);
		}

		public void SetSkillMessage(HeroClassType heroClass)
		{
			switch (heroClass) {
			case HeroClassType.Warrior:
				m_Render.sprite = m_Warrior;
				break;
			// Wizard maps to the m_Magician sprite; any class not listed leaves the current sprite
			// unchanged.
			case HeroClassType.Wizard:
				m_Render.sprite = m_Magician;
				break;
			case HeroClassType.Archer:
				m_Render.sprite = m_Archer;
				break;
			}
		}
}
