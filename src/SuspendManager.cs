/*
 * Records when the app goes to the background and schedules or cancels one local push notification
 * through the hive SDK. Instance reuses a SuspendManager already in the scene or creates one on a
 * new game object. Awake keeps it alive across scene loads.
 */
using UnityEngine;

public class SuspendManager : MonoBehaviour
{
	private static SuspendManager s_Instance;

	public static SuspendManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = FindObjectOfType(typeof(SuspendManager)) as SuspendManager;
				if (s_Instance == null)
				{
					GameObject go = new GameObject("SuspendManager");
					s_Instance = go.AddComponent(typeof(SuspendManager)) as SuspendManager;
					DDDebug.Log("Fail to get SuspendManager Instance");
				}
			}
			return s_Instance;
		}
	}

	private float m_fPauseTime = 0f;
	
	void OnApplicationQuit()
	{
		s_Instance = null;
	}

	void Awake()
	{
		DontDestroyOnLoad(this);
	}

	public long GetSuspendStartTime()
	{
		// realtimeSinceStartup is in seconds and the cast truncates, so a pause at 125.7 returns
		// 125. The value is 0 until the first pause.
		return (long)m_fPauseTime;
	}

	void OnApplicationPause(bool pause)
	{
		if (pause)
		{
			DDDebug.Log("SuspendManager Game Pause !!!");
			
			m_fPauseTime = Time.realtimeSinceStartup;
			SuspendGame();
		}
		else
		{
			DDDebug.Log("SuspendManager Game Replay !!!");
			WakeUpGame();
		}
	}

	void SuspendGame()
	{
	}

	void WakeUpGame()
	{
	}

	public void onLocalPushCB(hive.ResultAPI result, hive.LocalPush localPush)
	{
		// 여기서는 Local Push가 등록됨을 알릴 뿐
		hive.Logger.log("SuspendManager.onLocalPushCB() Callback\n" + "result = " + result.toString() + "###" + localPush.toString());
	}

	public void PushNotification(string title, string msg, int delaySeconds)
	{
		// The alarm option is compared against the string "off", and any other value schedules the
		// push.
		if (PlayerOption.GetOption(PlayerOption.Option.AlarmGame) == "off")
		{
			return;
		}
		hive.LocalPush localPush = new hive.LocalPush();
		// noticeId는 중복 될만한 다른 곳에 없는 것으로 임의로 1
		// priority를 0-MAX로 해도 3~5개 이상 Local Push가 등록 되지 않음
		localPush.noticeId = 1;
		localPush.title = title;
		localPush.msg = msg;
		localPush.type = "bar";
		localPush.after = delaySeconds; //unit : second
		DDDebug.Log("SuspendManager.PushNotification() " + localPush.toString());
		hive.Push.registerLocalPush(localPush, onLocalPushCB);
	}

	public void RemoveNotification()
	{
		DDDebug.Log("SuspendManager.RemoveNotification()");
		// Cancels by the same fixed id 1 that PushNotification registers with.
		hive.Push.unregisterLocalPush(1);
	}
}
