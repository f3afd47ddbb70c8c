// Replaces NGUI's UISprite: an atlas sprite widget; keeps the sprite name it shows.
using UnityEngine;

public class UISprite : UIBasicSprite
{
    [SerializeField] protected string mSpriteName;

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }
}
