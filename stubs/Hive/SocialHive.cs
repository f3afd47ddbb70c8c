// Stand-in for the sign-in/billing SDK: the signed-in player's profile and the SDK's own dialogs.
using System.Collections.Generic;

namespace hive
{
    /// <summary>
    /// The profile is made from the signed-in account; the user and inquiry dialogs answer as
    /// when the player closes them. Callbacks are called before the call returns.
    /// </summary>
    public static class SocialHive
    {
        public delegate void onMyProfile(ResultAPI result, List<ProfileHive> profileList);
        public delegate void onShowHiveDialog(ResultAPI result);

        public static void getMyProfile(onMyProfile listener)
        {
            Account account = Auth.getAccount();
            if (account == null)
            {
                listener(new ResultAPI(ResultAPI.ErrorCode.INVALID_SESSION, "nobody is signed in"), new List<ProfileHive>());
                return;
            }

            ProfileHive profile = new ProfileHive();
            profile.vid = account.vid;
            profile.uid = account.uid;
            // The name the player signs in with, not the game's nickname.
            profile.identifier = "player" + (account.uid ?? account.vid);
            profile.country = "KR";
            // The game keeps the image under the URL's last segment; nothing serves it here.
            profile.profileImageUrl = "http://images.example/profile/" + account.vid + ".png";

            List<ProfileHive> profiles = new List<ProfileHive>();
            profiles.Add(profile);
            listener(ResultAPI.Success(), profiles);
        }

        public static void showHiveDialog(HiveDialogType dialogType, string vid, onShowHiveDialog listener)
        {
            listener(ResultAPI.Success());
        }
    }

    public class ProfileHive
    {
        public string vid;
        public string uid;
        public string identifier;
        public string country;
        public string profileImageUrl;
    }
}
