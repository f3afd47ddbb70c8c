using UnityEngine;

/// <summary>
/// The tooltip box (Prefab/ScenePrefab/UIToolTipBox) that shows a text above a held slot.
/// </summary>
public class DescriptionTooltip : MonoBehaviour
{
    public UILabel descLabel;

    public void SetUI(string desc)
    {
        descLabel.text = desc;
    }
}
