using UnityEngine;
using System.Collections;

[System.Serializable]
public class ConfigManager : MonoBehaviour
{
    public enum GAMESERVER_URL
    {
        DEV = 0,
        OTA,
        QA,
        RELEASE,
    }

    public enum SWITCH
    {
        OFF = 0,
        ON = 1,
    }

    public enum InGameLoadModeType
    {
        SCENE = 0,
        SCRIPT,
    }

    private static ConfigManager instanceRef;

    #region Public Vars

    public static readonly string BundleID = "com.galrarex.ddelivery.normal.freefull.google.global.android.common";
    public static readonly string AppID = "com.galrarex.ddelivery.normal.freefull.google.global.android.common";
    public static string Country = "KR";
    public static readonly string GameVersion = "1.1.0";
    public static readonly string BuildNumber = "1";
    //요청 시도 총 횟수
    public static readonly int PacketResendTime = 3;
    public static string PushToken = "asdf";
    public static string OSVersion;
    public static string DeviceModel;

    public GAMESERVER_URL m_eServerURL;
    public SWITCH IsCheatMode;
    //OTA 모듈 사용 여부
    public SWITCH m_eOTAModule;
    //네트워크 모드
    public SWITCH m_eNetWorkMode;
    public InGameLoadModeType m_eInGameLoadMode;
    public SWITCH m_eTestLoop;
    public SWITCH m_eiPhoneX;

    public int hiveVIDInEditor;
    public int HiveVid;

    [System.NonSerialized]
    public int optionType = 3;
    public string hiveID = "Guest";

    #endregion

    private AndroidSystemUI systemUI;

    AndroidJavaClass jc;
    AndroidJavaObject activity;
    AndroidJavaObject intent;

    public static ConfigManager Instance
    {
        get
        {
            if (instanceRef == null)
            {
                instanceRef = FindObjectOfType<ConfigManager>();
                if (instanceRef == null)
                {
                    GameObject g = new GameObject();
                    g.name = "ConfigManager";
                    instanceRef = g.AddComponent<ConfigManager>();
                    DontDestroyOnLoad(g);
                }
            }
            return instanceRef;
        }
    }

    void OnApplicationQuit()
    {
        instanceRef = null;
    }
    
    void Awake()
    {
        DontDestroyOnLoad(this);

        Application.targetFrameRate = 45;

        OSVersion = SystemInfo.operatingSystem.Replace("Android OS ", string.Empty)
            .Split(new char[] { '/' })[0];
        string[] arr = OSVersion.Split('.');
        string v = string.Format("{0}.{1}.{2}", arr[0], arr.Length <= 1 ? "0" : arr[1], arr.Length <= 2 ? "0" : arr[2]);
        OSVersion = v;

        DDDebug.Log("OS ver = " + OSVersion);
        DeviceModel = SystemInfo.deviceModel;

        Screen.sleepTimeout = -1;
        Screen.fullScreen = true;
        SetDeviceSetting();

        jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
        intent = activity.Call<AndroidJavaObject>("getIntent");

        Debug.Log("intent : " + intent.Call<string>("getAction"));

        if (intent.Call<string>("getAction").ToString().Equals("com.google.intent.action.TEST_LOOP"))
        {
            m_eTestLoop = SWITCH.ON;
        }
        else
        {
            m_eTestLoop = SWITCH.OFF;
        }
    }

    void SetDeviceSetting()
    {
#if UNITY_EDITOR && UNITY_ANDROID
        HiveVid = hiveVIDInEditor;
        IsCheatMode = SWITCH.ON;
        m_eNetWorkMode = SWITCH.OFF;
        PushToken = "asdf";
#else
        IsCheatMode = SWITCH.OFF;
        m_eNetWorkMode = SWITCH.ON;
        PushToken = "asdf";
#endif
    }

    IEnumerator SystemUIRun()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);
            systemUI.Run();
        }
    }


    #region Config

    public InGameLoadModeType InGameLoadMode { get { return m_eInGameLoadMode; } }

    public RENLAVO.Table.SysCommonTableInfo Option
    {
        get { return RENLAVO.Table.TableLoader<RENLAVO.Table.SysCommonTableLoader, RENLAVO.Table.SysCommonTableInfo>.Instance.GetInfo(optionType); }
    }

    #endregion

    public void IsiPhoneX()
    {
        //iPhone X 일때 ( iPhone10,3 === iPhone10,6 == iPhone X )
        if(SystemInfo.deviceModel == "iPhone10,3" || SystemInfo.deviceModel == "iPhone10,6")
            m_eiPhoneX = SWITCH.ON;
        else
            m_eiPhoneX = SWITCH.OFF;
		
		var result = GetSafeAreaInsets();
        if (result)
        {
            m_eiPhoneX = SWITCH.ON;
        }
        else
        {
            m_eiPhoneX = SWITCH.OFF;
        }
    }

	[System.Runtime.InteropServices.DllImport("__Internal")]
    static extern bool GetSafeAreaInsets();
}
