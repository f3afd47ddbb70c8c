/// <summary>
/// Asset ids in the server's asset data; GEM is the crystal, item 201.
/// </summary>
public enum eAssetType
{
    GEM = (int)TypeCurrency.Crystal,
}
