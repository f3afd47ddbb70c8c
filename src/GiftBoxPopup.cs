/*
 * A single gift box popup prefab that works in three modes, chosen by which SetUI overload is
 * called: a cooldown countdown with an open button, a reward display, or a plain message. Each
 * SetUI shows its own panel and hides the other two. Pressing open calls
 * ShopController.PurchaseGiftBox. It then creates another instance of the same prefab, in reward
 * mode if an item came back or in message mode if not.
 */
using System;
using System.Collections;
using UnityEngine;
using Language = RENLAVO.Language;

public class GiftBoxPopup : MonoPopupBehaviour
{
    public GameObject objReward;
    public UISprite spriteItem;
    public UILabel labelAmount;
    public UIButton buttonConfirm;

    [Space]
    public GameObject objCoolTime;
    public UILabel labelTime;

    public UIButton buttonOpen;
    public UILabel labelCost;

    [Space]
    public GameObject objMessage;
    public UILabel labelMessage;
    public UIButton buttonOK;


    

    protected override void Awake()
    {
        base.Awake();
        buttonConfirm.onClick.Add(new EventDelegate(OnButtonConfirm));
        buttonOpen.onClick.Add(new EventDelegate(OnButtonOpen));
        buttonOK.onClick.Add(new EventDelegate(OnButtonOK));

    }

    private void OnButtonOK()
    {
        Hide();
    }

    public void SetUI(string msg)
    {
        objMessage.SetActive(true);
        labelMessage.text = msg;
        objCoolTime.SetActive(false);
        objReward.SetActive(false);
    }
    
    private void OnButtonOpen()
    {
        // Disabled while the purchase request runs, and enabled again on failure or by
        // OnButtonConfirmHeart.
        buttonOpen.isEnabled = false;
        ShopController shopController = new ShopController();
        shopController.PurchaseGiftBox(false, item =>
        {
            if(item == null)
            {
                var popup = Create<GiftBoxPopup>("Prefab/ScenePrefab/Common/UIRetentionBox_PopUp", FindObjectOfType<UIRoot>().transform);
                // The message fills in the currency amount needed to open the box, taken from
                // ConfigManager.
                popup.SetUI(string.Format(Language.TextLoader.GetText("GIFTBOX_NEED_MSG"), ConfigManager.Instance.Option.giftBoxCurrencyAmount));
                buttonOpen.isEnabled = true;
            }
            else
            {
                // Passes OnButtonConfirmHeart to Create; that handler hides this popup and enables
                // its open button again.
                var popup = Create<GiftBoxPopup>("Prefab/ScenePrefab/Common/UIRetentionBox_PopUp", FindObjectOfType<UIRoot>().transform, OnButtonConfirmHeart);
                popup.SetUI(item);
            }
        });

    }


    public void SetUI(ItemData cost, int destTime, Action<int, int> boxOpen)
    {
        OnBoxOpen = boxOpen;

        objCoolTime.SetActive(true);

        // destTime is compared against Time.realtimeSinceStartup, so it is a deadline in seconds
        // since startup rather than a duration.
        StartCoroutine(Timer(destTime));
        labelCost.text = cost.Count.ToString();

        objReward.SetActive(false);
        objMessage.SetActive(false);
    }

    IEnumerator Timer(int destTime)
    {
        while (true)
        {
            float time = destTime - Time.realtimeSinceStartup;

            // Once the deadline has passed, the popup hides instead of updating the label.
            if(time < 0)
            {
                Hide();
            }
            else
            {
                // Formats the remaining seconds as hh:mm:ss, e.g. 3725 gives 01:02:05, with hours
                // wrapping at 24.
                string separatorTime = string.Format("{0:00}:{1:00}:{2:00}", (int)time / 3600 % 24, ((int)time / 60 % 60), (int)time % 60);

                labelTime.text = separatorTime;
            }

            yield return new WaitForSecondsRealtime(1.0f);
        }
    }

    private void OnDisable()
    {
        // Stops the countdown so it does not keep running while the popup is disabled.
        StopAllCoroutines();
    }

    private Action<int, int> OnBoxOpen = (int v, int t) => { };
    
    private void OnButtonConfirm()
    {
        Hide();
    }

    private void OnButtonConfirmHeart()
    {
        Hide();
        buttonOpen.isEnabled = true;
    }

    public void SetUI(ItemData item)
    {
        objReward.SetActive(true);
        spriteItem.spriteName = item.ResName;
        labelAmount.text = item.Count.ToString();
        objCoolTime.SetActive(false);
        objMessage.SetActive(false);
        
        // Adds a box-opening overlay and plays a sound on top of the reward.
        Create<CloseDurationPopup>("Prefab/ScenePrefab/Town/UITreasureBox_open", transform);
        SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_BoxOpen", 0f);
    }
}
