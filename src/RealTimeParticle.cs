/*
 * Advances a ParticleSystem by real elapsed time each frame instead of scaled time, so it keeps
 * animating while Time.timeScale is 0. Stepping starts after a 0.5 second real-time delay.
 */
using System.Collections;
using UnityEngine;

public class RealTimeParticle : MonoBehaviour
{

    public static class CoroutineUtil
    {
        /// <summary>
        /// Polls realtimeSinceStartup once per frame, so the wait ignores timeScale.
        /// </summary>
        public static IEnumerator WaitForRealSeconds(float time)
        {
            float start = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup < start + time)
            {
                yield return null;
            }
        }
    }

    double lastTime;
    ParticleSystem particle;
    bool isStart = false;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    void Start()
    {
        lastTime = Time.realtimeSinceStartup;
        StartCoroutine(ActionStart());
    }

    IEnumerator ActionStart()
    {
        float delayTime = 0.5f;
        yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(delayTime));
        isStart = true;
    }

    void Update()
    {
        if(!isStart)
        {
            return;
        }

        // lastTime is set in Start, so the first step after the delay also covers the delay
        // itself, about 0.5 seconds of simulation at once. Later steps each cover one frame,
        // advancing children too without restarting.
        float timeElapsed = Time.realtimeSinceStartup - (float)lastTime;

        particle.Simulate(timeElapsed, true, false);
        lastTime = Time.realtimeSinceStartup;
    }
}
