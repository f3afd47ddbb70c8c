// Replaces NGUI's example item database (InvDatabase): the item kinds, found by their full id.
using System.Collections.Generic;
using UnityEngine;

public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> mList = new List<InvDatabase>();

    public int databaseID = 0;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    // The databases that are active.
    public static InvDatabase[] list
    {
        get { return mList.ToArray(); }
    }

    protected virtual void OnEnable()
    {
        if (!mList.Contains(this)) mList.Add(this);
    }

    protected virtual void OnDisable()
    {
        mList.Remove(this);
    }

    // id: database id in the high 16 bits, item id16 in the low 16 bits. Null when there is none.
    public static InvBaseItem FindByID(int id)
    {
        int dbID = id >> 16;
        int itemID = id & 0xFFFF;
        foreach (InvDatabase db in mList)
        {
            if (db.databaseID != dbID) continue;
            foreach (InvBaseItem item in db.items)
            {
                if (item != null && item.id16 == itemID) return item;
            }
        }
        return null;
    }
}
