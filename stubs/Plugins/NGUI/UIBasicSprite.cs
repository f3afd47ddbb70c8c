// Replaces NGUI's UIBasicSprite: the base of sprite and texture widgets (fill amount).
using UnityEngine;

public class UIBasicSprite : UIWidget
{
    [SerializeField] protected float mFillAmount = 1f;

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
