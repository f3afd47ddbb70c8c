/*
 * Runs the forge screen. Five tab buttons each pick an item category, restyle the tabs and rebuild
 * the slot grid, whose rows are ordered by PossibleItemSort. forgeButtonEnum records the active
 * tab so RefreshUI can rerun the same tab callback. Start draws the quest-item count label and
 * opens the quest tab first. The ForgeController made in Awake is shared by every tab callback and
 * supplies the data for slots built here.
 */
using UnityEngine;
using RENLAVO.Table;
using JsonFx.Json;	
using RENLAVO.Language;

public class ForgeView : MonoPopupBehaviour {

	#region UI_VAL
	public UIScrollView scrollView;

	public UIGrid gridView;
	#endregion

	#region NUM_BUTTON
	public UIButton weaponButton;

	public UIButton armorButton;

	public UIButton accessoryButton;

	public UIButton materialButton;

	public UIButton createButton;

	public UIButton questItemButton;

	public UISprite weaponNewSprite;

	public UISprite armorNewSprite;

	public UISprite accNewSprite;

	public UISprite goodsNewSprite;

	public UISprite questItemNewSprite;

	public UILabel questItemLabel;

	public UILabel possibleQuestItemLabel;
	#endregion

	/// <summary>
	/// Names the active tab; BUTOON_DEFAULT is the field's starting value, and no refresh case
	/// handles it.
	/// </summary>
	private enum ForgeButtonEnum
	{
		BUTOON_DEFAULT,
		BUTTON_WEAPON,
		BUTTON_ARMOR,
		BUTTON_ACCESSORY,
		BUTTON_GOODS,
		BUTTON_QUEST
	}

	private ForgeButtonEnum forgeButtonEnum;

	private ForgeController forgeController;

	protected override void Awake ()
	{
		// Listeners are wired in Awake so they exist before Start opens the first tab.
		base.Awake();
		weaponButton.onClick.Add(new EventDelegate(OnWeaponButtonCallback));
		armorButton.onClick.Add(new EventDelegate(OnArmorButtonCallback));
		accessoryButton.onClick.Add(new EventDelegate(OnAccessoryButtonCallback));
		materialButton.onClick.Add(new EventDelegate(OnMaterialButtonCallback));
		questItemButton.onClick.Add(new EventDelegate(OnQuestButtonCallback));
		forgeController = new ForgeController();

		this.LoadData();
	}

	public override void Start()
	{
		CreatePossibleQuestItemUI();
		// Opening a tab relies on the controller that Awake has already created.
		OnQuestButtonCallback();
	}

	private void LoadData()
	{
	}

	private void ButtonUIReset()
	{
		// Resets every tab to plain text and enabled; the chosen tab's callback then restyles its
		// own label and disables it.
		weaponButton.GetComponentInChildren<UILabel>().text = string.Format("[ffffff]{0}[-]", TextLoader.GetText("FORGE_004"));
		armorButton.GetComponentInChildren<UILabel>().text = string.Format("[ffffff]{0}[-]", TextLoader.GetText("FORGE_005"));
		accessoryButton.GetComponentInChildren<UILabel>().text = string.Format("[ffffff]{0}[-]", TextLoader.GetText("FORGE_006"));
		materialButton.GetComponentInChildren<UILabel>().text = string.Format("[ffffff]{0}[-]", TextLoader.GetText("FORGE_007"));
		// The quest tab's text lives in the separate questItemLabel rather than a child label of
		// its button.
		questItemLabel.GetComponent<UILabel>().text = string.Format("[ffffff]{0}[-]", TextLoader.GetText("FORGE_013"));
		weaponButton.GetComponent<UIButton>().isEnabled = true;
		armorButton.GetComponent<UIButton>().isEnabled = true;
		accessoryButton.GetComponent<UIButton>().isEnabled = true;
		materialButton.GetComponent<UIButton>().isEnabled = true;
		questItemButton.GetComponent<UIButton>().isEnabled = true;
	}

	public void RefreshUI()
	{
		// Rebuilds whichever tab was last opened, then redraws the quest count label.
		CreatePossibleRefresh();
		CreatePossibleQuestItemUI();
	}
	
	private void OnMaterialButtonCallback()
	{
		PlaySoundCloseButton();
		ButtonUIReset();
		materialButton.GetComponentInChildren<UILabel>().text = string.Format("[ffec5d]{0}[-]", TextLoader.GetText("FORGE_007"));
		forgeButtonEnum = ForgeButtonEnum.BUTTON_GOODS;
		// Disabling the active tab keeps it from being clicked again until another tab's reset
		// enables it.
		materialButton.GetComponent<UIButton>().isEnabled = false;
		// The goods tab maps to the Material category.
		CreateItemSlot(ItemCategoryType.Material);
	}

	private void OnWeaponButtonCallback()
	{
		PlaySoundCloseButton();
		ButtonUIReset();
		weaponButton.GetComponentInChildren<UILabel>().text = string.Format("[ffec5d]{0}[-]", TextLoader.GetText("FORGE_004"));
		forgeButtonEnum = ForgeButtonEnum.BUTTON_WEAPON;
		weaponButton.GetComponent<UIButton>().isEnabled = false;
		CreateItemSlot(ItemCategoryType.Weapon);
	}

