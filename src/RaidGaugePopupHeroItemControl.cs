using System.Collections;
using UnityEngine;

/// <summary>
/// Raid gauge popup hero item control.
/// </summary>
public class RaidGaugePopupHeroItemControl : MonoBehaviour
{
    public UITexture m_texHeroProfile; /// profile
    [SerializeField]
    private UILabel m_GuageLabel; /// gauge
    [SerializeField]
    private UISprite m_Dimmed; /// gray
    [SerializeField]
    private UISprite m_Death; /// dead mark
    [SerializeField]
    private SpriteRenderer m_ActiveRender;
    public UIButton m_Button; 

    private bool m_IsLocking;
    private Hero m_Hero; /// hero object

    /// <summary>
    /// Gets or sets the m_ remaining time.
    /// </summary>
    /// <value>The m_ remaining time.</value>
    public float m_RemainingTime { get; set; }
    /// <summary>
    /// Gets or sets the m_ start lock time.
    /// </summary>
    /// <value>The m_ start lock time.</value>
    public float m_StartLockTime { get; set; }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Death mark starts hidden, so an item shows as alive until SetDeath(true).
        SetDeath(false);
    }
    /// <summary>
    /// Sets the info.
    /// </summary>
    /// <param name="hero">Hero.</param>
    public void SetInfo(Hero hero)
    {
        m_Hero = hero;
    }
    /// <summary>
    /// Sets the guage label.
    /// </summary>
    /// <param name="guage">Guage.</param>
    public void SetGuageLabel(int guage)
    {
        // Zero or negative gauge shows an empty label instead of "0".
        m_GuageLabel.text = guage <= 0 ? string.Empty : guage.ToString();
    }
    /// <summary>
    /// Starts the lock.
    /// </summary>
    /// <param name="startTime">Start time.</param>
    /// <param name="remainingTime">Remaining time.</param>
    public void StartLock(float startTime, float remainingTime = 0)
    {
        // A dead hero is dimmed fully at once with no countdown; a living hero gets the timed
        // cooldown.
        if (m_Hero.m_IsDead) SetLock(true);
        else StartCoroutine(Lock_Col(startTime, remainingTime));
    }
    /// <summary>
    /// Sets the lock.
    /// </summary>
    /// <param name="isLock">If set to <c>true</c> is lock.</param>
    public void SetLock(bool isLock)
    {
        // While the countdown coroutine runs, lock requests are ignored; the coroutine itself
        // re-enables the button and hides the dim when it ends.
        if (m_IsLocking) return;
        m_Button.enabled = !isLock; 
        m_ActiveRender.enabled = !isLock;
        m_Dimmed.enabled = isLock;
        m_Dimmed.fillAmount = 1f;
    }
    /// <summary>
    /// Sets the death.
    /// </summary>
    /// <param name="isDeath">If set to <c>true</c> is death.</param>
    public void SetDeath(bool isDeath)
    {
        m_Death.enabled = isDeath;
    }
    /// <summary>
    /// Lock_s the col.
    /// </summary>
    /// <returns>The col.</returns>
    /// <param name="startTime">Start time.</param>
    /// <param name="remainingTime">Remaining time.</param>
    private IEnumerator Lock_Col(float startTime, float remainingTime = 0)
    {
        m_StartLockTime = startTime;
        m_IsLocking = true;
        m_Button.enabled = false;

        float timeMax = startTime;
        // A remaining time under 0.001 counts as none, so the default 0 starts the full cooldown.
        // A positive value resumes it: start 10 and remaining 4 begins at fill 0.4.
        float time = remainingTime < 0.001f ? startTime : remainingTime;

        m_ActiveRender.enabled = false;
        m_Dimmed.enabled = true;

        while (time > 0f)
        {
            time -= Time.deltaTime;
            m_RemainingTime = time;
            // Dim shrinks with the time left: max 10 with 2.5 left gives fill 0.25.
            m_Dimmed.fillAmount = time / timeMax;

            yield return null;
        }

        m_ActiveRender.enabled = true;
        m_Button.enabled = true;
        m_IsLocking = false;

        // Zero start time marks that no lock is running; m_RemainingTime keeps its last value,
        // which can be just below zero.
        m_StartLockTime = 0f;
        m_Dimmed.enabled = false;
    }
}
