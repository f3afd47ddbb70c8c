/*
 * Swaps a tile's sprite by effect type: Blue shows the first sprite in DungeonStopPoint and Yellow
 * the second. Any other value, including Count, leaves the sprite unchanged.
 */
using UnityEngine;

public class TileEffectControl : MonoBehaviour
{
    public enum TileEffectType
    {
        Blue= 0,
        Yellow = 1,
        Count
    }

    public Sprite[] DungeonStopPoint;
    public SpriteRenderer m_Render;

    public void SetTileEffect(TileEffectType effect)
    {
        switch(effect)
        {
            case TileEffectType.Blue:
                m_Render.sprite = DungeonStopPoint[0];
                break;

            case TileEffectType.Yellow:
                m_Render.sprite = DungeonStopPoint[1];
                break;
        }
    }
}
