// Stand-in for the Unity engine: LayerMask and the project's layer names.
namespace UnityEngine
{
    public struct LayerMask
    {
        // The engine's built-in layers, then the layers the game names (8 is its effect layer).
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Effect", "Hero", "Monster", "Avoid", "", "", "", "",
            "", "", "", "", "", "", "", "",
            "", "", "", "", "", "", "", "",
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

        // -1 for a name that is no layer, like the engine.
        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName))
                return -1;
            for (int i = 0; i < s_Names.Length; i++)
            {
                if (s_Names[i] == layerName)
                    return i;
            }
            return -1;
        }
    }
}
