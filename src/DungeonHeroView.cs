/*
 * Shows every dungeon hero as a slot in a grid and shows the selected hero in a
 * DungeonHeroDetailView, created as a child on each enable. A slot click calls SetDetailView with
 * the hero id, which moves the selection frame and fills the detail panel. After an upgrade, the
 * detail panel calls UpgradeDone. That rebuilds the list, selects the same hero again, and closes
 * this view if the tracked quest is now clear.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonHeroView : MonoPopupBehaviour {

    private GameObject lastSelectedObj = null;  // UIDungeonHeroSlot 하나 선택
    private int lastDungeonId;

    private DungeonController dungeonController = null;
	public DungeonHeroDetailView detailView;

	private QuestUIData questFootStep;

    /// <summary>
    /// Hero ids in the same order as the grid's children, so an id's index here is also its slot's
    /// child index.
    /// </summary>
    private List<int> idList = new List<int>();

    public UIGrid heroGrid;
	public UILabel infoLabel;

    protected override void Awake() {
		base.Awake();
		dungeonController = new DungeonController();
	}

	private void Hide() {
		detailView.Hide();
		base.Hide();
	}
	public override bool OnBackPressed() {
		detailView.Hide();	
		base.Hide();
		return true;
	}

	protected override void OnEnable() {
		base.OnEnable();
        detailView = DDResource.Instantiate(gameObject, "Prefab/ScenePrefab/WorldMap/UIHeroUpgrade", null, false).GetComponent<DungeonHeroDetailView>();
        detailView.transform.localPosition = new Vector3(-10f, 0);
        detailView.upgradeDone = UpgradeDone;
        lastSelectedObj = null;
		questFootStep = null;
		lastDungeonId = 0;
        idList.Clear();
        SetInfo ();
		// Selects hero 20001 on open; if that id isn't in the list, nothing is selected.
		SetDetailView (20001);
        infoLabel.text = RENLAVO.Language.TextLoader.GetText("HERO_POPUP_SUBDES");
	}

	public void SetQuestFootStep(QuestUIData questData) {
		questFootStep = questData;
	}

	// 던전 슬롯
	public void SetInfo() {
		heroGrid.transform.DestroyChildren ();
		List<DungeonHeroUIData> data = dungeonController.GetDungeonHeroUIDataList();
		foreach (DungeonHeroUIData item in data) {
            DungeonHeroSlot script = DDResource.Instantiate(heroGrid.gameObject, "Prefab/ScenePrefab/WorldMap/UIDungeonHeroSlot", null, false).GetComponent<DungeonHeroSlot>();
            script.SetInfo(item);
            script.detailHero = SetDetailView;
            idList.Add(item.IdNum);
        }
        heroGrid.Reposition();
	}

	// 중앙 정보창
	public void SetDetailView(int id) {
        if (idList.Count == 0)
            return;
        int index = idList.IndexOf(id);
        if(index < 0)
            return;

        if (lastSelectedObj != null) {
            lastSelectedObj.GetComponent<DungeonHeroSlot>().SelectFrame.SetActive(false);
        }
        lastSelectedObj = heroGrid.transform.GetChild(index).gameObject;
        lastSelectedObj.GetComponent<DungeonHeroSlot>().SelectFrame.SetActive(true);

        lastDungeonId = id;

        detailView.SetInfo(dungeonController.GetDungeonHeroUIData(id));
    }
	public void UpgradeDone() {
        SetInfo();
        SetDetailView (lastDungeonId);
        // questFootStep is set only through SetQuestFootStep; without it, the view stays open
        // after an upgrade.
        if (questFootStep != null && new QuestController().IsQuestDataClear(questFootStep.RequestID)) {
            Hide();
            return;
        }
    }
}
