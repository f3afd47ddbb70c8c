/*
 * Shows a tomb dungeon's result, win or loss, using the data DungeonController returns for the
 * selected dungeon. Both buttons and the back key restore normal time and return to TownScene.
 * Before loading, they set townType to Tombmap.
 */
using RENLAVO.Language;
using UnityEngine;

public partial class TombResultPopUp : MonoPopupBehaviour
{
    public UILabel DungeonName;
    public UISprite RewardSprite;
    public UILabel RewardCountLabel;
    public UILabel TicketLabel;
    public GameObject ClearObj;
    public GameObject NotFirstClearObj;
    public GameObject FailedObj;
    public UIButton retryBtn;
    public UIButton oKBtn;
    public UILabel rewardGoldLabel;

    private DungeonController dungeonController;

	protected override void Awake ()
    {
        base.Awake();
        dungeonController = new DungeonController();
    }

    public override void Start()
    {
        base.Start();
        // Both buttons are wired to the same handler, so retry also returns to the town.
        retryBtn.onClick.Add(new EventDelegate(OnButtonGoLobby));
        oKBtn.onClick.Add(new EventDelegate(OnButtonGoLobby));
    }

    public override bool OnBackPressed()
    {
        // Time is reset before the scene change so the town does not start with a stopped
        // timeScale.
        Time.timeScale = 1f;
        IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Tombmap;
        DDSceneManager.Instance.ChangeScene("TownScene");

        // The back key is handled the same way as the lobby button.
        return true;
    }

    /// <summary>
    /// isFirst only matters when isWin is true. A first clear shows the reward sprite, and a repeat
    /// clear shows NotFirstClearObj instead.
    /// </summary>
    public void SetUI(bool isWin, bool isFirst = false)
    {
        TombResultUIData resultData = dungeonController.GetTombResultData(IngameDungeonContoller.SelectedDungeonID);

        DungeonName.text = TextLoader.GetText(resultData.DungeonName);
        TicketLabel.text = resultData.TicketCnt.ToString();
        if (isWin == true)
        {
            ClearObj.SetActive(true);
            FailedObj.SetActive(false);
            if (isFirst == true)
            {
                NotFirstClearObj.SetActive(false);
                RewardSprite.gameObject.SetActive(true);
                RewardSprite.spriteName = resultData.RewardSpriteName;
            }
            else
            {
                NotFirstClearObj.SetActive(true);
                RewardSprite.gameObject.SetActive(false);
            }

            rewardGoldLabel.gameObject.SetActive(true);
            rewardGoldLabel.text = resultData.RewardGold.ToString();
            // RewardCountLabel is written only on a win; on a loss it keeps whatever text it had.
            RewardCountLabel.text = resultData.RewardCnt.ToString();

            SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_StageClear", 0);
        }
        else
        {
            ClearObj.SetActive(false);
            FailedObj.SetActive(true);
            // Only the gold label is hidden on a loss; the reward sprite and NotFirstClearObj are
            // not touched here.
            rewardGoldLabel.gameObject.SetActive(false);

            SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_StageFail", 0);
        }
    }

    private void OnButtonGoLobby()
    {
        PlaySoundCloseButton();

        Time.timeScale = 1f;
        IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Tombmap;
        DDSceneManager.Instance.ChangeScene("TownScene");
    }

    private void OnButtonRetry()
    {
        PlaySoundCloseButton();

        Time.timeScale = 1f;
        IngameDungeonContoller.townType = IngameDungeonContoller.ReturnTownType.Tombmap;
        DDSceneManager.Instance.ChangeScene("TownScene");
    }
}
