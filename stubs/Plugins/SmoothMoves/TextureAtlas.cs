// Stand-in for the SmoothMoves bone animation asset: a texture atlas and the names of the
// textures packed in it (the art itself is not here).
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
    public class TextureAtlas : ScriptableObject
    {
        public List<string> textureNames = new List<string>();
    }
}
