// Stand-in for the Unity engine: Shader and Material, which keep the properties set on them.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        internal Shader() { }

        // Every shader name is found (there are no shader files to miss); one Shader per name.
        public static Shader Find(string name)
        {
            if (name == null)
                return null;
            lock (s_Shaders)
            {
                Shader shader;
                if (!s_Shaders.TryGetValue(name, out shader))
                {
                    shader = new Shader();
                    shader.name = name;
                    s_Shaders[name] = shader;
                }
                return shader;
            }
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        readonly Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();

        // The renderer that made this material as its own copy (see Renderer.material).
        internal Renderer m_Owner;

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            if (source == null)
                return;
            name = source.name;
            shader = source.shader;
            foreach (var pair in source.m_Colors)
                m_Colors[pair.Key] = pair.Value;
            foreach (var pair in source.m_Textures)
                m_Textures[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }

        // A colour never set reads as transparent black.
        public Color GetColor(string name)
        {
            Color color;
            return name != null && m_Colors.TryGetValue(name, out color) ? color : new Color(0f, 0f, 0f, 0f);
        }

        public void SetColor(string name, Color value)
        {
            m_Colors[name] = value;
        }

        public void SetTexture(string name, Texture value)
        {
            m_Textures[name] = value;
        }
    }
}
