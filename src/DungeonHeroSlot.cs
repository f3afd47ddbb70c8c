/*
 * Shows one dungeon hero in the list and reports its id through detailHero when clicked.
 */
using UnityEngine;

public class DungeonHeroSlot : MonoBehaviour {
	public UITexture HeroTexture;
	public UILabel DungeonNum;
	public UILabel DungeonLevel;
	public UIButton SlotButton;
	public UISprite SlotBackGround;
	public UISprite SlotFrame;
    public GameObject SelectFrame;

	private int slotNum;

	public delegate void HeroClickCallback(int heroId);
	public HeroClickCallback detailHero = null;


	private void Awake() {
		SlotButton.onClick.Add(new EventDelegate(ClickSlot));
	}

	public void SetInfo(DungeonHeroUIData data) {
        // The select frame starts hidden; DungeonHeroView turns it on for the chosen slot.
        SelectFrame.SetActive(false);
		SlotBackGround.spriteName = "mpt_dg" + data.DungeonNum + "bg";
		SlotFrame.spriteName = "mpt_dg" + data.DungeonNum ;
        HeroTexture.mainTexture = DDResource.LoadHeroTexture(data.TextureName, true);
		DungeonNum.text = data.DungeonFloorNum;
		DungeonLevel.text = "Lv." + data.Level.ToString ();
		// This stored id is what ClickSlot hands to detailHero.
		slotNum = data.IdNum;
	}
		
	public void ClickSlot() {
		if (detailHero != null) {
			detailHero(slotNum);
		}
	}
}
