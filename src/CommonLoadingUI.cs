/*
 * Loading overlay that pauses game time while visible and spins the loading object until it is
 * hidden.
 */
using UnityEngine;
using System.Collections;

public class CommonLoadingUI : MonoPopupBehaviour {
  
  public enum ViewType {
    VISIBLE, GONE
  }

  public GameObject loading;
  private float loadingCount = 0f;
  private bool isActive = false;

  protected override void Awake () {
    base.Awake();
  }
  
  public void SetVisibility (ViewType type, GameObject obj) {
    if(type == ViewType.VISIBLE) {
      isActive = true;
      // A timeScale of 0 freezes scaled time. The spinner uses unscaled delta time so it keeps
      // turning.
      Time.timeScale = 0;
      StartCoroutine(Loading());
    }
    else if(type == ViewType.GONE) {
      isActive = false;
      Time.timeScale = 1;
    }
  }

  IEnumerator Loading () {
    yield return new WaitForEndOfFrame();
    // Rotates about 500 degrees per second of unscaledDeltaTime.
    loadingCount += 500f * Time.unscaledDeltaTime;
    loading.transform.eulerAngles = new Vector3(0f,0f,loadingCount);

    if(isActive) {
      // Starts a fresh coroutine each frame while active. After GONE, the next pass calls Hide
      // instead.
      StartCoroutine(Loading());
    }
    else {
      Hide();
    }
  }
}