	private void OnArmorButtonCallback()
	{
		PlaySoundCloseButton();
		ButtonUIReset();
		armorButton.GetComponentInChildren<UILabel>().text = string.Format("[ffec5d]{0}[-]", TextLoader.GetText("FORGE_005"));
		forgeButtonEnum = ForgeButtonEnum.BUTTON_ARMOR;
		armorButton.GetComponent<UIButton>().isEnabled = false;
		CreateItemSlot(ItemCategoryType.Armor);
	}
	
	private void OnAccessoryButtonCallback()
	{
		PlaySoundCloseButton();
		ButtonUIReset();
		accessoryButton.GetComponentInChildren<UILabel>().text = string.Format("[ffec5d]{0}[-]", TextLoader.GetText("FORGE_006"));
		forgeButtonEnum = ForgeButtonEnum.BUTTON_ACCESSORY;
		accessoryButton.GetComponent<UIButton>().isEnabled = false;
		CreateItemSlot(ItemCategoryType.Accessory);
	}

	public void OnQuestButtonCallback()
	{
		PlaySoundCloseButton();
		ButtonUIReset();
		questItemLabel.GetComponent<UILabel>().text = string.Format("[ffec5d]{0}[-]", TextLoader.GetText("FORGE_013"));
		forgeButtonEnum = ForgeButtonEnum.BUTTON_QUEST;
		questItemButton.GetComponent<UIButton>().isEnabled = false;
		// The quest tab passes ItemCategoryType.None as its category.
		CreateItemSlot(ItemCategoryType.None);
	}

	private void CreateItemSlot(ItemCategoryType itemType)
	{
		// Old rows are destroyed before the grid is refilled and resorted.
		DDResource.DestroyChildren(gridView.transform);

		for(int i=0; i<forgeController.craftItemCount; ++i)
		{
			if(forgeButtonEnum == ForgeButtonEnum.BUTTON_QUEST)
			{
			}
		}
		// Setting onCustomSort before Reposition makes the grid order its children with
		// PossibleItemSort.
		gridView.onCustomSort = PossibleItemSort;
		gridView.Reposition();
		scrollView.ResetPosition();
	}

	private void CreateCraftList(int count)
	{
		// Builds one slot row from the prefab and fills it from the controller's entry at index
		// count.
		GameObject newList = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Forge/UICraftSlotItem", null, false);
		CraftItemSlot cs = newList.GetComponent<CraftItemSlot>();
		cs.SetInfo(forgeController.GetItemUIDataFromCount(count));
	}
	
	/// <summary>
	/// 아이템 정렬
	/// 1. 제작 가능한 템 부터
	/// 2. 아이템 종류 순으로
	/// </summary>
	/// <returns>The item sort.</returns>
	/// <param name="c1">C1.</param>
	/// <param name="c2">C2.</param>
	private int PossibleItemSort(Transform c1, Transform c2)
	{
		CraftItemSlot cs1 = c1.gameObject.GetComponent<CraftItemSlot>();
		CraftItemSlot cs2 = c2.gameObject.GetComponent<CraftItemSlot>();
		
		// Children without a CraftItemSlot sort after every slot row.
		if(cs1 == null && cs2 == null) 
			return 0;
		if(cs1 == null)
			return 1;
		if(cs2 == null)
			return -1;
		
		// XOR is true only when exactly one slot is craftable. Example: cs1 true and cs2 false
		// gives true.CompareTo(false) = 1, negated to -1, so cs1 comes first.
		if(cs1.IsCreate ^ cs2.IsCreate) 
		{
			return -cs1.IsCreate.CompareTo(cs2.IsCreate);
		}
		else 
		{
			// With the same craftable state, rows are grouped by ItemType enum order, then by
			// ascending iDnum within a type.
			if(cs1.ItemType == cs2.ItemType) 
			{
				return cs1.iDnum.CompareTo(cs2.iDnum);
			}	
			else 
			{
				return cs1.ItemType.CompareTo(cs2.ItemType);
			}
		}
	}

	private void CreatePossibleQuestItemUI()
	{
		int possibleSize = 0;
		int itemSize = 0;
		possibleQuestItemLabel.GetComponent<UILabel>().text = "(" + possibleSize.ToString() + "/" + itemSize.ToString() + ")";
	}

	private void CreatePossibleRefresh()
	{
		switch(forgeButtonEnum)
		{
		// Each case reruns the matching tab callback, which also replays the button sound.
		case ForgeButtonEnum.BUTTON_WEAPON:
			OnWeaponButtonCallback();
			break;
		case ForgeButtonEnum.BUTTON_ARMOR:
			OnArmorButtonCallback();
			break;
		case ForgeButtonEnum.BUTTON_ACCESSORY:
			OnAccessoryButtonCallback();
			break;
		case ForgeButtonEnum.BUTTON_GOODS:
			OnMaterialButtonCallback();
			break;
		case ForgeButtonEnum.BUTTON_QUEST:
			OnQuestButtonCallback();
			break;
		}
	}
}
