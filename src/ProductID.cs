/// <summary>
/// Gamble products sent as productId; the same numbers as GambleType.
/// </summary>
public static class ProductID
{
    public const int GIFT_BOX_GACHAPON = (int)GambleType.GiftBox;
    public const int ARTIFACT_GACHAPON = (int)GambleType.ArtifactBox;
}
