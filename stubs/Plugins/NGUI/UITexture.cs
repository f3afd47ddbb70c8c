// Replaces NGUI's UITexture: a widget showing one texture; keeps the texture and its UV rect.
using UnityEngine;

public class UITexture : UIBasicSprite
{
    [SerializeField] protected Texture mTexture;
    [SerializeField] protected Rect mRect = new Rect(0f, 0f, 1f, 1f);

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }

    public Rect uvRect
    {
        get { return mRect; }
        set { mRect = value; }
    }
}
