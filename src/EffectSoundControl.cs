/*
 * Plays one-shot sound effects through a single AudioSource that Awake adds to this object,
 * optionally after a delay run as a coroutine.
 */
using UnityEngine;
using System.Collections;

public class EffectSoundControl : MonoBehaviour
{
	[SerializeField]
	private AudioSource m_audioSource;

	void Awake()
	{
		InitAudio();
	}

	void InitAudio()
	{
		m_audioSource = gameObject.AddComponent<AudioSource>();
	}

	private AudioClip EffectLoad(string strEffectName)
	{
		return DDResource.LoadSound(strEffectName) as AudioClip;
	}

	private IEnumerator EffectPlaySchedule(string strEffectName,float fDelayTime)
	{
		// A delay of zero or less plays in the frame the coroutine starts. WaitForSeconds counts
		// scaled time, so the delay stretches with Time.timeScale.
		if (fDelayTime > 0)
			yield return new WaitForSeconds(fDelayTime);

		// PlayOneShot lets several effects overlap on one source, and DDResource.LoadSound is
		// called for every play.
		m_audioSource.PlayOneShot(EffectLoad(strEffectName));
	}

	public void EffectPlay(string strEffectName, float fDelayTime)
	{
		StartCoroutine(EffectPlaySchedule(strEffectName, fDelayTime));
	}

	public void AllEffectStop()
	{
		DDDebug.Log("AllEffectStop");
		m_audioSource.Stop();
	}

	public void EffectSoundOn() 
	{ 
	}

	public void EffectSoundOff() 
	{ 
	}
}
