// Replaces NGUI's UIGrid: lays its children out in cells of cellWidth x cellHeight, maxPerLine to a line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public enum Sorting
    {
        None,
        Alphabetic,
        Horizontal,
        Vertical,
        Custom,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public Sorting sorting = Sorting.None;
    // 0 puts every child on one line.
    public int maxPerLine = 0;
    public float cellWidth = 200f;
    public float cellHeight = 200f;
    // Inactive children are left out of the layout and of GetChildList.
    public bool hideInactive = true;

    // Order of the children when sorting is Custom, or None with a comparison set.
    public Comparison<Transform> onCustomSort;

    protected virtual void Start()
    {
        Reposition();
    }

    // Enabling the grid again lays it out on the next frame.
    protected virtual void Update()
    {
        Reposition();
        enabled = false;
    }

    // The children in layout order.
    public List<Transform> GetChildList()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; ++i)
        {
            Transform child = t.GetChild(i);
            if (!hideInactive || child.gameObject.activeSelf) list.Add(child);
        }

        Comparison<Transform> comparison = null;
        switch (sorting)
        {
            case Sorting.Alphabetic:
                comparison = (a, b) => string.CompareOrdinal(a.name, b.name);
                break;
            case Sorting.Horizontal:
                comparison = (a, b) => a.localPosition.x.CompareTo(b.localPosition.x);
                break;
            case Sorting.Vertical:
                comparison = (a, b) => b.localPosition.y.CompareTo(a.localPosition.y);
                break;
            default:
                comparison = onCustomSort;
                break;
        }
        if (comparison != null)
        {
            // Stable, so children that compare equal keep their order.
            list = list.OrderBy(x => x, Comparer<Transform>.Create(comparison)).ToList();
        }
        return list;
    }

    public Transform GetChild(int index)
    {
        List<Transform> list = GetChildList();
        return index < list.Count ? list[index] : null;
    }

    // Puts the children at their cell positions, first cell at the grid's origin, lines going
    // right then down (Horizontal) or down then right (Vertical). Each child keeps its z.
    public virtual void Reposition()
    {
        List<Transform> list = GetChildList();
        int x = 0;
        int y = 0;
        foreach (Transform t in list)
        {
            float z = t.localPosition.z;
            t.localPosition = arrangement == Arrangement.Horizontal
                ? new Vector3(cellWidth * x, -cellHeight * y, z)
                : new Vector3(cellWidth * y, -cellHeight * x, z);

            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                ++y;
            }
        }
    }
}
