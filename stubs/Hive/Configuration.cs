// Stand-in for the sign-in/billing SDK: the settings the game gives it before initialising.
namespace hive
{
    /// <summary>
    /// Keeps the settings it is given. The zone is the sandbox: this is not the live service.
    /// </summary>
    public static class Configuration
    {
        private static string appId = string.Empty;
        private static string serverId = string.Empty;
        private static string gameLanguage = string.Empty;
        private static bool useLog = false;
        private static ZoneType zone = ZoneType.SANDBOX;

        public static void setAppId(string appId)
        {
            Configuration.appId = appId;
        }

        public static void setServerId(string serverId)
        {
            Configuration.serverId = serverId;
        }

        public static void setGameLanguage(string gameLanguage)
        {
            Configuration.gameLanguage = gameLanguage;
        }

        public static void setUseLog(bool useLog)
        {
            Configuration.useLog = useLog;
        }

        public static bool getUseLog()
        {
            return useLog;
        }

        public static ZoneType getZone()
        {
            return zone;
        }
    }
}
