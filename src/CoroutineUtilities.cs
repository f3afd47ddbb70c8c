/*
 * A coroutine that waits out a delay in unscaled real time, so it still finishes while
 * Time.timeScale is zero.
 */
using System.Collections;

public static class CoroutineUtilities
{
    [System.Obsolete("use WaitForSecondsRealtime Class")]
    public static IEnumerator WaitForRealTime(float delay)
    {
        float pauseEndTime = UnityEngine.Time.realtimeSinceStartup + delay;
        while (UnityEngine.Time.realtimeSinceStartup < pauseEndTime)
        {
            yield return 0;
        }
    }
}
