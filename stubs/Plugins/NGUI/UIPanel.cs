// Replaces NGUI's UIPanel: a group of widgets with its own draw depth, alpha and clip region.
using UnityEngine;

public class UIPanel : UIRect
{
    [SerializeField] protected int mDepth = 0;
    [SerializeField] protected Vector2 mClipOffset = Vector2.zero;
    [SerializeField] protected Vector2 mClipSoftness = new Vector2(4f, 4f);
    // Centre x, y and size z (width), w (height) of the clip region, in the panel's space.
    [SerializeField] protected Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public Vector2 clipOffset
    {
        get { return mClipOffset; }
        set { mClipOffset = value; }
    }

    public Vector2 clipSoftness
    {
        get { return mClipSoftness; }
        set { mClipSoftness = value; }
    }

    public Vector4 baseClipRegion
    {
        get { return mClipRange; }
        set { mClipRange = value; }
    }

    public float width
    {
        get { return mClipRange.z; }
    }

    public float height
    {
        get { return mClipRange.w; }
    }
}
