/*
 * Fills the result panel's labels from the given data: level as "Lv.N", TP as "+NTP", gold as a
 * plain number, and a localized gold caption. It also keeps the data in uiData.
 */
using UnityEngine;

public class SummaryCharPanel : MonoBehaviour
{

	public UILabel labelLevel;
	public UILabel labelGetTP;
    public UILabel stringGetGold;
	public UILabel labelGetGold;

	public SummaryCharUIData uiData;

	public void SetCharPanel(SummaryCharUIData data)
	{
        uiData = data;
		labelLevel.text = "Lv." + data.level;
		labelGetTP.text = "+" + data.getTP + "TP";
        stringGetGold.text = RENLAVO.Language.TextLoader.GetText("GAME_POPUP_10007");
		labelGetGold.text = data.getGold.ToString();
	}
}
