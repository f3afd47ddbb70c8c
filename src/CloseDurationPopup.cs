/*
 * Popup that hides itself duration seconds after Start and returns false from OnBackPressed.
 */
using UnityEngine;
using System.Collections;

public class CloseDurationPopup : MonoPopupBehaviour {

  public float duration;

  public override void Start() {
    StartCoroutine(AutoClose());
  }

  private IEnumerator AutoClose(){
    // WaitForSeconds uses scaled time, so a timeScale of 0 holds the popup open.
    yield return new WaitForSeconds(duration);
    Hide();
  }

  public override bool OnBackPressed() {
    return false;
  }
}
