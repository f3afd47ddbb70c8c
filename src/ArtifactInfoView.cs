/*
 * Builds the artifact slot views from a new ArtifactController when the popup starts, giving each
 * slot its data and two callbacks. SetInfo has to run before Start for its callbacks to reach the
 * slots; otherwise the slots get the empty default delegates.
 */
using UnityEngine;
using System;

public class ArtifactInfoView : MonoPopupBehaviour {

	private ArtifactController artifactController;
	public ArtifactSlotView[] artifactSlotList=new ArtifactSlotView[3];
	private Action OnSlotSpriteBg = delegate{} ;
	private Action OnSlotSpriteItem = delegate{} ;

	public override void Start() {
		artifactController = new ArtifactController();
		for(int i=0; i<artifactController.SlotCount;i++){
			artifactSlotList[i].SetInfo(artifactController.GetSlotData(i).Data, artifactController.GetSlotData(i), OnSlotSpriteBg, OnSlotSpriteItem);
		}
	}

	public void SetInfo(Action bgChange, Action itemChange){
		OnSlotSpriteBg=bgChange;
		OnSlotSpriteItem=itemChange;
	}
}
