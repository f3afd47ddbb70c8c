/*
 * Freezes the dungeon while the pause popup is shown and restores normal time when it is disabled.
 * Exit shows a loading overlay, ends the game through DungeonController, and on the response loads
 * the town scene.
 */
using UnityEngine;

/// <summary>
/// 던전 플레이 중에 정지했을때 나오는 팝업을 제어하는 스크립트이다.
/// </summary>
public partial class PausePopUpControl : MonoPopupBehaviour
{
    public UIButton exitButton; //종료버튼

    private DungeonController dungeonController;

    public UIButton cheatClearButton;

    public GameObject loadingObject;

    protected override void Awake()
    {
        base.Awake();
        exitButton.onClick.Add(new EventDelegate(GoToLobbyButton));
        dungeonController = new DungeonController();
        // Hidden at every Awake, so OnButtonCheat is reachable only if something else enables the
        // button.
        cheatClearButton.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Time.timeScale 0 stops physics and scaled time while paused; OnDisable sets it back to 1
        // however the popup closes.
        Time.timeScale = 0;
        loadingObject.SetActive(false);
    }

    //팝업창 보이기
    public void ShowPopUp()
    {
        gameObject.SetActive(true);
    }

    public void OnButtonCheat()
    {
        Hide();
        Cart.ClearStage();
    }

    public void GoToLobbyButton()
    {
        // The overlay stays up until OnSuccessCallback changes the scene.
        loadingObject.SetActive(true);
        dungeonController.EndGame(0, OnSuccessCallback);
    }

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }

    private void OnSuccessCallback(EndGameResPacket obj)
    {
        IngameDungeonContoller.ExcuteLastAction();
        DDSceneManager.Instance.ChangeScene("TownScene");
    }
}
