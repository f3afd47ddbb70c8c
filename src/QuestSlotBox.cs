/*
 * Renders one quest entry. SetInfo clears the slot, then picks an icon, a localized description
 * and the buttons that fit the quest type, and a cleared quest hides every button behind a check
 * mark. The craft and dungeon-shortcut buttons get fixed handlers once in Awake, while the generic
 * move button is rebound on each SetInfo by MoveToButtonOnClick. All click handlers read
 * currentData when pressed, so they act on the quest most recently passed to SetInfo. Stage, item,
 * hero and tomb data come from the per-slot controllers, keyed by the quest's RequestID.
 */
using UnityEngine;
using RENLAVO.Language;
using RENLAVO.Table;

public class QuestSlotBox : MonoBehaviour {

	public UISprite mainIconSprite;

	public GameObject infoLabel;
	public GameObject craftButton;
	public GameObject dungeonButton;
	public GameObject dungeonMoveButton;

	public GameObject completeMarkSprite;
	public UIGrid buttonGrid;

	/// <summary>
	/// Created in Awake. SetInfo and every click handler call into these, so SetInfo must not run
	/// before Awake.
	/// </summary>
	private DungeonController dungeonController;
	private InventoryController invenController;
	private ForgeController forgeController;
	/// <summary>
	/// Set by SetInfo and read by every button handler at click time, not at bind time.
	/// </summary>
	private QuestUIData currentData;

