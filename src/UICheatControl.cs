/*
 * Button handlers that leave or restart the in-game scene; ClearBtn also wipes the saved hero info
 * before reloading.
 */
using UnityEngine;

public class UICheatControl : MonoBehaviour
{
	public void ExitIngameBtn()
	{
		Time.timeScale = 1.0f;
		DDDebug.Log("Press Exit Button");

        DDSceneManager.Instance.ChangeScene("TownScene");
	}

	public void RetryIngameBtn()
	{
		Time.timeScale = 1.0f;
		DDDebug.Log("Press Retry Button");

		DDSceneManager.Instance.ReloadScene();
	}

	public void ClearBtn()
	{
		// Sets HERO_INFO to an empty string rather than deleting the key.
		PlayerPrefs.SetString("HERO_INFO", string.Empty);
		PlayerPrefs.Save();

		DDSceneManager.Instance.ReloadScene();
	}
}
