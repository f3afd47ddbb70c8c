/*
 * Shows a reward item's icon and, while its button is held, a tooltip with the item's name and
 * description on separate lines; releasing the button hides the tooltip.
 */
using UnityEngine;
using RENLAVO.Language;

public class MaterialSlot : MonoBehaviour {

	public UIButtonEx rwdItemButton;

	public DescriptionTooltip descTooltip;

	private string descText;

	public void SetInfo(ItemBaseUIData uiData)
	{
		descText = uiData.ItemName + "\n" + uiData.ItemDesc;
		rwdItemButton.GetComponent<UISprite>().spriteName = uiData.ResName;
		rwdItemButton.onPressed.Add(new EventDelegate(OnRwdItemPressedCallback));
		rwdItemButton.onReleased.Add(new EventDelegate(OnRwdItemReleasedCallback));
	}
	
	private void OnRwdItemPressedCallback()
	{
		// Without an assigned tooltip, pressing does nothing.
		if(descTooltip != null)
		{
			descTooltip.descLabel.text = descText;
			descTooltip.gameObject.SetActive(true);
		}
	}
	
	private void OnRwdItemReleasedCallback()
	{
		if(descTooltip != null)
		{
			descTooltip.gameObject.SetActive(false);
		}
	}
}
