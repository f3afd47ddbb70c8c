/*
 * Shows the free artifact draw. SetUI fills the display, and TimeSetting either marks the draw
 * available when destTime is 0 or starts a once-per-second countdown comparing destTime with
 * Time.realtimeSinceStartup. Buying calls TryFreeGambleTask, whose callback shows the first new
 * artifact, clears the results and restarts the countdown with the returned time.
 */
using System.Collections;
using UnityEngine;
using RENLAVO.Language;

public class ShopHumbleBox : MonoBehaviour
{
	public UILabel labelTitle;
	public UILabel labelAmount;
	public UISprite spriteImage;
    public UILabel labelScript;
	public UILabel labelBoundScript;
	public GameObject btnWait;
	public UIButton btnPurchase;

	ShopController shopController;
	ArtifactController artifactController;

	void Awake()
	{
		shopController = new ShopController();
		artifactController = new ArtifactController();
		btnPurchase.onClick.Add(new EventDelegate(OnPurchase));
	}

	public void SetUI(ShopGemUIData uiData, int destTime)
	{
		spriteImage.spriteName = uiData.ResName;
		labelTitle.text = TextLoader.GetText(uiData.ProductName);
		labelBoundScript.text = TextLoader.GetText("SHOP_ARTIFACT_FREE_DES_TOP");

		TimeSetting(destTime);
	}

    void TimeSetting(int destTime)
	{
		if (0 != destTime)
		{
			// Stopping old coroutines first keeps only one Timer running when SetUI or a purchase
			// restarts the countdown.
			StopAllCoroutines();
			StartCoroutine(Timer(destTime));
			btnWait.gameObject.SetActive(true);
			btnPurchase.gameObject.SetActive(false);
		}
		else
		{
			labelScript.text = TextLoader.GetText("SHOP_ARTIFACT_NOWON");
			btnWait.gameObject.SetActive(false);
			btnPurchase.gameObject.SetActive(true);
		}
	}

    IEnumerator Timer(int destTime)
	{
		while (true)
		{
			// The loop never ends on its own. After expiry it keeps re-marking the draw as
			// available every second.
			var time = destTime - Time.realtimeSinceStartup;          
			if (time < 0f)
			{
				labelScript.text = TextLoader.GetText("SHOP_ARTIFACT_NOWON");
				btnWait.gameObject.SetActive(false);
				btnPurchase.gameObject.SetActive(true);
				// Each tick also writes the free-ticket flag and refreshes the town view
				// indicator, so both follow the countdown.
				DataManager<ShopManager>.Instance.IsFreeTicket = true;
				GameObject.FindObjectOfType<TownMainView>().ArtifactNewSprite(0);
			}
			else
			{
				// With 3725.4 seconds left, the value truncates to 3725 and shows 01:02:05. Hours
				// wrap at 24, so 90000 seconds shows 01:00:00.
				int hours = ((int)time / 60 / 60) % 24;
				int minutes = ((int)time / 60) % 60;
				int seconds = ((int)time) % 60;
				string lblTime = string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
                labelScript.text = string.Format(TextLoader.GetText("SHOP_ARTIFACT_REMAINTIME"), lblTime);
                DataManager<ShopManager>.Instance.IsFreeTicket = false;
                GameObject.FindObjectOfType<TownMainView>().ArtifactNewSprite(0);
			}
			yield return new WaitForSecondsRealtime(1.0f);
		}
	}
    void OnPurchase()
	{
		shopController.TryFreeGambleTask(ArtifactPopUp);
	}

    void ArtifactPopUp(int destTime)
	{
        GambleResultData resultData = shopController.GetNewArtifact()[0];
		var resultPopUp = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Shop/UIArtifactOpenResultPopUp", GameObject.FindObjectOfType<UIRoot>().transform, null) as ArtifactOpenResultPopUp;
		resultPopUp.SetInfo(resultData, artifactController.GetArtifactLvUpNeedCount(resultData.IdNum));

        shopController.ClearNewArtifact();
		TimeSetting(destTime);
	}
}
