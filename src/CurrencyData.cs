using RENLAVO.Table;

/// <summary>
/// 던젼, 아이템에 쓰이는 재화, probability value은 확률 관련
/// </summary>
[System.Serializable]
public class CurrencyData : ItemData
{
    /// <summary>
    /// A uid of 0 makes the base class use the table ID as the uid.
    /// </summary>
    public CurrencyData(ItemTableInfo info, int count, long uid = 0)
        : base (info, count, uid)
    {
    }

    public override string ToString()
    {
        return base.ToString();
    }
}
