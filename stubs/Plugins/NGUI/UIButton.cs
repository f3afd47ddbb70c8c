// Replaces NGUI's UIButton: runs its onClick list when the UI camera sends it OnClick, unless disabled.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();

    [SerializeField] protected bool mIsEnabled = true;
    [SerializeField] protected string mNormalSprite;

    // The button being clicked, while its onClick list runs; guards against a click inside a click.
    static UIButton mCurrent;

    // False when the button was disabled or the component itself is not enabled; a disabled
    // button swallows clicks.
    public bool isEnabled
    {
        get { return enabled && mIsEnabled; }
        set { mIsEnabled = value; }
    }

    // The sprite shown in the normal state; setting it shows it on the button's own sprite.
    public string normalSprite
    {
        get { return mNormalSprite; }
        set
        {
            mNormalSprite = value;
            UISprite sprite = GetComponent<UISprite>();
            if (sprite != null) sprite.spriteName = value;
        }
    }

    // Sent by UICamera.Click (SendMessage "OnClick").
    protected virtual void OnClick()
    {
        if (mCurrent != null || !isEnabled) return;
        mCurrent = this;
        try
        {
            EventDelegate.Execute(onClick);
        }
        finally
        {
            mCurrent = null;
        }
    }
}