	private void Awake()
	{
		dungeonController = new DungeonController();
		invenController = new InventoryController();
		forgeController = new ForgeController();

		// Bound once for the slot's lifetime. Only their visibility changes per quest, and they
		// use currentData.RequestID when pressed.
		dungeonButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(MoveToDungeon));
		craftButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(MoveToForge));

	}

	/// <summary>
	/// Hides every optional widget and destroys anything spawned under the main icon, so a reused
	/// slot starts blank before SetInfo turns on what the new quest needs.
	/// </summary>
	void RefreshUI()
	{
		infoLabel.SetActive(false);
		craftButton.SetActive(false);
		dungeonButton.SetActive(false);

		completeMarkSprite.SetActive(false);
		dungeonMoveButton.SetActive(false);
		DDResource.DestroyChildren(mainIconSprite.transform);
	}


	public void SetInfo(QuestUIData info)
	{
		RefreshUI();
		currentData = info;
		// Looked up by RequestID for every quest type, though only the stage and worker cases read
		// it.
		DungeonUIData dungeonUIData = dungeonController.GetStageInfo(info.RequestID);
		DDDebug.Log("infoType : "+info.Type);
		switch(info.Type)
		{
			case QuestType.StageClear:
				// Stage quests show the art for the stage's dungeon number. They fill the template
				// with dungeon name, floor, hero, localized stage name and the required count.
				mainIconSprite.spriteName = DungeonImageResource(dungeonUIData.DungeonNum);
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_10"),
				dungeonUIData.Name, dungeonUIData.FloorNum, dungeonUIData.HeroName, GetStageName(dungeonUIData.DungeonNum), info.RequestValue);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.StageClearedFirst:
				// Same as StageClear, except that the dungeon name goes through TextLoader and no
				// count is passed.
				mainIconSprite.spriteName = DungeonImageResource(dungeonUIData.DungeonNum);
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_20"),
				TextLoader.GetText(dungeonUIData.Name), dungeonUIData.FloorNum, dungeonUIData.HeroName, GetStageName(dungeonUIData.DungeonNum));
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.RequestItem:
				var questItemUIData = invenController.GetItemUIData(info.RequestID, info.RequestValue);
				mainIconSprite.spriteName = questItemUIData.ResName;
				// The item icon is an inventory-item prefab spawned as a child of the main icon at
				// size 110. RefreshUI destroys it on the next SetInfo.
				GameObject questItem = DDResource.Instantiate(mainIconSprite.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
				questItem.GetComponent<InventoryItem>().SetItemSize(110);
				questItem.GetComponent<InventoryItem>().SetItem(questItemUIData, InventoryItem.ItemType.quest);

				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = questItemUIData.ItemName;
				
				// Item quests use their own buttons instead of the move button. Craft appears only
				// when the item is in the forge table, and the dungeon shortcut only when some
				// stage rewards the item; both may show at once.
				if( forgeController.IsItemInCraftTable(info.RequestID) )
				{
					craftButton.SetActive(true);
				}
	
				if( dungeonController.IsStageRewardItem( questItemUIData.ItemID ) )
				{
					dungeonButton.SetActive(true);
				}
			break;

			case QuestType.LevelUpWorker:
				infoLabel.SetActive(true);
                infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_40"),
				dungeonUIData.Name, dungeonUIData.FloorNum, dungeonUIData.HeroName, info.RequestValue);
				// Worker quests show a hero slot prefab for RequestID, shrunk to 0.7 scale, in
				// place of a sprite icon.
				DungeonHeroUIData heroUIData = dungeonController.GetDungeonHeroUI(info.RequestID);
				GameObject gameObj;
				DungeonHeroSlot questHeroSlot;
				gameObj = DDResource.Instantiate(mainIconSprite.gameObject, "Prefab/ScenePrefab/WorldMap/UIDungeonHeroSlot");
				questHeroSlot = gameObj.GetComponent<DungeonHeroSlot>();
				questHeroSlot.SetInfo(heroUIData);
				questHeroSlot.gameObject.transform.localScale=new Vector3(0.7f, 0.7f, 0.7f);
				MoveToButtonOnClick(info.Type);

			break;

			case QuestType.UpPlayerHPLv:
				// The four player-stat quest types share the merchant icon and format RequestID
				// into their own text key.
				mainIconSprite.spriteName = "Q_merchant";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_50"), info.RequestID);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.UpPlayerSPDLv:
				mainIconSprite.spriteName = "Q_merchant";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_60"), info.RequestID);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.AnyStageClear:
				mainIconSprite.spriteName = DungeonImageResource(1);
				infoLabel.SetActive(true);
				// Progress suffix built from the current state and RequestID. For example,
				// CurState 2 and RequestID 5 give "(2/5)", appended after the localized text.
				string questList = string.Format("({0}/{1})",info.CurState, info.RequestID);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_70"), info.RequestID) + questList;
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.LevelUpAnyWorker:
				mainIconSprite.spriteName = "heroUp";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_80"), info.RequestID);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.PlayerHPLv:
				mainIconSprite.spriteName = "Q_merchant";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_90"), info.RequestID);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.PlayerSPDLv:
				mainIconSprite.spriteName = "Q_merchant";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_100"), info.RequestID);
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.ItemIsInInvenCheck:
				var questItemUIData2 = invenController.GetItemUIData(info.RequestID, info.RequestValue);
				mainIconSprite.spriteName = questItemUIData2.ResName;
				GameObject questItem2 = DDResource.Instantiate(mainIconSprite.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
				questItem2.GetComponent<InventoryItem>().SetItemSize(110);
				questItem2.GetComponent<InventoryItem>().SetItem(questItemUIData2, InventoryItem.ItemType.quest);
                // Same item display as RequestItem, but with the stack count hidden and the item
                // name set into a text template.
                questItem2.GetComponent<InventoryItem>().itemCount.gameObject.SetActive(false);

				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_110"), questItemUIData2.ItemName);
				if( forgeController.IsItemInCraftTable(info.RequestID) )
				{
					craftButton.SetActive(true);
				}
	
				if( dungeonController.IsStageRewardItem( questItemUIData2.ItemID ) )
				{
					dungeonButton.SetActive(true);
				}
			break;

			case QuestType.ArtifactEquipCheck:
				mainIconSprite.spriteName = "icon_GetA";
				infoLabel.SetActive(true);
				infoLabel.GetComponent<UILabel>().text = TextLoader.GetText("MAINQUEST_FRAME_120");
				MoveToButtonOnClick(info.Type);
			break;

			case QuestType.TombStageClearedFirst:
				// Tomb data is fetched by RequestID and RequestValue; only its tomb number reaches
				// the label.
				TombMapUIData tombMapUIData = dungeonController.GetTombUIData(info.RequestID, info.RequestValue);
				mainIconSprite.spriteName = "robStageOpened";
				infoLabel.SetActive(true);
				string difficulty = tombMapUIData.difficulty.ToString();
				infoLabel.GetComponent<UILabel>().text = string.Format(TextLoader.GetText("MAINQUEST_FRAME_130"), tombMapUIData.tombNum);
				MoveToButtonOnClick(info.Type);
			break;
		}

		// Runs after the switch, so a cleared quest overrides any button a case turned on and
		// shows only the complete mark.
		if(info.IsClear)
		{
			completeMarkSprite.SetActive(true);
			craftButton.SetActive(false);
			dungeonButton.SetActive(false);
			dungeonMoveButton.SetActive(false);
		}
		// Repositioned last so the grid lays out only the buttons left active.
		buttonGrid.Reposition();
	}

	/// <summary>
	/// Dungeon numbers 1 to 5 map to "dg1" through "dg5", and any other number returns an empty
	/// string. AnyStageClear always passes 1.
	/// </summary>
	string DungeonImageResource(int dungeonNum)
	{
		switch(dungeonNum)
		{
			case 1: 
				return "dg1"; 
			case 2:
				return "dg2";
			case 3:
				return "dg3";
			case 4:
				return "dg4";
			case 5:
				return "dg5";
			default:
				return string.Empty;
		}
	}
	/// <summary>
	/// Builds a text key by appending the number, so 3 becomes "ENTRANCE_DNAME_3", and returns its
	/// localized text.
	/// </summary>
	string GetStageName(int stageNum)
	{
		return TextLoader.GetText(string.Concat("ENTRANCE_DNAME_",  stageNum) );
	}

	/// <summary>
	/// Dungeon-shortcut handler: plays the button sound and opens the shortcut popup under the
	/// scene's UIRoot for the quest's item id.
	/// </summary>
	void MoveToDungeon()
	{
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");
		var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIDungeonShortcutPopUp", FindObjectOfType<UIRoot>().transform) as DungeonShortcutPopup;
		popup.SetInfo(currentData.RequestID);
	}

	/// <summary>
	/// Craft handler: opens the forge, preselects the craft entry for the quest's item, and hands
	/// the quest to the forge view.
	/// </summary>
	void MoveToForge()
	{
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");
		var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeNew", FindObjectOfType<UIRoot>().transform) as ForgeNewView;
        popup.ItemListClick(forgeController.GetCraftItemUIData(currentData.RequestID));
        popup.SetQuestFootStep(currentData);

	}

	/// <summary>
	/// Shows the move button with the "BTN_007" label and binds one action for the quest type.
	/// Clearing onClick first stops earlier quests' handlers from piling up when the slot is
	/// reused.
	/// </summary>
	void MoveToButtonOnClick(QuestType type)
	{
		dungeonMoveButton.GetComponent<UIButton>().onClick.Clear();
		dungeonMoveButton.SetActive(true);
		dungeonMoveButton.GetComponentInChildren<UILabel>().text = TextLoader.GetText("BTN_007");

		switch(type)
		{
			case QuestType.StageClear:
			case QuestType.StageClearedFirst:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					// Closes the current popup before opening the world map, then passes the
					// quest's stage id to it through SetOpenedCallback.
					MonoPopupBehaviour.Pop();
					var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform) as WorldMapView;
					popup.SetOpenedCallback(currentData.RequestID);
				}));
			break;
			case QuestType.AnyStageClear:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					MonoPopupBehaviour.Pop();
					MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIWorldMap", FindObjectOfType<UIRoot>().transform);
				}));
			break;
			case QuestType.LevelUpWorker:
			case QuestType.LevelUpAnyWorker:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					// The hero view is created with a fresh QuestController's OnChange as its
					// callback, then shows details for RequestID.
					var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/WorldMap/UIDungeonEnterPopUp", FindObjectOfType<UIRoot>().transform, new QuestController().OnChange) as DungeonHeroView;
					popup.SetDetailView(currentData.RequestID);
                    popup.SetQuestFootStep(currentData);
				}));
			break;
			case QuestType.UpPlayerHPLv:
			case QuestType.UpPlayerSPDLv:
			case QuestType.PlayerHPLv:
			case QuestType.PlayerSPDLv:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/CharInfo/UICharInfo", FindObjectOfType<UIRoot>().transform) as CharInfoView;
                    popup.SetQuestFootStep(currentData);
				}));
			break;
			case QuestType.ArtifactEquipCheck:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/CharInfo/UICharInfo", FindObjectOfType<UIRoot>().transform, new QuestController().OnChange) as CharInfoView;
                    popup.SetQuestFootStep(currentData, QuestType.ArtifactEquipCheck);
				}));
			break;
			case QuestType.TombStageClearedFirst:
				dungeonMoveButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(()=>
				{
					// A tomb level above zero opens the tomb map; otherwise the difficulty
					// selection popup opens instead.
					if( DataManager<DungeonManager>.Instance.TombData.current_level > 0)
					{
						MonoPopupBehaviour.Create<TombMapview>("Prefab/ScenePrefab/TombRob/UITombScroll", FindObjectOfType<UIRoot>().transform);
					}
					else
						MonoPopupBehaviour.Create<TombDifficultySelect>("Prefab/ScenePrefab/TombRob/UITombDifficultySelectPoPUP", FindObjectOfType<UIRoot>().transform);

				}));
			break;
		}
	}
}
