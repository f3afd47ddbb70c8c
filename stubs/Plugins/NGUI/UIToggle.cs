// Replaces NGUI's UIToggle: an on/off control; toggles sharing a group number are exclusive
// (turning one on turns the others off). A change fires onChange; a click flips it.
using System.Collections.Generic;
using UnityEngine;

public class UIToggle : UIWidgetContainer
{
    // The toggle whose onChange list is running.
    public static UIToggle current;

    static readonly List<UIToggle> mActive = new List<UIToggle>();

    // 0 is no group.
    public int group = 0;
    // Lets the player turn off the one toggle that is on in its group.
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set { Set(value); }
    }

    protected virtual void OnEnable()
    {
        if (!mActive.Contains(this)) mActive.Add(this);
    }

    protected virtual void OnDisable()
    {
        mActive.Remove(this);
    }

    // Sent by UICamera.Click. The toggle that is on in a group stays on unless optionCanBeNone.
    protected virtual void OnClick()
    {
        if (!enabled) return;
        if (mIsActive && group != 0 && !optionCanBeNone) return;
        Set(!mIsActive);
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;

        if (state && group != 0)
        {
            foreach (UIToggle other in mActive.ToArray())
            {
                if (other != this && other.group == group) other.Set(false);
            }
        }

        mIsActive = state;

        UIToggle before = current;
        current = this;
        try
        {
            EventDelegate.Execute(onChange);
        }
        finally
        {
            current = before;
        }
    }
}
