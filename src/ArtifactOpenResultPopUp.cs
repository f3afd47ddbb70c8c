/*
 * Fills one result popup after an artifact is opened. It shows the artifact from a
 * GambleResultData and its accumulated count against needCount as a label and slider. It also
 * shows an arrow when a level-up is reachable and a new badge for a first acquisition, then plays
 * the result sound.
 */
using RENLAVO.Language;
using UnityEngine;

public class ArtifactOpenResultPopUp : MonoPopupBehaviour
{

    public UISprite artifactSprite;
    public UILabel artifactNameLabel;
    public UILabel artifactLevelLabel;
    public UILabel artifactCountLaebl;
    public UILabel artifactAmountLabel;

    public GameObject lvUpArrowSprite;
    public UISlider artifactSlider;

    public UIPanel newPanel;

    public void SetInfo(GambleResultData uiData, int needCount)
    {
        // Raises this panel's draw depth by 1000 so it renders above other panels. Each SetInfo
        // call adds another 1000.
        GetComponent<UIPanel>().depth += 1000;
        artifactSprite.spriteName = uiData.ResName;
        artifactNameLabel.text = TextLoader.GetText(uiData.Name);
        artifactLevelLabel.text = TextLoader.GetText("GAME_CHAR_20001") + uiData.Level.ToString();
        artifactAmountLabel.text = "x"+ uiData.Count.ToString();

        int sumCount = uiData.SumCount;
        // For example, SumCount 5 with needCount 5 shows the arrow, while 4 hides it.
        if(sumCount >= needCount)
        {
            lvUpArrowSprite.gameObject.SetActive(true);
        }
        else
        {
            lvUpArrowSprite.gameObject.SetActive(false);
        }

        // The new badge appears only for an artifact the player did not already have.
        if (uiData.IsAcquipred)
        {
            newPanel.gameObject.SetActive(false);
                
        }
        else
        {
            newPanel.gameObject.SetActive(true);
                
        }

        artifactCountLaebl.text = sumCount.ToString() + "/" + needCount.ToString();
        // Uses the accumulated SumCount, not the amount just gained; for example, 3 of 6 gives
        // 0.5.
        artifactSlider.value = (float)sumCount / (float)needCount;

        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Popup_Result", 0f);
    }
}
