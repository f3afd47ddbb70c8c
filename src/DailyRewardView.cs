/*
 * Shows a seven-day reward board inside a popup and counts down to the next reward. Awake creates
 * the controllers. Start resets every slot and labels it with its day number and reward count.
 * SetDailyReward then checks off the days already earned, grants today's reward and starts a
 * countdown coroutine that refreshes once per real-time second.
 */
using UnityEngine;
using System.Collections;
using RENLAVO.Language;

public class DailyRewardView : MonoPopupBehaviour
{
    public UILabel mintScriptLabel;
    public UILabel rewardTime;
    /// <summary>
    /// Start loops to rewardCheckSprite.Length and uses the same index in the other three arrays,
    /// so each of them needs at least that many entries.
    /// </summary>
    public UISprite[] rewardCheckSprite = new UISprite[7];
    public UISprite[] rewardShadowSprite = new UISprite[7];
    public UILabel[] rewardDayLabel = new UILabel[7];
    public UILabel[] rewardCountLabel = new UILabel[7];
    DailyRewardController dailyRewardController;
    CharController charController;

    protected override void Awake()
    {
        base.Awake();
        dailyRewardController = new DailyRewardController();
        charController = new CharController();
    }

    public override void Start()
    {
        for (int i = 0; i < rewardCheckSprite.Length; i++)
        {
            rewardCheckSprite[i].gameObject.SetActive(false);
            rewardShadowSprite[i].gameObject.SetActive(false);
            rewardDayLabel[i].text = string.Format(TextLoader.GetText("DAILYREW_SLOT_HEADER"), i + 1);
            rewardCountLabel[i].text = "x " + dailyRewardController.GetRewardCount(i + 1);
        }
        SetDailyReward();
    }

    void SetDailyReward()
    {
        // Both values are read before GiveDailyReward is called below, so the board and the
        // countdown use the values from before this call.
        int dailyRewardRemainTime = dailyRewardController.GetDailyRewardRemainTime();
        int dailyIndex = dailyRewardController.GetDailyRewardNum();
        Debug.Log(TextLoader.GetText(dailyRewardController.Script()));
        mintScriptLabel.text = TextLoader.GetText(dailyRewardController.Script());
        for (int i = 0; i < dailyIndex; i++)
        {
            rewardCheckSprite[i].gameObject.SetActive(true);
            rewardShadowSprite[i].gameObject.SetActive(true);
            // Only the newest checked slot animates. For example, dailyIndex 3 checks slots 0 to 2
            // and plays the animation on slot 2.
            if (i == dailyIndex - 1)
                rewardCheckSprite[i].gameObject.GetComponent<Animation>().Play();
        }

        dailyRewardController.GiveDailyReward();

        StartCoroutine(Timer(dailyRewardRemainTime));
    }

    System.Collections.IEnumerator Timer(int destTime)
    {
        while (true)
        {
            // Remaining seconds are destTime minus the real time elapsed since TimerSinceReset.
            // For example, 5400 s left shows 1 hour and 30 minutes (5400/3600 % 24 and 5400/60 %
            // 60).
            float time = destTime - (Time.realtimeSinceStartup - charController.TimerSinceReset);
            rewardTime.text = string.Format(TextLoader.GetText("DAILYREW_REMAINTIME"), (int)(time / 3600 % 24), (int)(time / 60 % 60));
            yield return new WaitForSecondsRealtime(1f);
        }
    }
}
