using UnityEngine;

public class UILoadingPopup : MonoPopupBehaviour
{
    public override void Start()
    {
        //같은 오브젝트 내에 있는 UIPanel depth 올림.
        GetComponent<UIPanel>().depth += 10000;
    }

    public override bool OnBackPressed()
    {
        // Back key is not consumed while loading.
        return false;
    }
    public void Hide()
    {
        base.Hide();
    }
}
