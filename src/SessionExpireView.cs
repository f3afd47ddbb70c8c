/*
 * Session timer that survives scene loads. Once per real-time second it checks whether the shared
 * deadline has passed and, the first time it has, opens the session-expired network alert.
 */
using System.Collections;

using UnityEngine;

public class SessionExpireView : MonoBehaviour
{
    private bool isExpire;
    /// <summary>
    /// Static, so ResetTime can push the deadline without an instance: with staticSessionExpire
    /// 600, a reset at real time 100 gives a deadline of 700.
    /// </summary>
    private static float sessiontExpireTime;

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        isExpire = false;
        sessiontExpireTime = RequestPacket.staticSessionExpire + Time.realtimeSinceStartup;
        StartCoroutine(SessionTimer());
    }

    public static void ResetTime()
    {
        sessiontExpireTime = RequestPacket.staticSessionExpire + Time.realtimeSinceStartup;
    }

    private IEnumerator SessionTimer()
    {
        while (true)
        {
            float time = sessiontExpireTime - Time.realtimeSinceStartup;
            // Nothing clears isExpire, ResetTime included, so one instance shows the alert at most
            // once. WaitForSecondsRealtime keeps the loop ticking while timeScale is 0.
            if (time < 0 && isExpire == false)
            {
                isExpire = true;
                NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", 
                    RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_EXPIRED_DES"), 
                    RENLAVO.Language.TextLoader.GetText("ERROR_SESSION_EXPIRED_HEADER"), 
                    null);
            }
            
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
