/*
 * Draws the dungeon markers in the navigation bar and scrolls the map to a dungeon when its marker
 * is clicked.
 */
using UnityEngine;

public class DungeonNavi : MonoBehaviour {

    public UISprite[] spriteOn;
    public UISprite[] spriteLock;
    public UIButton[] btnCenter;
    public UICenterOnChild centerchild;


	public void SetInfo(DungeonNaviUIData data, UICenterOnChild center) {
        centerchild = center;
		// Entries map by index to spriteOn, spriteLock and btnCenter; entries past the length of
		// spriteOn only log a warning.
		for(int i = 0; i < data.DungeonOpen.Length; i ++){
			if (i < spriteOn.Length) {
				// CurrentDungeonNum is 1-based: a value of 2 lights index 1.
				if (data.CurrentDungeonNum - 1 == i) {
					spriteOn [i].gameObject.SetActive (true);
				} else {
					spriteOn [i].gameObject.SetActive (false);
				}
				spriteLock [i].gameObject.SetActive (!data.DungeonOpen [i]);
                EventDelegate eventdl = new EventDelegate(this, "ClickToCenter");
                // The bound argument is the 1-based dungeon number, which ClickToCenter matches
                // against DungeonSlot.dungeonNum.
                eventdl.parameters[0].value = i + 1;
                eventdl.parameters[0].expectedType = typeof(int);
                btnCenter[i].onClick.Add(eventdl);
			} else {
				DDDebug.LogWarning ("맵 리소스가 없어요");
			}

		}
	}

    public void ClickToCenter(int num) {
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn", 0f);
        // Centers on the first child DungeonSlot whose number matches; with no match, the view
        // stays where it is.
        DungeonSlot[] childList = centerchild.transform.GetComponentsInChildren<DungeonSlot>();
        foreach (DungeonSlot target in childList) {
            if (target.dungeonNum == num) {
                centerchild.CenterOn(target.transform);
                break;
            }
        }
    }
}
