// Replaces NGUI's RealTime: time that runs on while the game's time scale is 0.
using UnityEngine;

public static class RealTime
{
    public static float deltaTime
    {
        get { return Time.unscaledDeltaTime; }
    }
}
