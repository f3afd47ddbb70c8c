/*
 * Paged tutorial popup. Each showObject entry is a page, paired by index with a localized
 * GAMEGUIDE text, and the prev and next buttons step between pages. The game is paused with
 * Time.timeScale 0 from Start until the popup is disabled, when the scale is set back to 1. There
 * are only four description keys, so showObject must hold at most four pages.
 */
using UnityEngine;

public class TutorialView : MonoPopupBehaviour
{
    public UIButton buttonPrev;
    public UIButton buttonNext;
    public UILabel labelTitle;
    public UILabel labelDesc;
    public UILabel labelLastDesc;
    public GameObject[] showObject;

    int curPage = 0;
    GameObject curObject;
    string[] description = {
        "GAMEGUIDE_01",
        "GAMEGUIDE_02",
        "GAMEGUIDE_03",
        "GAMEGUIDE_04"
    };

    protected override void Awake()
    {
        base.Awake();
        buttonPrev.onClick.Add(new EventDelegate(OnButtonPrev));
        buttonNext.onClick.Add(new EventDelegate(OnButtonNext));

        // Seeded here so the first RefreshPage has an object to deactivate.
        curObject = showObject[0];
        labelDesc.text = RENLAVO.Language.TextLoader.GetText(description[0]);
    }

    public override void Start()
    {
        foreach (var panel in GetComponentsInChildren<UIPanel>())
        {
            panel.depth += 1000;
        }

        curPage = 0;

        RefreshPage();
        Time.timeScale = 0;
    }

    void OnDisable()
    {
        Time.timeScale = 1;
    }

    public override bool OnBackPressed()
    {
        return true;
    }

    void OnButtonNext()
    {
        // Stops at the last index: with 4 pages, curPage never goes above 3.
        if (showObject.Length > curPage + 1)
        {
            curPage += 1;
            RefreshPage();
        }
    }

    /// <summary>
    /// Swaps the visible page object and its text. On the last page the text moves to labelLastDesc
    /// and next is hidden, while prev keeps its current state. On other pages prev is hidden only
    /// on page 0.
    /// </summary>
    void RefreshPage()
    {
        curObject.SetActive(false);
        curObject = showObject[curPage];
        curObject.SetActive(true);
        labelDesc.text = RENLAVO.Language.TextLoader.GetText(description[curPage]);
        
        if (curPage == showObject.Length-1)
        {
            labelDesc.gameObject.SetActive(false);
            labelLastDesc.text = RENLAVO.Language.TextLoader.GetText(description[curPage]);
            buttonNext.gameObject.SetActive(false);
        }
        else
        {
            buttonNext.gameObject.SetActive(true);
            labelDesc.gameObject.SetActive(true);

            if(curPage == 0)
            {
                buttonPrev.gameObject.SetActive(false);
            }
            else
            {
                buttonPrev.gameObject.SetActive(true);
            }
        }
    }

    void OnButtonPrev()
    {
        if (0 < curPage)
        {
            curPage -= 1;
            RefreshPage();
        }
    }
}
