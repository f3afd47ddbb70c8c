// Replaces NGUI's UICamera: the UI event source. Here the host (the stand-in player, tests) reports
// taps and presses through Click and Press, which send the same messages NGUI's camera sends.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    static GameObject mHovered;

    // The UI object under the touch that is held down, or null.
    public static GameObject hoveredObject
    {
        get { return mHovered; }
    }

    // True while a touch is held on a UI object.
    public static bool isOverUI
    {
        get { return mHovered != null; }
    }

    // A tap on go: sends OnClick to go's components (UIButton runs its onClick list when enabled,
    // UIEventListener fires onClick). Nothing happens for an inactive object.
    public static void Click(GameObject go)
    {
        if (go == null || !go.activeInHierarchy) return;
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }

    // A touch going down (pressed) or up on go: sends OnPress(pressed) to go's components and
    // keeps hoveredObject / isOverUI for the held touch. go may be null for a touch outside the UI.
    public static void Press(GameObject go, bool pressed)
    {
        if (go != null && !go.activeInHierarchy) go = null;
        mHovered = pressed ? go : null;
        if (go != null) go.SendMessage("OnPress", pressed, SendMessageOptions.DontRequireReceiver);
    }
}
