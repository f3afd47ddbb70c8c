// Stand-in for the Unity engine: Camera, keeping its settings and mapping points as a plain orthographic camera.
namespace UnityEngine
{
    public enum CameraClearFlags
    {
        Skybox = 1,
        SolidColor = 2,
    }

    public enum RenderingPath
    {
        UsePlayerSettings = -1,
    }

    public class Camera : Behaviour
    {
        float m_OrthographicSize = 5f;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);
        int m_CullingMask = -1;
        CameraClearFlags m_ClearFlags = CameraClearFlags.Skybox;
        Color m_BackgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);

        // The first enabled camera, on an active object, tagged MainCamera.
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    if (go == null || !go.activeInHierarchy)
                        continue;
                    foreach (Camera camera in go.GetComponents<Camera>())
                    {
                        if (camera != null && camera.enabled)
                            return camera;
                    }
                }
                return null;
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public bool orthographic { get; set; }
        public float depth { get; set; }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public CameraClearFlags clearFlags { get { return m_ClearFlags; } set { m_ClearFlags = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }
        public RenderingPath renderingPath { get; set; }
        public RenderTexture targetTexture { get; set; }

        // Normalised viewport rectangle on the screen (or on the target texture).
        public Rect rect { get { return m_Rect; } set { m_Rect = value; } }

        // Nothing is drawn.
        public void Render() { }

        // Viewport (0..1 across the camera's view, z = distance in front) to world and back, for a
        // camera looking along +z: the view is 2 * orthographicSize high and aspect times as wide
        // around the camera's position.
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * Aspect();
            return new Vector3(eye.x + (position.x * 2f - 1f) * halfWidth, eye.y + (position.y * 2f - 1f) * halfHeight, eye.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            float halfHeight = m_OrthographicSize;
            float halfWidth = halfHeight * Aspect();
            float x = halfWidth != 0f ? ((position.x - eye.x) / halfWidth + 1f) * 0.5f : 0.5f;
            float y = halfHeight != 0f ? ((position.y - eye.y) / halfHeight + 1f) * 0.5f : 0.5f;
            return new Vector3(x, y, position.z - eye.z);
        }

        // World to pixels on the screen (or target texture), origin at the bottom left.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 viewport = WorldToViewportPoint(position);
            Rect pixels = PixelRect();
            return new Vector3(pixels.x + viewport.x * pixels.width, pixels.y + viewport.y * pixels.height, viewport.z);
        }

        Rect PixelRect()
        {
            float width = targetTexture != null ? targetTexture.width : Screen.width;
            float height = targetTexture != null ? targetTexture.height : Screen.height;
            return new Rect(m_Rect.x * width, m_Rect.y * height, m_Rect.width * width, m_Rect.height * height);
        }

        float Aspect()
        {
            Rect pixels = PixelRect();
            return pixels.height > 0f ? pixels.width / pixels.height : 1f;
        }
    }
}
