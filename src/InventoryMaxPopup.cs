/*
 * Popup with two buttons; each hides the popup and then runs an action the caller supplied.
 */
using System;
using UnityEngine;

public class InventoryMaxPopup : MonoPopupBehaviour {
	public UIButton buttonStart;
	public UIButton buttonInventory;

	/// <summary>
	/// Both actions start as no-ops and the setters ignore null, so calling them needs no null
	/// check.
	/// </summary>
	System.Action actionStart = () => { };
	System.Action actionInventory = () => { };

	protected override void Awake() {
		base.Awake();
		buttonStart.onClick.Add(new EventDelegate(OnButtonStart));
		buttonInventory.onClick.Add(new EventDelegate(OnButtonIneventory));
	}
 
	public void SetActionStart(Action action) {
		if (action != null) {
			actionStart = action;
		}
	}
	public void SetActionIneventory(Action action) {
		if (action != null) {
			actionInventory = action;
		}
	}


	private void OnButtonIneventory() {
		Hide();
		actionInventory();
    }
	private void OnButtonStart() {
		Hide();
		actionStart();
	}
}
