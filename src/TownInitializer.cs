/*
 * Sets up the town scene on start: creates the town UI under the scene's UIRoot and plays the
 * lobby music on the MAIN channel. onPromotionViewCB only logs.
 */
using SmoothMoves;
using UnityEngine;
using hive;

public class TownInitializer : MonoBehaviour {

    private void Start() {
        var promotionType = PromotionType.BANNER;
        var onScreen = false;
        MonoPopupBehaviour.Create("Prefab/ScenePrefab/Town/UITown", FindObjectOfType<UIRoot>().transform);

        SoundManager.Instance.BGMSoundPlay("Sound/BGM/BGM_Lobby", true, BGMSoundControl.BGM_CHANNEL.MAIN);
    }

    public void onPromotionViewCB(ResultAPI result, PromotionEventType promotionEventType) {
        DDDebug.Log("====>>>> onPromotionViewCB");
    }
}
