using UnityEngine;

/// <summary>
/// Root of the dungeon HUD that StageManager.CreateUI opens under the UI root. It holds, on child
/// objects, the InGameUIControl (timer, pause button, hero navigation, health gauges) and the
/// DungeonKeyListener press area that moves the cart while the screen is held. It stays open for
/// the whole round and goes with the scene.
/// </summary>
public class UIPanelDungeon : MonoPopupBehaviour
{
    public InGameUIControl inGameUIControl;
    public DungeonKeyListener keyListener;

    /// <summary>
    /// The back key never closes the HUD; it opens the pause popup as the pause button does.
    /// </summary>
    public override bool OnBackPressed()
    {
        inGameUIControl.OnButtonPause();
        return false;
    }
}
