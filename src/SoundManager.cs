/*
 * Single entry point for game audio. On first use, Instance instantiates the SoundCommon prefab
 * from Resources, and Awake finds or adds a BGMSoundControl and an EffectSoundControl. Play
 * requests check the player's sound option before forwarding to the matching control. Stop and
 * on/off requests are forwarded directly. The BGM on/off pair uses channel 0, while the effect
 * pair also toggles BGM channel 1.
 */
using System.Linq;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	#region [Property]
	public static SoundManager Instance
	{
		get
		{
			// OnDestroy and OnApplicationQuit reset instanceRef, so the next access builds a fresh
			// instance from the prefab.
			if (instanceRef == null)
			{
				GameObject go = Resources.Load("SoundCommon") as GameObject;
				instanceRef = GameObject.Instantiate(go).GetComponent<SoundManager>();
			}

			return instanceRef;
		}
	}
	#endregion
	
	#region [Field]
	private static SoundManager instanceRef = null;
	
	private BGMSoundControl m_scBGMControl = null;
	private EffectSoundControl m_scEffectControl = null;

	[System.NonSerialized]
	public string m_strFolderPath = "Sound/";
	#endregion

	#region [UnityBuiltInMethods]
	void OnDestroy()
	{
		BGMAllStop();
		instanceRef = null;
	}

	void OnApplicationQuit()
	{
		BGMAllStop();
		instanceRef = null;
	}
	
	void Awake()
	{
		// DontDestroyOnLoad on this component keeps its whole game object alive across scene
		// changes.
		DontDestroyOnLoad(this);
		
		m_scBGMControl = GetComponentInChildren<BGMSoundControl>();
		if (m_scBGMControl == null)
			m_scBGMControl = gameObject.AddComponent<BGMSoundControl>();

		m_scEffectControl = GetComponentInChildren<EffectSoundControl>();
		if (m_scEffectControl == null)
			m_scEffectControl = gameObject.AddComponent<EffectSoundControl>();
	}
	#endregion
	
	#region [Method]
	public void	BGMSoundPlay(string path,bool bLoop = true, BGMSoundControl.BGM_CHANNEL eChannel = BGMSoundControl.BGM_CHANNEL.MAIN)
	{
		// The option is compared against the string "off", and any other value lets the music
		// play.
		if (PlayerOption.GetOption(PlayerOption.Option.Sound).Equals("off"))		//사운드 꺼져잇으면 리턴.
			return;
		string strFindName = path;

		if(m_scBGMControl)
			m_scBGMControl.BGMPlay(strFindName, bLoop, eChannel);
	}

	public void BGMAllStop()
	{
		if (m_scBGMControl)
			m_scBGMControl.BGMAllStop();
	}

	public void BGMStop(string path)
	{
		// The BGM control matches clip names, so only the part after the last '/' is kept; for
		// example, "Sound/Field/Town" becomes "Town".
		string strFindName = path.Split('/').Last();

		if (m_scBGMControl)
			m_scBGMControl.BGMStop(strFindName);
	}

	public void EffectAllStop()
	{
		if (m_scEffectControl)
			m_scEffectControl.AllEffectStop();
	}

	public void	EffectSoundPlay(string path, float fDelayTime = 0f)
	{
		if(PlayerOption.GetOption(PlayerOption.Option.Sound).Equals("off"))		//사운드 꺼져잇으면 리턴.
			return;

		string strFindName = path;

		if (m_scEffectControl)
			m_scEffectControl.EffectPlay(strFindName, fDelayTime);
	}
	//사운드2개주고 1/2으로.
	public void EffectSoundPlay(string strEffectNameA, string strEffectNameB, float fDelayTime = 0f)
	{
		// Random.Range with int bounds excludes the upper one, so this yields 0 or 1 with even
		// odds.
		int random = Random.Range(0, 2);
		string strEffectName;
		if (random == 0)
		{
			strEffectName = strEffectNameA;
		}
		else
		{
			strEffectName = strEffectNameB;
		}
		// The one-name overload plays it, unless the sound option is off.
		EffectSoundPlay(strEffectName, fDelayTime);
	}
	//사운드4개를 주고 1/4으로 해줌.
	public void EffectSoundPlay(string strEffectNameA, string strEffectNameB, string strEffectNameC, string strEffectNameD, float fDelayTime = 0f)
	{
		// This yields 0 to 3, so each name has a one-in-four chance and one branch below always
		// sets strEffectName.
		int random = Random.Range(0, 4);
		
		string strEffectName = string.Empty;
		if (random == 0)
		{
			strEffectName = strEffectNameA;
		}
		else if (random == 1)
		{
			strEffectName = strEffectNameB;
		}
		else if (random == 2)
		{
			strEffectName = strEffectNameC;
		}
		else if (random == 3)
		{
			strEffectName = strEffectNameD;
		}
		// The one-name overload plays it, unless the sound option is off.
		EffectSoundPlay(strEffectName, fDelayTime);
	}
	#endregion

	/// <summary>
	/// Channel 0 is BGM_CHANNEL.MAIN; this replays its current clip without reloading it.
	/// </summary>
	public void BGMSoundOn()
	{
		DDDebug.Log("BGM Sound On");
		if (m_scBGMControl)
			m_scBGMControl.BGMSoundOn(0);
	}

	public void BGMSoundOff()
	{
		DDDebug.Log("BGM Sound Off");
		if (m_scBGMControl)
			m_scBGMControl.BGMSoundOff(0);
	}

	public void EffectSoundOn()
	{
		DDDebug.Log("Effect Sound On");

		if (m_scEffectControl)
			m_scEffectControl.EffectSoundOn();

		// Effects share their on/off switch with the SECOND BGM channel, index 1.
		if (m_scBGMControl)
			m_scBGMControl.BGMSoundOn(1);
	}

	public void EffectSoundOff()
	{
		DDDebug.Log("Effect Sound Off");
		
		if (m_scEffectControl)
			m_scEffectControl.EffectSoundOff();
		if (m_scBGMControl)
			m_scBGMControl.BGMSoundOff(1);
	}
}
