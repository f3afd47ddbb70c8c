/// <summary>
/// Contract for grid entries; SetInfo takes a plain object, so implementers cast it themselves.
/// </summary>
public interface IuiGridItem
{
    void SetInfo(object data);
    void Refresh();
}
