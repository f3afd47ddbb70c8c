/*
 * Plays background music on two channels, each backed by an AudioSource that Awake adds to this
 * game object. BGMPlay is the entry point. If the channel already holds a clip with the requested
 * name, BGMPlay only restarts playback when it has stopped. Otherwise it loads the clip through
 * DDResource, assigns it to that channel's source and plays it. m_audioClip and m_audioSource
 * share the same channel index, so InitAudio must run before any play or stop call.
 */
using UnityEngine;

public class BGMSoundControl : MonoBehaviour
{
	public enum BGM_CHANNEL
	{
		MAIN = 0,
		SECOND,
		MAX_INDEX,
	}

	private AudioSource[] m_audioSource;
	private AudioClip[] m_audioClip = new AudioClip[(int)BGM_CHANNEL.MAX_INDEX];

	void Awake()
	{
		InitAudio();
	}

	void InitAudio()
	{
		for (int i = 0; i < (int)BGM_CHANNEL.MAX_INDEX; i++)
		{
			gameObject.AddComponent<AudioSource>();
			m_audioClip[i] = null;
		}

		// GetComponents returns every AudioSource on the object in component order, and channel i
		// uses the i-th one.
		m_audioSource = gameObject.GetComponents<AudioSource>();
	}

	private void BGMUnLoad(BGM_CHANNEL eChannel)
	{
		if (m_audioClip[(int)eChannel] != null)
			m_audioClip[(int)eChannel] = null;
	}

	private bool BGMLoad(string strBGMName, BGM_CHANNEL eChannel)
	{
		// Clearing the slot first means the lookup below always runs, so DDResource is asked for
		// the clip on every load.
		BGMUnLoad(eChannel);

		if (m_audioClip[(int)eChannel] == null)
			m_audioClip[(int)eChannel] = DDResource.LoadSound(strBGMName) as AudioClip;

		if (m_audioClip[(int)eChannel] == null)
		{
			DDDebug.Log("Error! Not Find BGM Sound : " + strBGMName);
			return false;
		}

		return true;
	}

	private bool CheckPlayBGM(string strCheckBGMName,BGM_CHANNEL eChannel)
	{
		if (m_audioClip[(int)eChannel] && m_audioClip[(int)eChannel].name == strCheckBGMName)
			return true;
		else
			return false;
	}

	private void StartPlayBGM(BGM_CHANNEL eChannel)
	{		
		m_audioSource[(int)eChannel].Play();
	}

	public void BGMPlay(string strBGMName, bool bLoop,BGM_CHANNEL eChannel)
	{
		if (CheckPlayBGM(strBGMName,eChannel) == false)
		{
			if (BGMLoad(strBGMName, eChannel))
			{
				m_audioSource[(int)eChannel].Stop();
				m_audioSource[(int)eChannel].clip = m_audioClip[(int)eChannel];
				m_audioSource[(int)eChannel].loop = bLoop;
				m_audioSource[(int)eChannel].playOnAwake = false;

				StartPlayBGM(eChannel);
			}
		}
		else
		{
			if (m_audioSource[(int)eChannel].isPlaying == false)
				StartPlayBGM(eChannel);
		}
	}

	public void BGMStop(string strBGMName)
	{
		for (int i = 0; i < (int)BGM_CHANNEL.MAX_INDEX; i++)
		{
			// This compares against the clip name, so callers pass a bare name rather than a
			// folder path.
			if (m_audioSource[i].isPlaying && m_audioSource[i].clip.name == strBGMName)
				m_audioSource[i].Stop();
		}
	}

	public void BGMAllStop()
	{
		for (int i = 0; i < (int)BGM_CHANNEL.MAX_INDEX; i++)
		{
			m_audioSource[i].Stop();
		}
	}

	/// <summary>
	/// iChannel indexes m_audioSource directly: 0 is MAIN and 1 is SECOND. Stop keeps the assigned
	/// clip, so BGMSoundOn can restart it.
	/// </summary>
	public void BGMSoundOff(int iChannel)
	{
		m_audioSource[iChannel].Stop();
	}

	public void BGMSoundOn(int iChannel)
	{
		m_audioSource[iChannel].Play();
	}
}
