/*
 * Shows one reward preview slot as either a lone question mark or the icon, bottom sprite and
 * count label, turning each element on or off to match.
 */
using UnityEngine;

namespace RENLAVO.InGame
{
    public class InGamePreviewRewardItem : MonoBehaviour
    {
		[SerializeField]
        private UISprite m_Icon;
        [SerializeField]
        private UILabel m_CountLabel;
        [SerializeField]
        private UISprite m_QuestionMark;
        [SerializeField]
        private UISprite m_BottomSprite;
        [SerializeField]
        private UIButton m_Button;

        /// <summary>
        /// QuestionMark shows only the question mark. A gold value of -1 shows "-" in place of a count.
        /// </summary>
        public void SetInfo(PreviewRewardType rewardType, int gold)
        {
            if (rewardType == PreviewRewardType.QuestionMark)
            {
                m_Icon.enabled = false;
                m_CountLabel.enabled = false;
                m_BottomSprite.enabled = false;
                m_QuestionMark.enabled = true;
            }
            else
            {
                // Every other reward type shows the count label, so rewardType only chooses
                // between the two layouts here.
                m_Icon.enabled = true;
                m_CountLabel.enabled = true;
                m_BottomSprite.enabled = true;
                
                m_QuestionMark.enabled = false;
                
				if (gold == -1) {
					m_CountLabel.text = "-";
				}
				else {					
					m_CountLabel.text = gold.ToString();
				}
            }
        }
    }
}
