/*
 * Popup announcing a dungeon. SetInfo loads the stage by id, fills the dungeon sprites, hero
 * texture and name label, and after 1.5 seconds enables the full-screen click panel that hides the
 * popup. Start keeps that panel disabled until then, plays the opening sound and sets the panel
 * depth to 2000.
 */
using System.Collections;

using UnityEngine;

public class KeyRewardEffect : MonoPopupBehaviour
{
    public UILabel dungeonNameLabel;
    public GameObject clickPanel;
    public GameObject clickLabel;
    public UISprite dungeonSprite;
    public UISprite dungeonBoxSprite;
    public UITexture heroTexture;
    public UILabel heroNameLabel;

    protected override void Awake()
    {
        base.Awake();
        // Wired once here; the button stays disabled until StartClickEvent enables it.
        clickPanel.GetComponent<UIButton>().onClick.Add(new EventDelegate(Hide));
    }

    public override void Start()
    {
        clickLabel.SetActive(false);
        clickPanel.GetComponent<UIButton>().enabled = false;
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_DungeonOpen");
        GetComponent<UIPanel>().depth = 2000;
    }

    public void SetInfo(int idNum)
    {
        DungeonController dungeonController = new DungeonController();
        DungeonUIData dungeonData = dungeonController.GetStageInfo(idNum);

        SetDungeonUI(dungeonData);

        StartCoroutine(StartClickEvent());
    }

    IEnumerator StartClickEvent()
    {
        // WaitForSeconds counts scaled time, so the click stays disabled while Time.timeScale is
        // 0.
        yield return new WaitForSeconds(1.5f);
        clickLabel.SetActive(true);
        clickPanel.GetComponent<UIButton>().enabled = true;
    }

    void SetDungeonUI(DungeonUIData dungeonData)
    {
        dungeonSprite.spriteName = DungeonImageResource(dungeonData.DungeonNum);
        dungeonBoxSprite.spriteName = DungeonBoxResource(dungeonData.DungeonNum);
        heroTexture.mainTexture = DDResource.LoadHeroTexture(dungeonData.HeroNum.ToString(), true);
        // The label is the floor, a dot, the hero name and then the localized dungeon text. Floor
        // 2 in dungeon 3 gives 2.<hero name> followed by the ENTRANCE_DNAME_3 text.
        heroNameLabel.text = string.Format("{0}.{1}{2}", dungeonData.FloorNum, dungeonData.HeroName, RENLAVO.Language.TextLoader.GetText("ENTRANCE_DNAME_" + dungeonData.DungeonNum.ToString()));
    }

    string DungeonImageResource(int dungeonNum)
    {
        // Dungeon 3 maps to sprite w_dg3, and its box to w_dg3title.
        return "w_dg" + dungeonNum;
    }
    string DungeonBoxResource(int dungeonNum)
    {
        return "w_dg" + dungeonNum + "title";
    }
}
