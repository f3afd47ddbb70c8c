// Replaces NGUI's UIWrapContent: reuses a few child rows for a long list, one row every itemSize
// along the scroll axis, and asks onInitializeItem to fill each row for the list index it shows.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);

    public int itemSize = 100;
    // Range of list indices the rows may show; equal values mean no limit.
    public int minIndex = 0;
    public int maxIndex = 0;
    public OnInitializeItem onInitializeItem;

    List<Transform> mChildren = new List<Transform>();

    protected virtual void Start()
    {
        SortBasedOnScrollMovement();
        WrapContent();
    }

    // Rows run down (y = -i * itemSize) in a vertical scroll view or when there is none, and
    // right (x = i * itemSize) in a horizontal one.
    protected bool isHorizontal
    {
        get
        {
            UIScrollView sv = GetComponentInParent<UIScrollView>();
            return sv != null && sv.movement == UIScrollView.Movement.Horizontal;
        }
    }

    // Takes the children in their order along the scroll axis and puts them one itemSize
    // apart from the start, each filled for its position.
    public void SortBasedOnScrollMovement()
    {
        bool horizontal = isHorizontal;
        mChildren.Clear();
        for (int i = 0; i < transform.childCount; ++i)
        {
            mChildren.Add(transform.GetChild(i));
        }
        mChildren = horizontal
            ? mChildren.OrderBy(t => t.localPosition.x).ToList()
            : mChildren.OrderByDescending(t => t.localPosition.y).ToList();

        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            float z = t.localPosition.z;
            t.localPosition = horizontal ? new Vector3(i * itemSize, 0f, z) : new Vector3(0f, -i * itemSize, z);
            UpdateItem(t, i);
        }
    }

    // Fills every row whose list index is inside minIndex..maxIndex (all rows when they are equal).
    // Rows outside the range are left as they are.
    public void WrapContent()
    {
        for (int i = 0; i < mChildren.Count; ++i)
        {
            Transform t = mChildren[i];
            if (t == null) continue;
            int realIndex = RealIndex(t);
            if (minIndex == maxIndex || (minIndex <= realIndex && realIndex <= maxIndex))
            {
                UpdateItem(t, i);
            }
        }
    }

    int RealIndex(Transform item)
    {
        return isHorizontal
            ? Mathf.RoundToInt(item.localPosition.x / itemSize)
            : Mathf.RoundToInt(item.localPosition.y / itemSize);
    }

    protected virtual void UpdateItem(Transform item, int index)
    {
        if (onInitializeItem != null) onInitializeItem(item.gameObject, index, RealIndex(item));
    }
}
