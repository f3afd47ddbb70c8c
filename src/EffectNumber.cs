/// <summary>
/// Sixteen effect slots numbered from zero, so Effect_1 is 0 and Effect_16 is 15.
/// </summary>
public enum EffectNumber
{
    Effect_1 = 0,
    Effect_2,
    Effect_3,
    Effect_4,
    Effect_5,
    Effect_6,
    Effect_7,
    Effect_8,
    Effect_9,
    Effect_10,
    Effect_11,
    Effect_12,
    Effect_13,
    Effect_14,
    Effect_15,
    Effect_16,
}
