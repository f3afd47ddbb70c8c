using UnityEngine.SceneManagement;

/// <summary>
/// Scene changes of the game: TitleScene, TownScene and Dungeon.
/// </summary>
public class DDSceneManager
{
    public static readonly DDSceneManager Instance = new DDSceneManager();

    public void ChangeScene(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
    }

    public void ReloadScene()
    {
        ChangeScene(SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Back to the title, which logs in again and reloads the player's data from the server.
    /// </summary>
    public void RestartGameGoMainTitle()
    {
        ChangeScene("TitleScene");
    }
}
