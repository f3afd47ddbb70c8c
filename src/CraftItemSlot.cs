/*
 * Drives one recipe row in the forge list. SetInfo stores the recipe data, computes IsCreate from
 * the controller's check, and calls PossibleCreateItem, which shows owned/needed counts and locks
 * the craft button when any material falls short. Material buttons open a CreateItemView popup for
 * that material, and the craft button runs CreateItem.
 */
using System.Collections.Generic;
using UnityEngine;
using RENLAVO.Language;

public class CraftItemSlot : MonoBehaviour, IuiGridItem {

	public int iDnum { get; private set; }

	public int rwdItemID { get; private set; }

	public bool IsCreate { get; private set; }
	public ItemCategoryType ItemType { get; private set; }

	public UISprite finishedItemSprite;

	public UISprite heroTypeWorriorSprite;

	public UISprite heroTypeWizardSprite;

	public UISprite heroTypeArcherSprite;

	public UISprite blockSprite;

	public UIButton[] materialButton;

	public UISprite[] checkSpriteList;

	public UIButton craftButton;

	public UISprite craftInactiveButton;

	public UILabel goldLabel;

	public UILabel craftItemLabel;

	private List<UISprite> materialList;

	private CraftItemUIData craftItemUidata;

	private ForgeController forgeController;
	
	void Awake()
	{
		craftButton.onClick.Add(new EventDelegate(CreateItem));
	}
	
	public void SetInfo(object data)
	{
		var uiData = data as CraftItemUIData;
		forgeController = new ForgeController();
		craftItemUidata = uiData;
		// True only when CreatePossible returns DDError.Success; ForgeView's sort ranks these rows
		// first.
		this.IsCreate = (DDError.Success == forgeController.CreatePossible(uiData.iDnum));
		this.ItemType = uiData.ItemCategoryType;
		// Undoes the locked look that PossibleCreateItem leaves on a reused row before it is
		// recomputed.
		if(!craftButton.GetComponent<UIButton>().isEnabled)
		{
			craftButton.GetComponent<UIButton>().enabled = true;
			craftInactiveButton.gameObject.SetActive(false);
			craftButton.GetComponentInChildren<UILabel>().text = TextLoader.GetText("FORGE_008");
		}
		rwdItemID = uiData.RwdItemID;
		iDnum = uiData.iDnum;
		finishedItemSprite.spriteName = uiData.ItemResName;
		goldLabel.text = uiData.Gold.ToString();
		craftItemLabel.text = uiData.ItemName;
		PossibleCreateItem();
	}

	public void PossibleCreateItem()
	{
		// Starts unlocked; any single short material below turns the block back on.
		blockSprite.gameObject.SetActive(false);
		// Assumes materialButton and checkSpriteList hold at least as many entries as the recipe's
		// Material array.
		for(int i=0; i<craftItemUidata.Material.Length; ++i)
		{
			materialButton[i].gameObject.SetActive(true);
			if(craftItemUidata.Material[i].idNum != 0)
			{
				int myMaterialCount = forgeController.Materialcount(craftItemUidata.Material[i].idNum);
				int needMaterialCount = craftItemUidata.Material[i].count;
				// Copied into a local so each click delegate keeps its own material id rather than
				// sharing the loop index.
				int materialID = craftItemUidata.Material[i].idNum;
				materialButton[i].GetComponent<UIButton>().normalSprite = forgeController.GetResName(craftItemUidata.Material[i].idNum);
				materialButton[i].gameObject.GetComponentInChildren<UILabel>().text = myMaterialCount.ToString() + "/" + needMaterialCount.ToString();
				// Clearing first keeps a reused row from stacking several popup listeners on one
				// button.
				materialButton[i].onClick.Clear();
				materialButton[i].onClick.Add(new EventDelegate(() => OnMaterialInfoCallback(materialID)));

				// Example: owning 3 of 5 needed gives 3 < 5, so the count is color-tagged, the
				// check is hidden and the craft button is disabled with the FORGE_009 text.
				if (myMaterialCount < needMaterialCount)
				{
					materialButton[i].gameObject.GetComponentInChildren<UILabel>().text = "[ff0000]" + myMaterialCount.ToString() + "[-]/" + needMaterialCount.ToString();
					craftButton.GetComponentInChildren<UILabel>().text = TextLoader.GetText("FORGE_009");
					craftButton.GetComponent<UIButton>().enabled = false;
					blockSprite.gameObject.SetActive(true);
					checkSpriteList[i].gameObject.SetActive(false);
					craftInactiveButton.gameObject.SetActive(true);
				}
				else
				{
					materialButton[i].gameObject.GetComponentInChildren<UILabel>().text = "[00ff00]" + myMaterialCount.ToString() + "/" + needMaterialCount.ToString() + "[-]";
					checkSpriteList[i].gameObject.SetActive(true);
				}
			}
			else
			{
				// An idNum of 0 is treated as an empty recipe slot, so its button is hidden.
				materialButton[i].gameObject.SetActive(false);
				continue;
			}
		}
	}

	public void OnMaterialInfoCallback(int matID)
	{
		MonoPopupBehaviour currentPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIItemCreatePopup", GameObject.FindObjectOfType<UIRoot>().transform);
		currentPopup.GetComponent<CreateItemView>().SetInfo(matID);
	}
	
	private void CreateItem()
	{
		if(craftItemUidata == null)
		{
			return;
		}
		var erdd = forgeController.CreatePossible(craftItemUidata.iDnum);

		// A currency shortfall is the only error that shows an alert; other errors are only
		// logged.
		if(erdd == DDError.NotEnoughCurrency)
		{
			CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", TextLoader.GetText("COM_00005"), string.Empty, null);
			DDDebug.Log(erdd);
			return;
		}

		else if(erdd != DDError.Success)
		{
			DDDebug.Log(erdd);
			return;
		}
	}

	public void Refresh()
	{
		// Searches up the hierarchy, so it refreshes only when this row sits under a ForgeView.
		ForgeView forge = gameObject.GetComponentInParent<ForgeView>();
		if(forge != null)
		{
			forge.RefreshUI();
		}
	}

	public void CraftCompletePopUp()
	{
		// Refresh is passed to Create as the popup's callback, so the forge list can be rebuilt
		// through this row's parent ForgeView.
		MonoPopupBehaviour currentPopup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Forge/UIForgeCraftCompletePopUp", GameObject.FindObjectOfType<UIRoot>().transform, Refresh);
		currentPopup.GetComponent<CompletePopUpView>().SetInfo(forgeController.GetItemUIData(craftItemUidata.iDnum));
	}
}
