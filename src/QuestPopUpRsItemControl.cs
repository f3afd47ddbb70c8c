/*
 * Shows one reward as an icon sprite name and a count label such as "x 3".
 */
using UnityEngine;

public class QuestPopUpRsItemControl : MonoBehaviour {

    public UISprite m_Icon;
    public UILabel m_CountLabel;
	
    public void SetInfo(string icon, int count)
    {
        m_Icon.spriteName = icon;
        m_CountLabel.text = "x " + count;
    }



}
