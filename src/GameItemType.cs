/// <summary>
/// Item ids the quest and shop code hand to the inventory as plain ints.
/// </summary>
public static class GameItemType
{
    /// <summary>
    /// Sub-quest success points are paid in stars.
    /// </summary>
    public const int ITEM_SUC = (int)TypeCurrency.Heart;
    public const int GIFTBOX_FREE = (int)TypeCurrency.GiftBoxTicket;
    public const int FREE_ARTIFACT = (int)TypeCurrency.ArtifactTicket;
}
