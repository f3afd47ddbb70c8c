// Stand-in for the FX asset's NsEffectManager: activates effects and changes their speed by
// telling every NcEffectBehaviour in them (effects themselves are art and play nothing here).
using UnityEngine;

public class NsEffectManager : MonoBehaviour
{
    // Tells the effect scripts under root the new speed rate while the effect runs.
    public static void AdjustSpeedRuntime(GameObject root, float fSpeedRate)
    {
        if (root == null) return;
        foreach (NcEffectBehaviour effect in root.GetComponentsInChildren<NcEffectBehaviour>(true))
        {
            effect.OnUpdateEffectSpeed(fSpeedRate, true);
        }
    }

    // Tells the effect scripts under root, then activates or deactivates root.
    public static void SetActiveRecursively(GameObject root, bool bActive)
    {
        if (root == null) return;
        foreach (NcEffectBehaviour effect in root.GetComponentsInChildren<NcEffectBehaviour>(true))
        {
            effect.OnSetActiveRecursively(bActive);
        }
        root.SetActive(bActive);
    }
}
