/*
 * Shows an artifact box popup that opens when the background button is clicked or once the
 * particle effect's duration has passed, whichever comes first. SetInfo must run before either
 * path, since both hand its stored uiData and callback to PurchaseArtifact. The isOpen flag, reset
 * in SetInfo, lets only the first path hide the popup and purchase.
 */
using UnityEngine;
using System;
using System.Collections;

public class ArtifactBoxEffect : MonoPopupBehaviour {

	public ParticleSystem particle;
	public UIButton backgroundButton;
	private ShopController shopController;
	private ShopGemUIData uiData;
	private bool isOpen;
	private Action artifactPopup = delegate{};

	protected override void Awake() {
		base.Awake();
		shopController=new ShopController();
		backgroundButton.onClick.Add(new EventDelegate(OpenBox));
	}

	public void SetInfo(ShopGemUIData uiData, Action popUp){
		// Panel depth 1000 draws this popup above NGUI panels with a lower depth.
		gameObject.GetComponent<UIPanel>().depth=1000;
		this.uiData = uiData;
		isOpen = false;
		artifactPopup=popUp;
		// particle.duration is truncated when cast to int, e.g. 2.7 adds 2.
		int currentTime =UtilManager.GetCurrentTime()+(int)particle.duration;
		StartCoroutine(Timer(currentTime));
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_BoxOpen");

	}
	IEnumerator Timer(int currentTime){
		while(true){
			int time = currentTime - UtilManager.GetCurrentTime();
			if(time<0&&!isOpen){
				isOpen=true;
				Hide();
				shopController.PurchaseArtifact(uiData, artifactPopup);
			}
 			// The realtime wait keeps the check running even when Time.timeScale is zero.
 			yield return new WaitForSecondsRealtime(1.0f);
 		}
 	}

	void OpenBox(){
		if(!isOpen){
			isOpen=true;
			Hide();
			shopController.PurchaseArtifact(uiData, artifactPopup);
		}
	}
}
