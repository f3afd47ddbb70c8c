// Stand-in for the sign-in/billing SDK: promotion views (banners, news, custom pages, exit, review).
namespace hive
{
    /// <summary>
    /// Each view answers as when the player closes it: CLOSE. The exit view closed that way means
    /// the player chose to stay; it answers EXIT only when a test chooses so (exitAnswer).
    /// Callbacks are called before the call returns, except the news': its view (HiveNewsView, a
    /// plain close button over the game) answers when the player closes it.
    /// </summary>
    public static class Promotion
    {
        public delegate void onPromotionView(ResultAPI result, PromotionEventType promotionEventType);

        /// <summary>
        /// What the exit view answers: CLOSE unless a test's own call sets EXIT, the player's choice
        /// to quit. Nothing in the game or the start sets it.
        /// </summary>
        public static PromotionEventType exitAnswer = PromotionEventType.CLOSE;

        public static void showPromotion(PromotionType promotionType, bool isForced, onPromotionView listener)
        {
            if (promotionType == PromotionType.NEWS)
            {
                UnityEngine.GameObject view = new UnityEngine.GameObject("HiveNewsView");
                UnityEngine.GameObject close = new UnityEngine.GameObject("closeButton");
                close.transform.parent = view.transform;
                EventDelegate.Add(close.AddComponent<UIButton>().onClick, () =>
                {
                    UnityEngine.Object.Destroy(view);
                    listener(ResultAPI.Success(), PromotionEventType.CLOSE);
                });
                return;
            }
            listener(ResultAPI.Success(), PromotionEventType.CLOSE);
        }

        public static void showCustomContents(PromotionCustomType customType, string contentsKey, onPromotionView listener)
        {
            listener(ResultAPI.Success(), PromotionEventType.CLOSE);
        }

        public static void showExit(onPromotionView listener)
        {
            listener(ResultAPI.Success(), exitAnswer);
        }

        public static void showReview(onPromotionView listener)
        {
            listener(ResultAPI.Success(), PromotionEventType.CLOSE);
        }
    }
}
