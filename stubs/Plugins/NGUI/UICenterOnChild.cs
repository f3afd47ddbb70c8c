// Replaces NGUI's UICenterOnChild: scrolls the surrounding scroll view so a chosen child sits in its centre.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
    GameObject mCenteredObject;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    // Moves the scroll view's panel (as a finished scroll would) so that target is at the centre
    // of its clip region, along the scroll view's movement axis.
    public void CenterOn(Transform target)
    {
        if (target == null) return;
        mCenteredObject = target.gameObject;

        UIScrollView scrollView = GetComponentInParent<UIScrollView>();
        if (scrollView == null) return;
        UIPanel panel = scrollView.GetComponent<UIPanel>();
        if (panel == null) return;

        Transform panelTrans = panel.transform;
        Vector3 targetLocal = panelTrans.InverseTransformPoint(target.position);
        Vector4 clip = panel.baseClipRegion;
        Vector2 co = panel.clipOffset;
        Vector3 offset = new Vector3(targetLocal.x - (clip.x + co.x), targetLocal.y - (clip.y + co.y), 0f);

        if (scrollView.movement == UIScrollView.Movement.Horizontal) offset.y = 0f;
        else if (scrollView.movement == UIScrollView.Movement.Vertical) offset.x = 0f;

        panelTrans.localPosition = panelTrans.localPosition - offset;
        panel.clipOffset = new Vector2(co.x + offset.x, co.y + offset.y);
    }
}
