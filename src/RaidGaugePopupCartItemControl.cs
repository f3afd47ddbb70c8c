/*
 * Drives the cart skill slot of the gauge popup: it shows the gauge number, toggles a locked look
 * and runs a timed cooldown in which the dimmed overlay drains from full to empty.
 */
using UnityEngine;
using System.Collections;

public class RaidGaugePopupCartItemControl : MonoBehaviour {

    [SerializeField]
    private UISprite m_HeroProfile;

    [SerializeField]
    private UILabel m_GuageLabel;

    [SerializeField]
    private SpriteRenderer m_ActiveRender;

    [SerializeField]
    private UISprite m_Dimmed;

    public UIButton m_Button;

    /// <summary>
    /// True while Lock_Col runs; SetLock is ignored during that time, so it cannot cut the cooldown
    /// short.
    /// </summary>
    private bool m_IsLocking;

    public void SetGuageLabel(int guage) {
        m_GuageLabel.text = guage.ToString();
    }

    public void SetLock(bool isLock) {
        if (m_IsLocking) {
            return;
        }
        m_Button.enabled = !isLock;
        m_ActiveRender.enabled = !isLock;
        m_Dimmed.enabled = isLock;
        m_Dimmed.fillAmount = 1.0f;
    }

    public void StartLock(float time) {
        StartCoroutine(Lock_Col(time));
    }

    /// <summary>
    /// The fill falls from 1 toward 0 as time runs out, e.g. a 2 s lock shows 0.5 after 1 s. A time
    /// of 0 or less skips the loop and unlocks at once.
    /// </summary>
    private IEnumerator Lock_Col(float time) {
        m_IsLocking = true;
        m_Button.enabled = false;
        m_Dimmed.enabled = true;
        m_ActiveRender.enabled = false;

        float timeMax = time;
        while (time > 0.0f) {
            time -= Time.deltaTime;
            m_Dimmed.fillAmount = time / timeMax;
            yield return null;
        }

        m_Button.enabled = true;
        m_IsLocking = false;
        m_Dimmed.enabled = false;
        m_ActiveRender.enabled = true;
    }
}
