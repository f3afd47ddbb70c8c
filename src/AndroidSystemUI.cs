using UnityEngine;

/// <summary>
/// Keeps the game full screen with Android's system bars hidden; ConfigManager runs it once a
/// second.
/// </summary>
public class AndroidSystemUI
{
    public void Run()
    {
        Screen.fullScreen = true;
    }
}
