/*
 * Confirm popup for an artifact level-up. SetInfo shows the current and next level and value and
 * the gold cost from an ArtifactLvUpUIData, reads the copy-count progress from a fresh
 * ArtifactController, and stores a callback. Pressing the button runs that callback and hides the
 * popup. ArtifactLvUpUIData builds those values from two level table rows, the artifact table row
 * and the player's artifact data.
 */
using RENLAVO.Language;
using RENLAVO.Table;
using System;
using UnityEngine;

public class ArtifactLevelUpPopUp : MonoPopupBehaviour
{
    public UISprite itemSprite;
    public UILabel itemLabel;
    public UILabel levelLabel;

    public UILabel itemEffectLabel;

    //UI 라벨
    public UILabel curLevelLabel;
    public UILabel nextLevelLabel;
    public UILabel curValueLabel;
    public UILabel nextValueLabel;
    public UILabel lvUpGoldLabel;

    /// <summary>
    /// Every label in this array gets the same level-up text.
    /// </summary>
    public UILabel[] artifactEffectLabel = new UILabel[2];


    public UIButton LvUpButton;

    public GameObject levelUpGuage;
    public UISlider lvUpslider;
    public UILabel lvUpLabel;

    ArtifactController artifactController;

    /// <summary>
    /// No-op default so a press before SetInfo does nothing.
    /// </summary>
    Action LevelUp = () => { };

    protected override void Awake()
    {
        base.Awake();  
        // The listener is attached here, and SetInfo supplies the action later.
        LvUpButton.onClick.Add(new EventDelegate(OnLevelUp));
    }

    public void SetInfo(ArtifactLvUpUIData uiData, Action levelUp , int idNum)
    {
        artifactController = new ArtifactController();
        LevelUp = levelUp;

        itemSprite.spriteName = uiData.ResName;
        itemLabel.text = TextLoader.GetText(uiData.ItemName);
        levelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + uiData.Level.ToString();
        itemEffectLabel.text = TextLoader.GetText(uiData.EffectName);

        curLevelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + uiData.Level.ToString();
        nextLevelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + uiData.NextLevel.ToString();
        curValueLabel.text = uiData.CurValue.ToString();
        nextValueLabel.text = uiData.NextValue.ToString();
        lvUpGoldLabel.text = uiData.LvUpGold.ToString();

        // Loops over the array length, so each label assigned in the inspector receives the text.
        for (int i = 0; i < artifactEffectLabel.Length; i++)
        {
            artifactEffectLabel[i].text = TextLoader.GetText(uiData.lvUpScript);
        }

        int lvUpCount = artifactController.GetArtifactDic()[idNum].LvUpCount;
        int lvUpNeedCount = artifactController.GetArtifactLvUpNeedCount(idNum);
        lvUpLabel.text = lvUpCount.ToString() + "/" + lvUpNeedCount.ToString();
        float lvGuageRatio = (float)lvUpCount / (float)lvUpNeedCount;
        lvUpslider.value = lvGuageRatio;
        if (lvUpCount >= lvUpNeedCount)
        {
            levelUpGuage.gameObject.SetActive(true);
        }
        else
        {
            levelUpGuage.gameObject.SetActive(false);
        }
    }

    void OnLevelUp()
    {
        // The callback runs before Hide. Callers use it to run the level-up and then their own
        // completion popup.
        LevelUp.Invoke();
        Hide();
    }
}

/// <summary>
/// Read-only snapshot of one level-up step. Its values are set once in the constructor.
/// </summary>
public class ArtifactLvUpUIData
{
    public string ResName { get; private set; }
    public string ItemName { get; private set; }
    public string EffectName { get; private set; }
    public string EffectScript { get; private set; }
    public string lvUpScript { get; private set; }
    public float CurValue { get; private set; }
    public float NextValue { get; private set; }
    public int Level { get; private set; }
    public int NextLevel { get; private set; }
    public int LvUpGold { get; private set; }


    public ArtifactLvUpUIData(ArtifactLvUpTableInfo lvUpInfo, ArtifactLvUpTableInfo nextLvUpInfo, ArtifactTableInfo info, ArtifactData data)
    {
        ResName = info.strResName;
        ItemName = info.strArtifactName;
        EffectName = info.strArtifactEffect;
        lvUpScript = info.strArtifactLVUp;
        // iFuction is a 1-based index into the stat array; for example, iFuction 2 reads stat[1].
        CurValue = lvUpInfo.stat[info.iFuction - 1];
        Level = data.Level;
        // The cost comes from the current level's row.
        LvUpGold = lvUpInfo.needGold;
        EffectScript = info.strArtifactDes;

        // A zero cost marks max level: the next-level row is not read, and NextValue and NextLevel
        // stay 0. Otherwise level 3 yields NextLevel 4, with NextValue taken from the next row.
        if(LvUpGold != 0)
        {
            NextValue = nextLvUpInfo.stat[info.iFuction - 1];
            NextLevel = data.Level + 1;
        }
        else
        {
            NextValue = 0f;
            NextLevel = 0;
        }
    }
}
