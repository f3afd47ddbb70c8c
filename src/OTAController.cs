/*
 * On Awake, the current Android activity is fetched through UnityPlayer and OtaThread is posted to
 * its UI thread. OtaThread then gets the OTACertification instance and calls start with that
 * activity.
 */
using UnityEngine;

public class OTAController : MonoBehaviour
{	
	void Awake()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		// OtaThread runs later on the Android UI thread, so it fetches the activity again itself.
		context.Call("runOnUiThread", new AndroidJavaRunnable(OtaThread));
	}
	void OtaThread()
	{
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject context = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass ota = new AndroidJavaClass("com.com2us.module.otacertification.OTACertification");
		AndroidJavaObject c = ota.CallStatic<AndroidJavaObject>("getInstance");
		c.Call("start", context);
	}
}
