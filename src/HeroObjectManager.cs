/*
 * Lazily created singleton that spawns, tracks and removes the hero GameObjects of the current
 * stage. The constructor finds the HeroRoot-tagged object and loads one prefab per class.
 * SpwanHero instantiates through IntiHeroClassType, parents the hero under the root and adds it to
 * m_CurStageHeroes, which other classes read directly through GetCurStageHeroes. RespwanHeroes
 * drops graduated or moving heroes, scatters the rest over free locations and then rebuilds the
 * navigation markers.
 */
using UnityEngine;
using System.Collections.Generic;
using RENLAVO.Table;

public class HeroObjectManager
{
    #region Singleton
	private static HeroObjectManager m_instance = null;
	public static HeroObjectManager Instance
	{ 
		get
		{
			// The first read builds the instance, so an object tagged HeroRoot must exist by then.
			if(m_instance == null) {
                m_instance = new HeroObjectManager();
			}

			return m_instance;
		}
	}
    #endregion

    private Transform m_HeroRootTrans;

    // Hero instance preset.
    private GameObject m_HeroKnightPref;
    private GameObject m_HeroMagicianPref;
    private GameObject m_HeroArcherPref;

    // Heroes in current scene.
    List<Hero> m_CurStageHeroes = new List<Hero>();

    // game controller
    DungeonController dungeonController;
    // Constructor, that HeroObjectManager Singletone.
    private HeroObjectManager()
    {
        GameObject _heroRoot = GameObject.FindWithTag("HeroRoot");
        m_HeroRootTrans = _heroRoot.transform;

        LoadHeroPrefabResources();
    }

    private void LoadHeroPrefabResources()
    {
        m_HeroKnightPref = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGKnightHero") as GameObject;
        m_HeroMagicianPref = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGMagicianHero") as GameObject;
        m_HeroArcherPref = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGArcherHero") as GameObject;
    }

    public void DestroyHeroes()
	{
		// Object.Destroy takes effect at the end of the frame, while the list is cleared right
		// away.
		for (int ix = 0; ix < m_CurStageHeroes.Count; ++ix)
        {
            UnityEngine.Object.Destroy(m_CurStageHeroes[ix].gameObject);
		}
 
        m_CurStageHeroes.Clear();
    }

	public void ResetHeroData()
	{
		GameInfoManager.Instance.ResetData();
	}

    /// <summary>
    /// Matches on m_HeroId, not uid, and returns the first match or null.
    /// </summary>
    public Hero GetHero(int heroId)
    {
        foreach (Hero hero in m_CurStageHeroes)
        {
            if (hero.m_HeroId == heroId)
            {
                return hero;
            }
        }

        return null;
    }

    public List<Hero> GetCurStageHeroes()
    {
        // Returns the live list, so callers that sort or change it change the manager's state.
        return m_CurStageHeroes;
    }

    public void RemoveHero(long herouid)
    {
        // Removes at most one hero with the given uid, searching from the end.
        for(int i = m_CurStageHeroes.Count - 1; i >= 0; --i)
        {
            if(m_CurStageHeroes[i].m_HeroUid == herouid)
            {
                GameObject.Destroy(m_CurStageHeroes[i].gameObject);
                m_CurStageHeroes.RemoveAt(i);
                break;
            }
        }
    }

	public void SpwanHeroes(int ListWayPointNumber)
	{
		if(m_HeroRootTrans == null && GameObject.FindGameObjectWithTag("HeroRoot") != null) {
			m_HeroRootTrans = GameObject.FindGameObjectWithTag("HeroRoot").transform;
		}
		for (int i = 0; i < m_CurStageHeroes.Count; ++i)
        {
			GameObject.Destroy(m_CurStageHeroes[i].gameObject);
		}
        m_CurStageHeroes.Clear();


		// number stays 0, so the single hero built below is spawned at location 0; with no hero
		// locations, nothing is spawned.
		int number = 0;
		List<int> heroLocation = StageManager.Instance.GetHeroLocationList();
		if(heroLocation.Count < 1) {
			return;
		}

        dungeonController = new DungeonController();
        IngameHeroUIData _heroData = dungeonController.GetIngameHeroData(IngameDungeonContoller.SelectedDungeonID);
        HeroInfo _hero = new HeroInfo();
       
        _hero.uid = _heroData.heroId;
        _hero.ClassType = _heroData.heroClass;
        _hero.listPartRes = _heroData.resParts;

		SpwanHero(_hero, number);
	}

