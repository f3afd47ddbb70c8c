// Stand-in for the FX asset's NcEffectBehaviour: the base of effect scripts, which the effect
// manager tells about speed changes and recursive activation.
using UnityEngine;

public class NcEffectBehaviour : MonoBehaviour
{
    // Called by NsEffectManager.SetActiveRecursively before the object is (de)activated.
    public virtual void OnSetActiveRecursively(bool bActive) { }

    // Called by NsEffectManager.AdjustSpeedRuntime (bRuntime true) with the new speed rate.
    public virtual void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { }
}
