// Stand-in for the Unity engine: Screen, a 1280x720 display whose settings are kept as set.
namespace UnityEngine
{
    public static class Screen
    {
        static int s_Width = 1280;
        static int s_Height = 720;

        public static int width { get { return s_Width; } }
        public static int height { get { return s_Height; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = -2;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width > 0 && height > 0)
            {
                s_Width = width;
                s_Height = height;
            }
            fullScreen = fullscreen;
        }
    }
}
