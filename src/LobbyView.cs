/*
 * Builds the lobby by loading the map prefab that DungeonController names under Map/Lobby into
 * root, then starts the merchant's bigidle animation.
 */
using UnityEngine;

public class LobbyView : MonoBehaviour
{
    public GameObject root;
    public GameObject merchant;

    public void SetUI()
    {
        DungeonController dungeonController = new DungeonController();
        var lobbyName = dungeonController.GetLobbyName();
        var lobbyPath = System.IO.Path.Combine("Map/Lobby", lobbyName);

        DDResource.Instantiate(root, lobbyPath, null, true);

        //상인 애니메이션 idle bigidle
        merchant.GetComponent<UnityEngine.Animation>().Play("bigidle");
    }
}
