using System;
using RENLAVO.Table;

/// <summary>
/// 아이템 정보
/// </summary>
[Serializable]
public abstract class ItemData : ToStringBase
{
    private long uid;
    private int idNum;
    private int count;
    private int max;
    private ItemCategoryType category;
    private string resName;

    protected ItemData() { }
    /// <summary>
    /// A uid of 0 falls back to the table ID, so stackable items of one kind share that uid.
    /// </summary>
    protected ItemData(ItemTableInfo info, int count, long uid)
    {
        if ( uid == 0 )
            this.uid = info.IDNum;
        else
            this.uid = uid;
        idNum = info.IDNum;
        this.count = count;
        max = info.iBundle;
        category = info.eCategory;
        resName = info.strResName;
    }

    /// <summary>
    /// 아이템의 고유 ID
    /// </summary>
    public long Uid
    {
        get { return uid; }
    }

    /// <summary>
    /// 아이템의 종류 ID
    /// </summary>
    public int IdNum
    {
        get { return idNum; }
    }

    /// <summary>
    /// 아이템의 소지 개수
    /// </summary>
    public int Count
    {
        get { return count; }
    }

    /// <summary>
    /// 아이템의 최대 소지 개수
    /// </summary>
    public int Max
    {
        get { return max; }
    }

    /// <summary>
    /// 아이템의 분류
    /// </summary>
    public ItemCategoryType Category
    {
        get { return category; }
    }

    /// <summary>
    /// 아이템 이미지의 리소스 이름
    /// </summary>
    public string ResName
    {
        get { return resName; }
    }
    
    /// <summary>
    /// Checks against the bundle cap only, e.g. 8 + 3 with max 10 returns false.
    /// </summary>
    public virtual bool IsPossibleIncrease(int count)
    {
        return (this.count + count <= max);
    }

    /// <summary>
    /// Clamps at Max instead of refusing, and always returns true; call IsPossibleIncrease first to
    /// know if any was lost.
    /// </summary>
    public virtual bool Increase(int count)
    {
        this.count += count;
        if ( this.count > max )
            this.count = max;

        return true;
    }

    /// <summary>
    /// Removes nothing and returns false when the count held is too small; no partial removal.
    /// </summary>
    public bool Decrease(int count)
    {
        if ( Count >= count )
        {
            this.count -= count;
            return true;
        }
        return false;
    }

    public void SetUID(long uid)
    {
        this.uid = uid;
    }
}
