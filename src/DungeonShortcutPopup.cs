using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Language;

/// <summary>
/// Lists the open stages whose reward slots give an item, each with a button that opens the world
/// map on that stage's entry popup.
/// </summary>
public class DungeonShortcutPopup : MonoPopupBehaviour
{
    public UIGrid gridView;
    public UIScrollView scrollView;

    private DungeonController dungeonController;

    protected override void Awake()
    {
        base.Awake();
        dungeonController = new DungeonController();
    }

    public void SetInfo(int itemId)
    {
        DDResource.DestroyChildren(gridView.transform);

        List<DungeonShortcutUIData> stages = dungeonController.GetStageListByItemReward(itemId);
        for (int i = 0; i < stages.Count; i++)
        {
            GameObject slot = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Quest/UISpriteDungeonBox");
            slot.GetComponent<DungeonShortcutSlot>().SetInfo(stages[i], MoveToStage);
        }
        gridView.Reposition();
        scrollView.ResetPosition();
    }

    /// <summary>
    /// A locked stage only shows the locked notice, as on the world map. Otherwise this popup closes
    /// and the world map opens with that stage's entry popup on top.
    /// </summary>
    private void MoveToStage(DungeonShortcutUIData data)
    {
        PlaySoundCloseButton();
        if (data.IsLock)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UICommonAlertPopUp", TextLoader.GetText("WMAP_LOCKED"), null, null, "COM_OK");
            return;
        }

        Hide();
        WorldMapView worldMap = Create<WorldMapView>("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform);
        worldMap.SetOpenedCallback(data.StageID);
    }
}
