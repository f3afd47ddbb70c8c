/*
 * Shows boss health as a slider value and a current/max label, such as 350/1000.
 */
using UnityEngine;

public class BossHpBarControl : MonoBehaviour 
{
	[SerializeField]
	private UISlider m_Slider;
	[SerializeField]
	private UILabel m_GuageLabel;

	// 진행도
	public void SetProgress(float val)
	{
		m_Slider.value = val;
	}
	// 게이지
	public void SetGuage(int cur, int max)
	{
		m_GuageLabel.text = cur + "/" + max;
	}
}
