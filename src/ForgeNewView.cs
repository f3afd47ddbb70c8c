/*
 * Runs the forge screen. Four category tabs fill a grid with that category's recipes. Picking a
 * recipe fills the detail panel with its materials, gold cost and craft button, and the craft
 * button asks ForgeController to make the item. Tapping a material can jump to that material's own
 * recipe; the current recipe is pushed on a stack so the back button can walk the chain in
 * reverse. Every redraw starts with ClearCraftUI, and an optional quest step lets the screen close
 * itself once enough of the requested item exists.
 */
using RENLAVO.Language;
using JsonFx.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class ForgeNewView : MonoPopupBehaviour
{
    public UIButton goodsButton;
    public UIButton weaponButton;
    public UIButton armorButton;
    public UIButton accessoryButton;

    /// <summary>
    /// Slots are indexed in step with a recipe's Material array, so a recipe must list no more
    /// entries than there are slots.
    /// </summary>
    public GameObject[] materialList = new GameObject[3];
    public UISprite craftItemSprite;
    public UILabel craftItemLabel;
    public GameObject backButton;
    public UISprite itemPreviewSprite;
    public UIButton craftButton;
    public UIButton craftDisableButton;
    public UILabel goldLabel;

    private GameObject lastSelectedObj = null;
    public UIScrollView scrollView;

    public UIGrid gridView;

    private ForgeController forgeController;

    //인벤토리 리스트와 팝업을 위해
    Stack<CraftItemUIData> itemPopupList = new Stack<CraftItemUIData>();

    /// <summary>
    /// Recipe shown in the detail panel; null means nothing is selected, and MakeItem and
    /// RefreshCraftUI then return early.
    /// </summary>
    private CraftItemUIData craftItemUidata = null;

    /// <summary>
    /// Set when a recipe is opened by code rather than by a tap, so Start skips its default switch
    /// to the material tab; Start clears it again.
    /// </summary>
    private bool flowState = false;
    /// <summary>
    /// Supplied by SetQuestFootStep; RefreshCraftUI hides the screen once the inventory holds
    /// RequestValue of RequestID.
    /// </summary>
    private QuestUIData questFootStep = null;

    protected override void Awake()
    {
        base.Awake();

        goodsButton.onClick.Add(new EventDelegate(OnGoodsButtonCallback));
        weaponButton.onClick.Add(new EventDelegate(OnWeaponButtonCallback));
        armorButton.onClick.Add(new EventDelegate(OnArmorButtonCallback));
        accessoryButton.onClick.Add(new EventDelegate(OnAccessoryButtonCallback));

        forgeController = new ForgeController();
        backButton.GetComponent<UIButton>().onClick.Add(new EventDelegate(OnBackButtonClick));
        craftButton.onClick.Add(new EventDelegate(MakeItem));

        // The lack button is display-only: it is shown when materials fall short, but it is never
        // enabled.
        craftDisableButton.GetComponentInChildren<UILabel>().text = TextLoader.GetText("FORGE_BTN_LACK");
        craftDisableButton.isEnabled = false;
        craftDisableButton.gameObject.SetActive(false);

        ClearCraftUI();
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        ClearCraftUI();
    }


    public override void Start()
    {
        // The material tab is the default, unless ItemListClick already opened a recipe before
        // this first frame; in that case the selection is kept.
        if (flowState == false)
        {
            OnGoodsButtonCallback();
        }
        else
        {
            flowState = false;
        }
    }


    public void SetQuestFootStep(QuestUIData questData)
    {
        questFootStep = questData;
    }

    private void ClearCraftUI()
    {
        // The back button only matters while material jumps are stacked, so its visibility follows
        // the stack count.
        if (itemPopupList.Count > 0)
        {
            backButton.SetActive(true);
        }
        else
        {
            backButton.SetActive(false);
        }

        foreach (GameObject item in materialList)
        {
            item.SetActive(false);
        }

        craftItemSprite.spriteName = "item_blank";
        craftItemLabel.text = string.Empty;
        craftButton.isEnabled = false;

        goldLabel.text = string.Empty;

        craftItemUidata = null;
    }


    private void OnGoodsButtonCallback()
    {
        ButtonUIReset();
        GameObject effectObj = goodsButton.transform.GetChild(0).gameObject;
        effectObj.SetActive(true);

        CreateItemSlot(ItemCategoryType.Material);
    }

    private void OnWeaponButtonCallback()
    {
        ButtonUIReset();
        GameObject effectObj = weaponButton.transform.GetChild(0).gameObject;
        effectObj.SetActive(true);

        CreateItemSlot(ItemCategoryType.Weapon);
    }

    private void OnArmorButtonCallback()
    {
        ButtonUIReset();
        GameObject effectObj = armorButton.transform.GetChild(0).gameObject;
        effectObj.SetActive(true);

        CreateItemSlot(ItemCategoryType.Armor);
    }

    private void OnAccessoryButtonCallback()
    {
        ButtonUIReset();
        GameObject effectObj = accessoryButton.transform.GetChild(0).gameObject;
        effectObj.SetActive(true);

        CreateItemSlot(ItemCategoryType.Accessory);
    }

    private void ButtonUIReset()
    {
        ClearCraftUI();
        // A tab switch hides the back button even if ClearCraftUI just showed it; SetCraftItemUI
        // can show it again later if the stack is not empty.
        backButton.SetActive(false);

        weaponButton.transform.GetChild(0).gameObject.SetActive(false);
        armorButton.transform.GetChild(0).gameObject.SetActive(false);
        accessoryButton.transform.GetChild(0).gameObject.SetActive(false);
        goodsButton.transform.GetChild(0).gameObject.SetActive(false);
    }

    private void CreateItemSlot(ItemCategoryType itemType)
    {
        // Rebuilds the grid from scratch: old cells are destroyed, then a cell is added for each
        // recipe index whose category matches.
        DDResource.DestroyChildren(gridView.transform);

        for (int i = 0; i < forgeController.craftItemCount; i++)
        {
            if (forgeController.CraftType(i) == itemType)
            {
                GameObject item = DDResource.Instantiate(gridView.gameObject, "Prefab/ScenePrefab/Inventory/UIPanelItems");
                CraftItemUIData craftData = forgeController.GetItemUIDataFromCount(i);//만들수 있는 아이템의 데이터
                ItemBaseUIData itemBaseData = forgeController.GetItemBaseData(craftData.RwdItemID);//만들수 있는 아이템의 Base데이터
                item.GetComponent<InventoryItem>().SetItemSize(130);

                item.GetComponent<InventoryItem>().SetItem(itemBaseData, InventoryItem.ItemType.basic);
                item.GetComponent<UIButton>().onClick.Clear();
                // Existing delegates are cleared first, and the closure captures this iteration's
                // craftData and item, so each cell reports its own recipe.
                item.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
                {
                    ItemListClick(craftData, item);
                }));
            }
        }
        gridView.Reposition();
        scrollView.ResetPosition();
    }

    public void ItemListClick(CraftItemUIData craftData, GameObject obj = null)
    {
        // A null obj means the call came from code (a material jump or back navigation). The
        // matching tab is rebuilt, and the cell for the recipe's result item is looked up in it.
        if (obj == null)
        {
            ItemCategoryType type = craftData.ItemCategoryType;

            switch (type)
            {
                case ItemCategoryType.Material:
                    OnGoodsButtonCallback();
                    break;
                case ItemCategoryType.Weapon:
                    OnWeaponButtonCallback();
                    break;
                case ItemCategoryType.Armor:
                    OnArmorButtonCallback();
                    break;
                case ItemCategoryType.Accessory:
                    OnAccessoryButtonCallback();
                    break;
                default:
                    break;
            }

            InventoryItem[] itemArray = gridView.transform.GetComponentsInChildren<InventoryItem>();
            for (int i = 0; i < itemArray.Length; i++)
            {
                if (itemArray[i].itemTable.ItemID == craftData.RwdItemID)
                {
                    obj = itemArray[i].gameObject;

                    break;
                }
            }
            // Accessory recipes are not scrolled to and stay at the grid's start.
            if (craftData.ItemCategoryType != ItemCategoryType.Accessory)
            {
                MoveScrollViewToItem(craftData.RwdItemID);
            }

            flowState = true;
        }
        else
        {
            // A tap in the grid starts fresh: OnDisable empties the jump stack and also drops the
            // quest step and flowState.
            OnDisable();
        }

        if (lastSelectedObj != null)
        {
            lastSelectedObj.GetComponent<InventoryItem>().selectedSprite.SetActive(false);
        }

        lastSelectedObj = obj;
        lastSelectedObj.GetComponent<InventoryItem>().selectedSprite.SetActive(true);

        // This runs after the tab rebuild, so its ClearCraftUI can show again the back button that
        // ButtonUIReset hid.
        SetCraftItemUI(craftData);
    }

    private void SetCraftItemUI(CraftItemUIData craftData = null)
    {
        ClearCraftUI();
        if (craftData == null)
        {
            craftData = craftItemUidata;
        }

        craftItemUidata = craftData;

        craftItemSprite.spriteName = forgeController.GetResName(craftData.RwdItemID);
        craftItemLabel.text = forgeController.GetItemBaseData(craftData.RwdItemID).ItemName;
        goldLabel.text = craftData.Gold.ToString();
        bool isCraftable = true;

        for (int i = 0; i < craftData.Material.Length; i++)
        {
            // An idNum of 0 marks an unused entry, and its slot stays hidden as ClearCraftUI left
            // it.
            if (craftData.Material[i].idNum != 0)
            {
                int matExist = forgeController.Materialcount(craftData.Material[i].idNum);
                int matNum = craftData.Material[i].count;
                materialList[i].SetActive(true);
                materialList[i].GetComponent<UISprite>().spriteName = forgeController.GetResName(craftData.Material[i].idNum);
                materialList[i].GetComponent<UIButton>().normalSprite = forgeController.GetResName(craftData.Material[i].idNum);
                materialList[i].GetComponent<UIButton>().onClick.Clear();

                ItemBaseUIData itemData = new InventoryController().GetItemUIData(craftData.Material[i].idNum);
                materialList[i].GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate ()
                {
                    MaterialItemClick(itemData);
                }));

                if (matExist < matNum)
                {
                    // Uses NGUI colour markup: owning 2 of a required 5 shows a red "2/5". Any
                    // short material swaps the craft button for the lack button.
                    materialList[i].GetComponentInChildren<UILabel>().text = "[ff0000]" + matExist.ToString() + "/" + matNum.ToString() + "[-]";
                    craftButton.gameObject.SetActive(false);
                    craftDisableButton.gameObject.SetActive(true);
                    isCraftable = false;
                }
                else
                {
                    materialList[i].GetComponentInChildren<UILabel>().text = "[00ff00]" + matExist.ToString()+ "/" + matNum.ToString() + "[-]";
                }
            }
        }

        // Gold is checked only when every material suffices. With less gold than the cost, the
        // craft button is enabled but tinted with its disabled colour, so a tap still reaches
        // MakeItem, where CreatePossible answers NotEnoughCurrency with an alert.
        int userGold = new InventoryController().Gold.Count;
        if (isCraftable == true && userGold <= craftData.Gold)
        {
            craftDisableButton.gameObject.SetActive(false);
            craftButton.gameObject.SetActive(false);
            craftButton.defaultColor = craftButton.disabledColor;
            craftButton.gameObject.SetActive(true);
            craftButton.isEnabled = true;
        }
        // This block runs after the one above, so when gold equals the cost exactly both match and
        // the button ends enabled and white.
        if (isCraftable == true && userGold >= craftData.Gold)
        {
            craftDisableButton.gameObject.SetActive(false);
            craftButton.gameObject.SetActive(true);
            craftButton.defaultColor = new Color(1f, 1f, 1f, 1f);
            craftButton.isEnabled = true;
        }
    }

    /// <summary>
    /// The popup's action pushes the current recipe onto itemPopupList and shows that recipe's icon
    /// in itemPreviewSprite as the back target. It then opens the material's own recipe through
    /// ItemListClick without a grid object.
    /// </summary>
    private void MaterialItemClick(ItemBaseUIData itemData)
    {
        ItemDetailPopup popup = Create("Prefab/ScenePrefab/Forge/UIForgeItemInfoPopUp", FindObjectOfType<UIRoot>().transform) as ItemDetailPopup;
        popup.SetInfo(itemData, ItemDetailPopup.PopupType.Material);
        popup.SetAction(delegate ()
        {
            itemPopupList.Push(forgeController.GetCraftItemUIData(craftItemUidata.RwdItemID));

            if (itemPopupList.Count > 0)
            {
                itemPreviewSprite.enabled = true;
                itemPreviewSprite.spriteName = forgeController.GetItemBaseData(itemPopupList.Peek().RwdItemID).ResName;
            }
            ItemListClick(forgeController.GetCraftItemUIData(itemData.ItemID));
        });
    }

    /// <summary>
    /// Pops and reopens the last recipe left by a jump. For example, jumping A to B to C leaves [A,
    /// B]: back opens B and previews A, and a second back opens A and hides the preview.
    /// </summary>
    private void OnBackButtonClick()
    {
        PlaySoundCloseButton();
        if (itemPopupList.Count > 0)
        {
            ItemListClick(itemPopupList.Pop());

            if (itemPopupList.Count > 0)
            {
                itemPreviewSprite.spriteName = forgeController.GetItemBaseData(itemPopupList.Peek().RwdItemID).ResName;
            }
            else
            {
                itemPreviewSprite.enabled = false;
            }
        }
    }

    /// <summary>
    /// Unity calls this on disable, and ItemListClick calls it on a grid tap; both reset the jump
    /// history, the quest step and flowState.
    /// </summary>
    private void OnDisable()
    {
        itemPopupList.Clear();
        questFootStep = null;
        flowState = false;
    }


    //만들기 버튼 눌렀을때
    private void MakeItem()
    {
        if (craftItemUidata == null) 
        {
            return;
        }

        // Only NotEnoughCurrency and Fail stop the craft here; any other result goes on to
        // crafting.
        DDError result = forgeController.CreatePossible(craftItemUidata.iDnum);
        if (result == DDError.NotEnoughCurrency)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup",
                TextLoader.GetText("COM_00005"), string.Empty, null, "COM_OK");

            DDDebug.Log(result);
            return;
        }
        else if (result == DDError.Fail)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup",
                TextLoader.GetText("FORGE_FULL"), string.Empty, null, "COM_OK");

            return;
        }
        // Disabled so repeated taps can't start a second craft while the request is pending;
        // RefreshCraftUI later redraws the panel and recomputes the button.
        craftButton.isEnabled = false;
        forgeController.MakeItem(craftItemUidata.iDnum, OnCraftComplteCallback);
    }

    private void OnCraftComplteCallback()
    {
        MonoPopupBehaviour popupView = Create("Prefab/ScenePrefab/Forge/UIForgeCraftSuccessPopUp", 
            FindObjectOfType<UIRoot>().transform, RefreshCraftUI);

        popupView.GetComponent<CompletePopUpView>().SetInfo(forgeController.GetItemUIData(craftItemUidata.iDnum));
    }

    private void RefreshCraftUI()
    {
        if (craftItemUidata == null)
        {
            return;
        }

        if (questFootStep != null)
        {
            InventoryController invenController = new InventoryController();
            // With a quest step active, crafting enough of the requested item closes the forge
            // instead of redrawing it.
            if (invenController.GetItemCount(questFootStep.RequestID) >= questFootStep.RequestValue) 
            {
                Hide();
                return;
            }
        }

        SetCraftItemUI(craftItemUidata);
    }

    private void MoveScrollViewToItem(int itemID)
    {
        InventoryItem[] itemArray = gridView.transform.GetComponentsInChildren<InventoryItem>();

        GameObject targetObject = null;
        float targetRow = 0;
        for (int i = 0; i < itemArray.Length; i++)
        {
            if (itemArray[i].itemTable.ItemID == itemID)
            {
                targetObject = itemArray[i].gameObject;
                // Integer division turns the cell index into a row: with 4 cells per line and
                // 130-high cells, index 9 is row 2, at offset 260.
                targetRow = (i / gridView.maxPerLine) * gridView.cellHeight; 
                break;
            }
        }
        
        if (targetObject != null)
        {
            UIPanel p = scrollView.GetComponent<UIPanel>();
            // Only whole rows are counted. Subtracting the panel height and its soft clip gives
            // the furthest useful offset, and the target is clamped to it. For example, 780 − 400
            // − 20 = 360, so a target of 520 scrolls only to 360.
            float totalRow = (itemArray.Length / gridView.maxPerLine) * gridView.cellHeight;
            float restRow = totalRow - p.height - p.clipSoftness.y;

            if (restRow > 0)
            {
                StartCoroutine(MoveScrollView(Mathf.Min(targetRow, restRow)));
            }
            else
            {
                StartCoroutine(MoveScrollView(targetRow));
            }
        }
    }

    private IEnumerator MoveScrollView(float row)
    {
        float clipOffset = 0;
        float positionY = 0;
        int moveStep = 10;
        // Spreads the scroll over ten frames. Each frame the panel moves up by a tenth of row and
        // its clipOffset moves down by the same amount, the NGUI pairing that shifts content
        // inside a fixed clip window.
        float moveAmount = row / moveStep;
        while (true)
        {
            if (moveStep < 1)
            {
                yield return null;
            }
            else
            {
                moveStep--;
                clipOffset = scrollView.GetComponent<UIPanel>().clipOffset.y - moveAmount;
                positionY = scrollView.transform.localPosition.y + moveAmount;

                scrollView.transform.localPosition = new Vector3(scrollView.transform.localPosition.x,
                    positionY, 0);
                scrollView.GetComponent<UIPanel>().clipOffset = new Vector2(0f, clipOffset);

                yield return null;
            }
        }
    }
}
