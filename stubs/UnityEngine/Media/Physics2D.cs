// Stand-in for the Unity engine: Collider2D and BoxCollider2D, plain holders (no physics runs).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public Vector2 offset { get; set; }

        // No contacts are ever computed.
        public bool IsTouchingLayers(int layerMask = -1) { return false; }
    }

    public class BoxCollider2D : Collider2D
    {
        Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 size { get { return m_Size; } set { m_Size = value; } }
    }
}
