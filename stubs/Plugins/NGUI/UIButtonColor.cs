// Replaces NGUI's UIButtonColor: the colours a button shows in its normal and disabled states.
using UnityEngine;

public class UIButtonColor : UIWidgetContainer
{
    public Color disabledColor = Color.grey;

    [SerializeField] protected Color mDefaultColor = Color.white;

    public Color defaultColor
    {
        get { return mDefaultColor; }
        set { mDefaultColor = value; }
    }
}
