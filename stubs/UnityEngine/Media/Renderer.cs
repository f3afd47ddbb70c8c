// Stand-in for the Unity engine: Renderer, SpriteRenderer, MeshRenderer, SkinnedMeshRenderer and Sprite, plain holders of what is set.
namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;
        string m_SortingLayerName = "Default";

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; } }

        // The renderer's own copy of its material, made on first use as the engine does (a copy
        // of the shared material, or a new default material when there is none).
        public Material material
        {
            get
            {
                if (m_Material == null || m_Material.m_Owner != this)
                {
                    var copy = m_Material != null ? new Material(m_Material) : new Material(Shader.Find("Standard"));
                    copy.name = (m_Material != null ? m_Material.name : "Default-Material") + " (Instance)";
                    copy.m_Owner = this;
                    m_Material = copy;
                }
                return m_Material;
            }
            set { m_Material = value; }
        }

        public string sortingLayerName { get { return m_SortingLayerName; } set { m_SortingLayerName = value ?? ""; } }
        public int sortingOrder { get; set; }
    }

    public class SpriteRenderer : Renderer
    {
        Color m_Color = Color.white;

        public Sprite sprite { get; set; }
        public Color color { get { return m_Color; } set { m_Color = value; } }
        public bool flipX { get; set; }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }
}
