/*
 * Pooled floating number label for raid combat. SetText picks gradient colors, show time, font
 * size and depth from its enum arguments. It then places the label over a world target with random
 * jitter and tweens it upward. StartHide waits that show time and passes the object to
 * InGameUIControl.ReleaseHpControl. It should follow SetText, because m_ShowTime comes from the
 * color chosen there.
 */
using System;
using System.Collections;
using RENLAVO.Skill;
using UnityEngine;

/// <summary>
/// Raid hp control.
/// </summary>
public class RaidHpControl : MonoBehaviour, ObjectPoolData
{
    /// <summary>
    /// Color pair.
    /// </summary>
    [Serializable]
    public class ColorPair
    {
        public Color Top;
        public Color Bottom;
        /// <summary>
        /// Seconds the label rises; it is copied to m_ShowTime and also sets when StartHide
        /// releases the label.
        /// </summary>
        public float ShowTime;
    }

    public Camera m_GameCamera;
    public Camera m_UiCamera;

    public TweenAlpha m_TweenAlpha;
    public TweenPosition TweenPosition;
    public TweenScale m_TeweenScale;
    public UILabel m_HpLabel;

    public ColorPair m_ColorMonster;
    public ColorPair m_ColorHero;
    public ColorPair m_ColorHeal;
    public ColorPair m_ColorCritical;
    public ColorPair m_ColorAggro;

    private float m_ShowTime;
    /// <summary>
    /// Hps the color.
    /// </summary>
    public enum HpColor
    {
        Monster, Hero, Heal, Ciritical, Aggro,
    }
    /// <summary>
    /// Size.
    /// </summary>
    public enum Size
    {
        small, Big, Critical,
    }
    /// <summary>
    /// Awake this instance.
    /// </summary>
    private void Awake()
    {
        // Fallbacks for cameras not assigned in the inspector; the UI camera is the NGUI camera
        // that draws this object's layer.
        if (m_GameCamera == null) m_GameCamera = Camera.main;
        if (m_UiCamera == null) m_UiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
    }
    /// <summary>
    /// Sets the color of the text.
    /// </summary>
    /// <param name="colorPair">Color pair.</param>
    private void SetTextColor(ColorPair colorPair)
    {
        m_HpLabel.gradientTop = colorPair.Top;
        m_HpLabel.gradientBottom = colorPair.Bottom;
        m_ShowTime = colorPair.ShowTime;
    }
    /// <summary>
    /// Sets the text.
    /// </summary>
    /// <param name="number">Number.</param>
    /// <param name="target">Target.</param>
    /// <param name="color">Color.</param>
    /// <param name="size">Size.</param>
    public void SetText(int number, Transform target, HpColor color, Size size = Size.small)
    {
        // There is no default case, so an unlisted value leaves the previous colors and show time
        // in place.
        switch (color)
        {
            case HpColor.Monster:
                SetTextColor(m_ColorMonster);
                break;
            case HpColor.Ciritical:
                SetTextColor(m_ColorCritical);
                break;
            case HpColor.Heal:
                SetTextColor(m_ColorHeal);
                break;
            case HpColor.Hero:
                SetTextColor(m_ColorHero);
                break;
            case HpColor.Aggro:
                SetTextColor(m_ColorAggro);
                break;
        }

        m_HpLabel.text = number.ToString();

        switch (size)
        {
            case Size.small:
                m_HpLabel.fontSize = 20;
                break;
            case Size.Big:
                m_HpLabel.fontSize = 24;
                break;
            case Size.Critical:
                m_HpLabel.fontSize = 33;
                break;
        }

        // Critical numbers draw at depth 5, above the others at 4, so an overlapping critical hit
        // shows on top.
        if (color == HpColor.Ciritical)
        {
            m_HpLabel.depth = 5;
        }
        else
        {
            m_HpLabel.depth = 4;
        }

        // Converts the target's world position to viewport coordinates with the game camera, then
        // back to world space with the UI camera, putting the label over the target on screen.
        Vector3 tPos = m_GameCamera.WorldToViewportPoint(target.position);
        transform.position = m_UiCamera.ViewportToWorldPoint(tPos);

        tPos = transform.localPosition;
        // Random jitter in local units, x within -40..40 and y within -10..20, keeps labels for
        // the same target from stacking exactly.
        tPos.x += UnityEngine.Random.Range(-40f, 40f);
        tPos.y += UnityEngine.Random.Range(-10f, 20f);
        tPos.z = 0f;

        transform.localPosition = tPos;

        TweenPosition.from = tPos;
        // Rises 50 local units over m_ShowTime; ResetToBeginning restarts a reused tween from its
        // start.
        TweenPosition.to = tPos + new Vector3(0f, 50f, 0f);
        TweenPosition.duration = m_ShowTime;
        TweenPosition.ResetToBeginning();
        TweenPosition.PlayForward();
    }
    /// <summary>
    /// Raises the enable event.
    /// </summary>
    void OnEnable()
    {

    }
    /// <summary>
    /// Starts the hide.
    /// </summary>
    public void StartHide()
    {
        StartCoroutine(Hide_Col());
    }
    /// <summary>
    /// Hide_s the col.
    /// </summary>
    /// <returns>The col.</returns>
    private IEnumerator Hide_Col()
    {
        // The extra 0.1 seconds lets the rise tween finish before release.
        yield return new WaitForSeconds(m_ShowTime + 0.1f);
        InGameUIControl.Instance.ReleaseHpControl(this);
    }

    public void OnActive()
    {
        gameObject.SetActive(true);
    }

    public void OnDeactivate()
    {
        gameObject.SetActive(false);
    }
}
