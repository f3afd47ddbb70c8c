// Stand-in for the Unity engine: QualitySettings, the values kept as set.
namespace UnityEngine
{
    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }
}
