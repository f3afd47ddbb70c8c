using UnityEngine;

/// <summary>
/// One stage in DungeonShortcutPopup: its description and a button that goes to it.
/// </summary>
public class DungeonShortcutSlot : MonoBehaviour
{
    public UILabel descriptionLabel;
    public UIButton moveButton;

    private DungeonShortcutUIData stageData;
    private System.Action<DungeonShortcutUIData> onMove = (data) => { };

    private void Awake()
    {
        moveButton.onClick.Add(new EventDelegate(OnMove));
    }

    public void SetInfo(DungeonShortcutUIData data, System.Action<DungeonShortcutUIData> move)
    {
        stageData = data;
        onMove = move;
        descriptionLabel.text = data.Description;
    }

    private void OnMove()
    {
        onMove(stageData);
    }
}
