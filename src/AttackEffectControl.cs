/*
 * Pooled particle effect that restarts or stops all of its child particle systems. It also runs a
 * one-shot countdown that calls back once the time drops below zero. The countdown ticks only
 * while the effect is active, and deactivating cancels it.
 */
using UnityEngine;

public class AttackEffectControl : MonoBehaviour, ObjectPoolData 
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
	// 파티클들
	private ParticleSystem[] m_Particles;

	void Awake () 
	{
		m_Particles = transform.GetComponentsInChildren<ParticleSystem>();
		for (int i=0; i<m_Particles.Length; i++) {
			// Every child system draws on the "Player" sorting layer at order 2.
			m_Particles[i].GetComponent<Renderer>().sortingLayerName = "Player";
			m_Particles[i].GetComponent<Renderer>().sortingOrder = 2;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (!m_IsActive) {
			return;
		}
		if (m_IsDelay) {
			m_DelayTime -= Time.deltaTime;
			// A time of 0 fires on the first active frame. With a null callback the countdown
			// keeps running and never fires.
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
		for (int j=0; j<m_Particles.Length; j++) {
			m_Particles[j].Stop();
			m_Particles[j].Clear();
			// Stop, Clear and rewinding to 0 make a reused instance start from scratch instead of
			// continuing its old particles.
			m_Particles[j].time = 0f;
			m_Particles[j].Play(true);
		}
	}

	public void OnDeactivate()
	{
		m_IsActive = false;
		m_IsDelay = false;
		for (int i=0; i<m_Particles.Length; i++) {
			m_Particles[i].Stop();
		}
		gameObject.SetActive (false);
	}
}
