// Stand-in for the Unity engine: SystemInfo, describing one plain Android phone.
namespace UnityEngine
{
    public static class SystemInfo
    {
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string operatingSystem { get { return "Android OS 8.0.0 / API-26 (STANDIN/0001)"; } }
    }
}
