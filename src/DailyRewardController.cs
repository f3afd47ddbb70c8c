/*
 * Reads the daily reward state kept in the shared character manager and looks up each day's reward
 * text and count in the daily reward table.
 */
using UnityEngine;
using RENLAVO.Table;

/// <summary>
/// 데일리 리워드 컨트롤러
/// </summary>
public class DailyRewardController {

    /// <summary>
    /// 캐릭터 매니져
    /// </summary>
    private CharManager charManager = DataManager<CharManager>.Instance;

    private InventoryManager inventoryManager = DataManager<InventoryManager>.Instance;

    private DailyRewardTableLoader dailyRewardTableLoader = TableLoader<DailyRewardTableLoader, DailyRewardTableInfo>.Instance;

    public int GetDailyRewardNum() {

        return charManager.DailyRewardNumber;
    }

    public int GetDailyRewardRemainTime() {
        return charManager.DailyRewardRemainSeconds;
    }

    //UI_DailyReward 에 있던 서버통신 메소드
    public void GiveDailyReward() {
        // Claiming only starts a post refresh; the day number and remaining seconds are left
        // unchanged here.
        PostController postController = new PostController();
        postController.RefreshPostTask();
    }

    public string Script() {
        // The current day number picks the table row, so the text always matches the day the
        // manager holds.
        int dayNumber = charManager.DailyRewardNumber;
        return dailyRewardTableLoader.GetInfo(dayNumber).script;
    }

    /// <summary>
    /// Takes any day number, not just the current one, so every day's count can be shown.
    /// </summary>
    public int GetRewardCount(int day) {
        return dailyRewardTableLoader.GetInfo(day).count;
    }

}
