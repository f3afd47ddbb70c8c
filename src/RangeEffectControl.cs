using System;
using UnityEngine;

/// <summary>
/// Range effect control.
/// </summary>
public class RangeEffectControl : MonoBehaviour, ObjectPoolData
{
    public TweenColor m_TweenColor; /// white -> gray

    public void OnActive()
    {
        gameObject.SetActive(true);
    }

    public void OnDeactivate()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Starts the anim.
    /// </summary>
    /// <param name="playTime">Play time.</param>
    public void StartAnim(float playTime)
    {
        m_TweenColor.enabled = true;
        m_TweenColor.from = Color.white;
        m_TweenColor.to = Color.gray;
        // The white to gray fade takes a third of the play time: 3 s gives a 1 s tween.
        m_TweenColor.duration = playTime / 3f;
        m_TweenColor.ResetToBeginning();
        m_TweenColor.PlayForward();
    }
    /// <summary>
    /// Stops the anim.
    /// </summary>
    public void StopAnim()
    {
        // From and to are both red, so the marker turns and stays solid red.
        m_TweenColor.from = Color.red;
        m_TweenColor.to = Color.red;
        m_TweenColor.duration = 1f;
        m_TweenColor.ResetToBeginning();
        m_TweenColor.PlayForward();
    }
}
