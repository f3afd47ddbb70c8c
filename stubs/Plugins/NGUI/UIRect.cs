// Replaces NGUI's UIRect: the common base of widgets and panels (alpha, anchor refresh).
using UnityEngine;

public class UIRect : MonoBehaviour
{
    [SerializeField] protected float mRectAlpha = 1f;

    // Widgets keep their alpha in their colour; panels keep their own.
    public virtual float alpha
    {
        get { return mRectAlpha; }
        set { mRectAlpha = Mathf.Clamp01(value); }
    }

    // Anchors are not kept here (layout comes from positions the game sets), so there is nothing
    // to recompute.
    public virtual void ResetAndUpdateAnchors() { }
}
