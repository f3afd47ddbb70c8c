// Stand-in for the sign-in/billing SDK: remote push consent and local push notifications.
using System.Collections.Generic;

using PlayerPrefs = UnityEngine.PlayerPrefs;

namespace hive
{
    /// <summary>
    /// Keeps the settings it is given and answers them back. The remote push consent is kept in
    /// PlayerPrefs (notice on and night off until set); local pushes are kept by noticeId until
    /// unregistered, and nothing is ever shown. Callbacks are called before the call returns.
    /// </summary>
    public static class Push
    {
        public delegate void onRemotePush(ResultAPI result, RemotePush remotePush);
        public delegate void onLocalPush(ResultAPI result, LocalPush localPush);

        private const string NoticeKey = "hive.push.notice";
        private const string NightKey = "hive.push.night";

        private static readonly Dictionary<int, LocalPush> localPushes = new Dictionary<int, LocalPush>();

        public static void getRemotePush(onRemotePush listener)
        {
            bool notice = PlayerPrefs.GetString(NoticeKey, "on") == "on";
            bool night = PlayerPrefs.GetString(NightKey, "off") == "on";
            listener(ResultAPI.Success(), new RemotePush(notice, night));
        }

        public static void setRemotePush(RemotePush remotePush, onRemotePush listener)
        {
            PlayerPrefs.SetString(NoticeKey, remotePush.isAgreeNotice ? "on" : "off");
            PlayerPrefs.SetString(NightKey, remotePush.isAgreeNight ? "on" : "off");
            PlayerPrefs.Save();
            listener(ResultAPI.Success(), new RemotePush(remotePush.isAgreeNotice, remotePush.isAgreeNight));
        }

        /// <summary>
        /// A later push with the same noticeId replaces the earlier one.
        /// </summary>
        public static void registerLocalPush(LocalPush localPush, onLocalPush listener)
        {
            localPushes[localPush.noticeId] = localPush;
            listener(ResultAPI.Success(), localPush);
        }

        public static void unregisterLocalPush(int noticeId)
        {
            localPushes.Remove(noticeId);
        }
    }

    public class RemotePush
    {
        public bool isAgreeNotice;
        public bool isAgreeNight;

        public RemotePush(bool isAgreeNotice, bool isAgreeNight)
        {
            this.isAgreeNotice = isAgreeNotice;
            this.isAgreeNight = isAgreeNight;
        }
    }

    public class LocalPush
    {
        public int noticeId;
        public string title;
        public string msg;
        public string type;
        // Seconds from registering until it would show.
        public int after;

        public string toString()
        {
            return "LocalPush { noticeId = " + noticeId + ", title = " + title + ", msg = " + msg
                + ", type = " + type + ", after = " + after + " }";
        }
    }
}
