/*
 * Popup whose button runs a caller-supplied action, opens the inventory popup, then hides itself.
 */
using System;
using UnityEngine;

public partial class InvenFullPopup : MonoPopupBehaviour
{
    public UIButton invenManagerButton;

    /// <summary>
    /// Starts as a no-op, so InvenManage works even if SetInfo is never called.
    /// </summary>
    private System.Action OnHideForge = delegate() { };

    protected override void Awake()
    {
        base.Awake();
        invenManagerButton.onClick.Add(new EventDelegate(InvenManage));
    }

    public void SetInfo(System.Action hideForge)
    {
        OnHideForge = hideForge;
    }

    void InvenManage()
    {
        OnHideForge();
        Create("Prefab/ScenePrefab/Inventory/UIInventoryPopup", FindObjectOfType<UIRoot>().transform);
        Hide();
    }
}
