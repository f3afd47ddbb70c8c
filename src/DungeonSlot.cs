/*
 * Fills one dungeon page. Each StageHeroSlot gets the stage data at its own index. The first entry
 * gives the dungeon's name, number and background. The navigation bar is set up with the same
 * center-on-child component.
 */
using System.Collections.Generic;
using UnityEngine;

public class DungeonSlot : MonoBehaviour {
    [HideInInspector]
    public string dungeonName;
    [HideInInspector]
    public int dungeonNum;

    public UILabel labelDungeonNum;
    public UILabel labelDungeonName;
    public UISprite spriteDungeonBack;

    public StageHeroSlot[] stageList;
    public DungeonNavi navi;

    public void SetInfo(List<DungeonUIData> infoList ,DungeonNaviUIData naviData, UICenterOnChild centerTrans) {
        // infoList needs at least stageList.Length entries; entry i goes to stageList[i].
        DungeonUIData[] infoArray = infoList.ToArray();
        for (int i = 0; i < stageList.Length; i ++) {
            stageList [i].SetInfo(infoArray[i]);
        }
        dungeonName = infoList [0].Name;
        dungeonNum = infoList [0].DungeonNum;
        labelDungeonName.text = RENLAVO.Language.TextLoader.GetText(infoList [0].Name);
        // Shows the header text, then a space and the dungeon number.
        labelDungeonNum.text = string.Format("{0} {1}", RENLAVO.Language.TextLoader.GetText("WORLDMAP_HEADER"), infoList [0].DungeonNum);
        spriteDungeonBack.spriteName = "worldmap_background_" + infoList [0].DungeonNum;
        
		navi.SetInfo (naviData, centerTrans);

    }
}
