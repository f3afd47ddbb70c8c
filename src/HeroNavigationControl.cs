/*
 * Draws a page navigator: one marker per stage hero, placed along a line split into five page
 * slots, plus a cart sprite that moves between pages or jumps to a hero. MakeHeroes clones the
 * hidden template m_Hero for each hero and keys the clones by hero uid in m_HeroDic, which
 * SetHeroDeal and RemoveHero use later. Reset must run before a rebuild, since it clears the
 * dictionary and the old markers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HeroNavigationControl : MonoBehaviour
{
    public enum Page
    {
        Page_0,
        Page_1,
        Page_2,
        Page_3,
        Page_4,
        Count
    }
    public UISprite m_Line;
    public UISprite m_Cart;
    public UISprite m_Hero;

    public Transform m_HeroTrans;
    public Transform m_StartTrnas;
    public Transform m_EndTrans;

    private Vector3 m_Start;
    private float m_DistanceWall;

    private float m_LineWidth;

    private Page m_CurPage;

    Dictionary<long, UISprite> m_HeroDic = new Dictionary<long, UISprite>();


    private void Awake()
    {
        // The line width divided by four gives the slot spacing, so Page_0 sits at the start x and
        // Page_4 at the end x; for example, start 0 and end 400 give 100 per page.
        m_LineWidth = m_EndTrans.localPosition.x - m_StartTrnas.localPosition.x;

        m_Start = m_StartTrnas.localPosition;
        m_DistanceWall = m_LineWidth / 4;
    }

    public void Reset()
    {
        m_HeroDic.Clear();
        SetCartPosition(Page.Page_0, true);
        NGUITools.DestroyChildren(m_HeroTrans);
        MakeHeroes();
    }


    public void MakeHeroes()
    {
        List<Hero> _allHero = HeroObjectManager.Instance.GetCurStageHeroes();
        // Sorts ascending by m_HeroLocation, in place on the manager's live hero list.
        _allHero.Sort((left, right) =>
        {
            return (right.m_HeroLocation <= left.m_HeroLocation) ? 1 : -1;
        });

        Hero _hero = null;

        Dictionary<int, List<UISprite>> classifiedHero = new Dictionary<int, List<UISprite>>();
        List<UISprite> list = null;

        // The template is switched on so that its clones are active, then switched off again at
        // the end.
        m_Hero.gameObject.SetActive(true);

        for (int i = 0; i < _allHero.Count; i++)
        {
            _hero = _allHero[i];

            if (_hero == null)
                continue;

            UISprite _makeHeroUI = NGUITools.AddChild(m_HeroTrans.gameObject, m_Hero.gameObject).GetComponent<UISprite>();

            int page = StageManager.Instance.GetPageNumber(_hero.transform.localPosition.y);

            // Dictionary.Add throws on a uid that is already present, which Reset prevents by
            // clearing the dictionary first.
            m_HeroDic.Add(_hero.m_HeroUid, _makeHeroUI);
            _makeHeroUI.transform.Find("SpriteOMarker").GetComponent<UISprite>().spriteName = string.Empty;
            _makeHeroUI.name = _hero.m_HeroLocation.ToString();

            if (classifiedHero.TryGetValue(page, out list) == false)
            {
                list = new List<UISprite>();
                classifiedHero.Add(page, list);
            }
            list.Add(_makeHeroUI);
        }


        // Only Page_0 to Page_4 are laid out, so markers grouped under any other page number are
        // left unplaced.
        for (Page page = Page.Page_0; page < Page.Count; page++)
        {
            if (classifiedHero.TryGetValue((int)page, out list) == false)
                continue;

            if (list.Count < 1)
                continue;

            // Markers on a page are spread evenly inside its slot: with 100 per page, 3 heroes on
            // Page_1 and start x 0, the gap is 25 and the x values are 125, 150 and 175 after int
            // truncation.
            float gap = m_DistanceWall / (list.Count + 1);

            float pos_X = m_Start.x + (m_DistanceWall * (int)page);

            for (int i = 0; i < list.Count; i++)
            {
                Vector3 move = new Vector3((int)(pos_X + (gap * (i + 1))), m_Hero.transform.localPosition.y, 0);
                list[i].transform.localPosition = move;

            }

        }
        m_Hero.gameObject.SetActive(false);

    }



    public void SetCartPosition(Page page, bool isDirect = false)
    {
        // Count is not a page and is ignored.
        if (page == Page.Count)
            return;

        // m_CurPage changes at once even when the move is delayed, so GetCartCurrentPage reports
        // the new page during the 1.5 s wait.
        m_CurPage = page;

        int page_Index = (int)m_CurPage;
        Vector3 pos = m_Start;

        pos.x += (m_DistanceWall * page_Index);

        // Page_0 is nudged 5 units left of the line start.
        if ((int)m_CurPage == 0)
            pos.x -= 5;

        if (isDirect)
            m_Cart.transform.localPosition = pos;
        else
            StartCoroutine(DelayCartPosition_Col(pos));
    }

    public void SetCartPosition(Vector3 pos)
    {
        m_Cart.transform.localPosition = pos;
    }

    private IEnumerator DelayCartPosition_Col(Vector3 pos)
    {
        yield return new WaitForSeconds(1.5f);
        m_Cart.transform.localPosition = pos;
    }

    public void SetCartMoveToNext()
    {
        int index = (int)m_CurPage + 1;

        // On Page_4 already, so the cart stays where it is.
        if (index == (int)Page.Count)
            return;

        SetCartPosition((Page)index);
    }

    public Page GetCartCurrentPage()
    {
        return m_CurPage;
    }

    public void SetHeroDeal(int heroId, Hero.SymbolState state)
    {
        UISprite _heroSprite = null;
        if (m_HeroDic.TryGetValue(heroId, out _heroSprite) == false)
            return;

        // The cart jumps straight to the hero's x on the line's y, with no delay and no change to
        // m_CurPage.
        Vector3 pos = _heroSprite.transform.localPosition;
        pos.y = m_Start.y;

        SetCartPosition(pos);

        _heroSprite.transform.Find("SpriteOMarker").GetComponent<UISprite>().spriteName = (state == Hero.SymbolState.Success) ? "nevi_o" : "nevi_circle";

    }

    public void RemoveHero(int heroId)
    {
        UISprite _heroSprite = null;
        if (m_HeroDic.TryGetValue(heroId, out _heroSprite) == false)
            return;

        // Only hides the sprite; its dictionary entry stays until Reset.
        _heroSprite.enabled = false;
    }

}
