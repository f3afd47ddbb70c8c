// Replaces NGUI's UITweener: the base of the Tween* components. It moves a factor from 0 to 1
// (or back) over duration seconds of the engine's time, after delay, and applies it each Update;
// at the end it turns itself off and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public class UITweener : MonoBehaviour
{
    // The tween whose onFinished list is running.
    public static UITweener current;

    public float delay = 0f;
    public float duration = 1f;
    // Uses unscaled time, so the tween runs while the game's time scale is 0.
    public bool ignoreTimeScale = true;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    [SerializeField] protected float mFactor = 0f;
    // 1 plays forward (from -> to), -1 in reverse.
    [SerializeField] protected float mDirection = 1f;
    bool mStarted;
    float mDelayLeft;

    // Shows the value at the current factor before the first frame.
    protected virtual void Start()
    {
        Sample(mFactor, false);
    }

    protected virtual void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

        if (!mStarted)
        {
            mStarted = true;
            mDelayLeft = delay;
        }
        if (mDelayLeft > 0f)
        {
            mDelayLeft -= delta;
            if (mDelayLeft > 0f) return;
            delta = -mDelayLeft;
            mDelayLeft = 0f;
        }

        mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;

        // A small tolerance so that steps adding up to the duration finish on that frame.
        bool finished = mDirection > 0f ? mFactor >= 1f - 1e-5f : mFactor <= 1e-5f;
        if (!finished)
        {
            Sample(mFactor, false);
            return;
        }

        mFactor = mDirection > 0f ? 1f : 0f;
        Sample(mFactor, true);
        enabled = false;

        UITweener before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onFinished);
        }
        finally
        {
            current = before;
        }
    }

    public void Sample(float factor, bool isFinished)
    {
        OnUpdate(Mathf.Clamp01(factor), isFinished);
    }

    // Applies the tweened property at factor (0 = from, 1 = to).
    protected virtual void OnUpdate(float factor, bool isFinished) { }

    // Plays forward or in reverse from where the tween is now; the delay counts again when the
    // tween was off.
    public void Play(bool forward)
    {
        mDirection = forward ? 1f : -1f;
        if (!enabled)
        {
            mStarted = false;
            enabled = true;
        }
    }

    public void PlayForward()
    {
        Play(true);
    }

    public void PlayReverse()
    {
        Play(false);
    }

    // Back to the start of the current direction (from when forward), with the delay to wait again.
    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDirection < 0f ? 1f : 0f;
        Sample(mFactor, false);
    }

    // onFinished becomes this one callback.
    public void SetOnFinished(EventDelegate.Callback del)
    {
        EventDelegate.Set(onFinished, del);
    }

    public void SetOnFinished(EventDelegate del)
    {
        EventDelegate.Set(onFinished, del);
    }
}
