/*
 * Shows a floating item-name tooltip while the assigned button is held. A press instantiates the
 * tooltip prefab under the UIRoot, places it above this object and clamps it to the root's width.
 * Releasing the button or disabling the component destroys it. SetInfo supplies the data, and
 * without data a press does nothing.
 */
using UnityEngine;

public class ItemToolTip : MonoBehaviour
{
    private ItemBaseUIData currentData;
    private GameObject toolTipObj;
    public UIButtonEx button;
    protected void Awake()
    {
        // button must be assigned before Awake, since both handlers are attached here.
        button.onPressed.Add(new EventDelegate(OnButtonPressed));
        button.onReleased.Add(new EventDelegate(OnButtonReleased));
    }

    public void SetInfo(ItemBaseUIData data)
    {
        currentData = data;
    }

    void OnDisable()
    {
        DestroyTooltip();
    }

    private void DestroyTooltip()
    {
        if (toolTipObj != null)
        {
            DDResource.Destroy(toolTipObj);
        }
    }


    void OnButtonPressed()
    {
        if (currentData == null)
            return;

        DescriptionTooltip tooltip = DDResource.Instantiate(UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/UIToolTipBox", null, false).GetComponent<DescriptionTooltip>();
        toolTipObj = tooltip.gameObject;
        // Stays inactive while it is sized and positioned, and is activated only at the end of
        // this method.
        toolTipObj.SetActive(false);

        if (tooltip != null)
        {
            tooltip.SetUI(string.Format("{0}", currentData.ItemName));
        }

        // The vertical lift is half this object's sprite height times localScale.y, plus half the
        // label height, plus 10. A 100-high sprite at scale 1 with a 40-high label puts the
        // tooltip 50 + 20 + 10 = 80 units up.
        float myHalfHeight = gameObject.GetComponentInChildren<UISprite>().height * gameObject.transform.localScale.y / 2;
        float toolTipHalfHeight = toolTipObj.GetComponentInChildren<UILabel>(true).height / 2;
        toolTipObj.transform.position = gameObject.transform.position;
        int offset = 10;
        toolTipObj.transform.localPosition += Vector3.up * (myHalfHeight + toolTipHalfHeight + offset);
        UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
        // Half the UIRoot manual width is the horizontal limit. With 720 the limit is 360, so a
        // tooltip at x 340 with half width 50 overhangs by 30 and is moved to 310.
        int sideOffset = uiRoot.manualWidth / 2;

        float toolTipX = toolTipObj.transform.localPosition.x;
        int halfToolTipWidth = toolTipObj.GetComponentInChildren<UISprite>(true).width / 2;
        if (toolTipX - halfToolTipWidth < -sideOffset)
        {
            float side = toolTipX - halfToolTipWidth + sideOffset;
            toolTipObj.transform.localPosition -= new Vector3(side, 0);
        }
        else if (toolTipX + halfToolTipWidth > sideOffset)
        {
            float side = toolTipX + halfToolTipWidth - sideOffset;
            toolTipObj.transform.localPosition -= new Vector3(side, 0);
        }

        toolTipObj.SetActive(true);
    }

    void OnButtonReleased()
    {
        DestroyTooltip();
    }
}
