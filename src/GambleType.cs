/// <summary>
/// Gamble kinds with fixed codes 1010 to 1013, so no member has the value zero.
/// </summary>
public enum GambleType
{
    GiftBox = 1010,
    ArtifactBox = 1011,
    ArtifactBoxPack = 1012,
    ArtifactGold = 1013,
}
