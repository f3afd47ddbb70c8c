// Stand-in for the sign-in/billing SDK: sign-in (Auth) and the signed-in account.
using PlayerPrefs = UnityEngine.PlayerPrefs;

namespace hive
{
    /// <summary>
    /// Sign-in without a sign-in service. Initialising and the maintenance check succeed. The
    /// login type is GUEST until a login and AUTO after it, kept in PlayerPrefs with the kind of
    /// the last login, so the next start resumes it. A guest login gives an account with a numeric
    /// vid made once and kept, and no uid; an account login gives the same vid and a numeric uid,
    /// also made once and kept, unless the account was played with another vid (usedVid): then it
    /// answers SELECT with both accounts and signs nobody new in. The SDK's own dialogs answer as
    /// when the player closes them. Callbacks are called before the call returns.
    /// </summary>
    public static class Auth
    {
        public delegate void onAuthInitialize(ResultAPI result, AuthInitResult authInitResult);
        public delegate void onAuthMaintenance(ResultAPI result, AuthMaintenanceInfo authMaintenanceInfo);
        public delegate void onAuthLogin(ResultAPI result, LoginType loginType, Account currentAccount, Account usedAccount);
        public delegate void onAuthLogout(ResultAPI result);
        public delegate void onAuthShowTerms(ResultAPI result);

        // Kind of the last login ("GUEST" or "ACCOUNT"); empty when nobody is signed in.
        private const string SessionKey = "hive.session";
        private const string VidKey = "hive.vid";
        private const string UidKey = "hive.uid";
        private const string DidKey = "hive.did";

        private const string GuestSession = "GUEST";
        private const string AccountSession = "ACCOUNT";

        private static Account account = null;

        /// <summary>
        /// The vid the signed-in provider account was last played with, or null (the default) for
        /// an account that has played only here. Nothing in the game or the start sets it; only a
        /// test's own call may.
        /// </summary>
        public static string usedVid = null;

        public static void initialize(onAuthInitialize listener)
        {
            listener(ResultAPI.Success(), new AuthInitResult());
        }

        /// <summary>
        /// There is never a maintenance, so no maintenance info and nothing is shown.
        /// </summary>
        public static void checkMaintenance(bool isShow, onAuthMaintenance listener)
        {
            listener(ResultAPI.Success(), null);
        }

        public static LoginType getLoginType()
        {
            return PlayerPrefs.GetString(SessionKey, string.Empty) == string.Empty ? LoginType.GUEST : LoginType.AUTO;
        }

        /// <summary>
        /// The account of this run's last login, or null before a login and after a logout.
        /// </summary>
        public static Account getAccount()
        {
            return account;
        }

        public static void login(LoginType loginType, onAuthLogin listener)
        {
            switch (loginType)
            {
                case LoginType.GUEST:
                    signIn(GuestSession);
                    listener(ResultAPI.Success(), LoginType.GUEST, account, null);
                    break;

                case LoginType.ACCOUNT:
                    if (usedVid != null && usedVid != keptNumber(VidKey))
                    {
                        // The player is to choose between this device's account and the one played before.
                        Account current = account ?? new Account { vid = keptNumber(VidKey), did = keptNumber(DidKey) };
                        Account used = new Account { vid = usedVid, uid = keptNumber(UidKey), did = keptNumber(DidKey) };
                        listener(ResultAPI.Success(), LoginType.SELECT, current, used);
                        break;
                    }
                    signIn(AccountSession);
                    listener(ResultAPI.Success(), LoginType.ACCOUNT, account, null);
                    break;

                case LoginType.AUTO:
                    string session = PlayerPrefs.GetString(SessionKey, string.Empty);
                    if (session == string.Empty)
                    {
                        listener(new ResultAPI(ResultAPI.ErrorCode.INVALID_SESSION, "no earlier login to resume"), LoginType.AUTO, null, null);
                        break;
                    }
                    signIn(session);
                    listener(ResultAPI.Success(), LoginType.AUTO, account, null);
                    break;

                default:
                    listener(new ResultAPI(ResultAPI.ErrorCode.INVALID_PARAM, "login type " + loginType + " is not a login"), loginType, account, null);
                    break;
            }
        }

        /// <summary>
        /// The selection dialog closed by the player without a choice.
        /// </summary>
        public static void showLoginSelection(JSONObject currentPlayerData, JSONObject usedPlayerData, onAuthLogin listener)
        {
            listener(new ResultAPI(ResultAPI.ErrorCode.CANCELED, "login selection closed"), LoginType.SELECT, account, null);
        }

        public static void logout(onAuthLogout listener)
        {
            account = null;
            PlayerPrefs.SetString(SessionKey, string.Empty);
            PlayerPrefs.Save();
            listener(ResultAPI.Success());
        }

        /// <summary>
        /// The terms page, closed by the player.
        /// </summary>
        public static void showTerms(onAuthShowTerms listener)
        {
            listener(ResultAPI.Success());
        }

        private static void signIn(string session)
        {
            account = new Account();
            account.vid = keptNumber(VidKey);
            account.did = keptNumber(DidKey);
            account.uid = session == AccountSession ? keptNumber(UidKey) : null;
            account.accessToken = System.Guid.NewGuid().ToString("N");

            PlayerPrefs.SetString(SessionKey, session);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// A number made the first time it is asked for and kept in PlayerPrefs. Eight digits, so
        /// the game's Convert.ToInt32 of it fits.
        /// </summary>
        private static string keptNumber(string key)
        {
            string number = PlayerPrefs.GetString(key, string.Empty);
            if (number == string.Empty)
            {
                number = System.Random.Shared.Next(10000000, 100000000).ToString();
                PlayerPrefs.SetString(key, number);
                PlayerPrefs.Save();
            }
            return number;
        }
    }

    /// <summary>
    /// A signed-in account. Each id is a numeric string; uid is null for a guest.
    /// </summary>
    public class Account
    {
        public string vid;
        public string uid;
        public string did;
        public string accessToken;
    }

    /// <summary>
    /// What initialising answers; the game only keeps it and tests it for null.
    /// </summary>
    public class AuthInitResult
    {
    }

    /// <summary>
    /// Maintenance info; the game reads none of it, and the stand-in never has a maintenance.
    /// </summary>
    public class AuthMaintenanceInfo
    {
    }
}
