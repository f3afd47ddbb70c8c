/*
 * Toggles a popup's GameObject and pauses the game while any popup built on it is open. A static
 * count shared by all instances rises in OnEnable and falls in OnDisable. OnDisable also runs the
 * callback given to Show.
 */
using System;
using UnityEngine;

[Obsolete("use MonoPopupBehaviour Class")]
public class BasePopupBehaviour : MonoBehaviour
{
    protected Action OnDisableCallback;

    private static int openCount;

    protected TweenScale tweenScale;

    protected virtual void Start()
    {
        tweenScale = GetComponent<TweenScale>();
    }

    public virtual bool OnBackPressed()
    {
        Hide();
        return true;
    }

    protected virtual void OnEnable()
    {
        // On the first enable Start has not run yet, so tweenScale is still null and the tween is
        // skipped.
        if (null != tweenScale)
        {
            tweenScale.ResetToBeginning();
            tweenScale.enabled = true;
        }
        // Pauses the game. OnDisable sets the scale back to 1 once no popup is still open.
        openCount++;
        Time.timeScale = 0.0f;
        DDDebug.Log(">>>>>>> OnEnable " + gameObject.name);
    }

    protected virtual void OnDisable()
    {
        if (null != OnDisableCallback) OnDisableCallback();
        // Time resumes only when the shared count reaches zero, so with two popups open, closing
        // one keeps the game paused.
        if (--openCount == 0) Time.timeScale = 1.0f;
        DDDebug.Log(">>>>>>> OnDisable " + gameObject.name);
    }

    public virtual void Show()
    {
        if (gameObject.activeSelf) return;

        gameObject.SetActive(true);
    }

    public virtual void Show(Action disableCallback)
    {
        OnDisableCallback = disableCallback;
        Show();
    }

    public virtual void Hide()
    {
        if (!gameObject.activeSelf) return;
        gameObject.SetActive(false);
    }

    public bool IsShow()
    {
        return gameObject.activeSelf;
    }

}