    public Hero SpwanHero(HeroInfo info, int location)
    {
		Hero hero = IntiHeroClassType( info );
		hero.transform.parent = m_HeroRootTrans;

		hero.SetHeroInfo(info, location);
		m_CurStageHeroes.Add(hero);

		return hero;
    }

	private Hero IntiHeroClassType(HeroInfo info)
	{
		// Spwan Hero 
		Hero hero = null;
		switch(info.ClassType) 
		{
		case HeroClassType.Warrior:
		// Unknown classes fall back to the knight prefab.
		default:
			{
				hero = GameObject.Instantiate( m_HeroKnightPref ).GetComponent<Hero>();
			}
			break;
		case HeroClassType.Wizard:
			{
				hero = GameObject.Instantiate( m_HeroMagicianPref ).GetComponent<Hero>();
			}
			break;
		case HeroClassType.Archer:
			{
				hero = GameObject.Instantiate( m_HeroArcherPref ).GetComponent<Hero>();
			}
			break;
		}// end switch

		hero.gameObject.name = info.Name;
		// ModifyParts runs with its default icon-capture flag, so the Profile_ atlases are used;
		// GetResList picks the graduated part list when the hero has graduated.
		hero.GetComponent<HeroControl>().ModifyParts( info.ClassType, info.GetResList() );
			

		return hero;
	}


	public void RespwanHeroes()
	{
		// Check To Dungeon
		StageInfo info = new StageInfo();
		info.SetInfo(StageInfoTableLoader.Instance.GetInfo(IngameDungeonContoller.SelectedDungeonID));

		// Respwan
		int number = 0;
		// Counts heroes per floor; the floor index from GetPageNumber must be 0 to 3, and each
		// floor takes at most 3 heroes.
		int[] heroCountByFloor = new int[4];
		List<int> heroLocation = StageManager.Instance.GetHeroLocationList();
		info.Heroes.Clear();
		// Walks backwards so that RemoveAt does not skip the next hero.
		for (int i = m_CurStageHeroes.Count-1; 0 <= i; --i)
		{
			Hero nowHero = m_CurStageHeroes[i];
			if(nowHero.m_Graduated || nowHero.m_MoveToFloor)
			{
				GameObject.DestroyImmediate(m_CurStageHeroes[i].gameObject);
				m_CurStageHeroes.RemoveAt(i);
				continue;
			}

			int floor = 0;
			while(true)
			{
				if(heroLocation.Count < 1) {
					break;
				}
				// Draws a random candidate; if its floor already has 3 heroes, that location is
				// dropped and another is drawn.
				number = heroLocation[UnityEngine.Random.Range(0, heroLocation.Count)];
				// for check to floorNumber
				floor = StageManager.Instance.GetPageNumber(StageManager.Instance.GetHeroPosition(number).y);
				if(heroCountByFloor[floor] + 1 <= 3) {
					break;
				}
				else {
					// full Floor
					heroLocation.Remove(number);
				}
			}
			// With no free location left, this hero keeps its current position.
			if(heroLocation.Count < 1) {
				continue;
			}
			heroCountByFloor[floor]++;
			heroLocation.Remove(number);

			nowHero.SetPosition(number);
		}
		// Markers are rebuilt to match the new positions.
		InGameUIControl.Instance.heroNavigationControl.Reset();
	}
}
