// Replaces NGUI's UIScrollView: a clipped panel whose content can be moved; ResetPosition puts it back.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
    public enum Movement
    {
        Horizontal,
        Vertical,
        Unrestricted,
        Custom,
    }

    public Movement movement = Movement.Horizontal;

    bool mHasStart;
    Vector3 mStartPosition;
    Vector2 mStartClipOffset;

    public UIPanel panel
    {
        get { return GetComponent<UIPanel>(); }
    }

    protected virtual void Awake()
    {
        Remember();
    }

    void Remember()
    {
        if (mHasStart) return;
        mHasStart = true;
        mStartPosition = transform.localPosition;
        UIPanel p = panel;
        mStartClipOffset = p != null ? p.clipOffset : Vector2.zero;
    }

    // Moves the content back to where the scroll view started (its top or left end), undoing any
    // scrolling and centring.
    public void ResetPosition()
    {
        Remember();
        transform.localPosition = mStartPosition;
        UIPanel p = panel;
        if (p != null) p.clipOffset = mStartClipOffset;
    }
}
