/*
 * Shop kinds numbered 0 to 4, with DEFAULT as the zero value.
 */
using UnityEngine;

public enum ShopType
{
    DEFAULT = 0,
    ARTIFACT,
    GOLD,
    GEM,
    POTION,
}
