/*
 * Popup that lets the player start a tomb run by paying crystals instead of a ticket. Start
 * creates fresh controllers, shows the crystal cost and wires the buy button. On purchase it
 * checks the inventory, then flags a crystal start and loads the Dungeon scene.
 */
using UnityEngine;
using RENLAVO.Language;

public class TombDeficitPopup : MonoPopupBehaviour
{

	public UILabel crystalLabel;

	public UIButton buyButton;

	public DungeonController dc;

	public InventoryController ic;


	public override void Start()
	{
		dc = new DungeonController ();
		ic = new InventoryController ();
		SetInfo ();
	}
	public void SetInfo()
	{
		// Clears the label and listeners first, so calling SetInfo again does not stack handlers.
		ClearInfo ();
		crystalLabel.text = dc.GetTombStartCrystal ().ToString ();
		buyButton.onClick.Add (new EventDelegate (StartGameWithCrystal));
	}

	public void ClearInfo()
	{
		crystalLabel.text = string.Empty;
		buyButton.onClick.Clear ();
	}

	public void StartGameWithCrystal()
	{
		ItemData itemData = ItemFactory.Create (201, dc.GetTombStartCrystal ());

		// If the inventory lacks the item that ItemFactory builds for the crystal cost, an alert
		// is shown and the scene stays.
		if (DataManager<InventoryManager>.Instance.IsEnough (itemData) == false) {
			CommonAlertPopUp.Create (
				"Prefab/ScenePrefab/Common/UIBasicAlertPopup",
				TextLoader.GetText ("SYSTEM_NEEDCRYSTAL"),
				TextLoader.GetText ("CHAR_LVUP_NEEDCRYSTAL_HEADER"));
			return;
		}
		// Set as a static before the scene change, so the Dungeon scene can read it after loading.
		DungeonController.isTombCrystalStart = true;
		DDSceneManager.Instance.ChangeScene ("Dungeon");
	}


}
