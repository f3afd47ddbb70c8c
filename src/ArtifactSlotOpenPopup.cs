/*
 * Popup for unlocking an artifact slot with gold. SetInfo stores the slot number and two redraw
 * callbacks and shows the price from the config. The gold button hides the popup and pre-checks
 * the player's currency. It then shows either a shortfall alert or a confirmation whose callback,
 * OpenGold, asks the controller to open the slot and invokes the callbacks on success.
 */
using RENLAVO.Language;
using System;
using UnityEngine;


public class ArtifactSlotOpenPopup : MonoPopupBehaviour
{
    public UIButton goldOpenButton;

    public UILabel priceLabel;
    public UILabel scriptLabel;

    ArtifactController artifactController;

    /// <summary>
    /// Set in SetInfo and used for both the price and the open call.
    /// </summary>
    int slotNum;

    Action OnSpriteChange = () => { };
    Action OnCharInfoRefreshUI = () => { };

    protected override void Awake()
    {
        base.Awake();
        artifactController = new ArtifactController();
        goldOpenButton.onClick.Add(new EventDelegate(OnGoldOpen));
    }

    public void SetInfo(int num, Action spriteChange, Action charInfoRefreshUI)
    {
        //슬롯오픈
        OnCharInfoRefreshUI = charInfoRefreshUI;
        OnSpriteChange = spriteChange;
        slotNum = num;
        scriptLabel.text = TextLoader.GetText("CHAR_POPUP_SLOTOPEN");
        // slotNum 1 is priced by slot2OpenGold and 2 by slot3OpenGold. Any other value leaves the
        // label as it is in the prefab.
        switch (slotNum)
        { 
            case 1:
                priceLabel.text = ConfigManager.Instance.Option.slot2OpenGold.ToString();
                break;
            case 2:
                priceLabel.text = ConfigManager.Instance.Option.slot3OpenGold.ToString();
                break;
        }

    }

    void OnGoldOpen()
    {
        // This popup closes first; every follow-up appears as a separate popup.
        Hide();
        //최초 체크

        if(artifactController.IsEnoughSlotOpen(slotNum) == DDError.NotEnoughCurrency)
        {

            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicAlertPopup", TextLoader.GetText("CHAR_LVUP_NEEDGOLD_DES"), string.Empty, null, "COM_OK");

        }
        else
        {
            //첫 체크 콜백
            int price = 0;
            // Same mapping as in SetInfo. Any other slot number leaves the price at 0 in the
            // message.
            switch (slotNum)
            {
                case 1:
                    price = ConfigManager.Instance.Option.slot2OpenGold;
                    break;
                case 2:
                    price = ConfigManager.Instance.Option.slot3OpenGold;
                    break;
            }
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", string.Format(TextLoader.GetText("CHAR_POPUP_OPENGOLD"), price), string.Empty, null, OpenGold, "COM_CANCEL", "COM_OK");
        }

       
    }

    void OpenGold()
    {
        // The real open also reports a shortfall, so the result is checked again here. On success
        // the callbacks are invoked here, and they are passed to SlotOpen as well.
        var result = artifactController.SlotOpen(slotNum, OnSpriteChange, OnCharInfoRefreshUI);

        if (result == DDError.NotEnoughCurrency)
        {
            CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", TextLoader.GetText("CHAR_LVUP_NEEDGOLD_DES"), string.Empty, null, "COM_OK");
        }
        else
        {
            OnSpriteChange.Invoke();
            OnCharInfoRefreshUI.Invoke();
        }
    }

    


}
