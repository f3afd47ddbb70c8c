/*
 * Scene controller for the in-game stage: it registers itself as a static instance, loads stage
 * objects, initialises the Player-tagged cart and starts every Monster-tagged object. Update
 * dispatches on a two-value game state whose handlers are empty. The back button opens the pause
 * menu, and hero queries are forwarded to HeroObjectManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InGameScene : BaseSceneBehaviour
{
    public enum GAME_STATE
    {
        NORMAL = 0,     
        JOIN_HERO = 1,
    }	

    #region Singleton
    /// <summary>
    /// Set in Awake by the first instance only and cleared on destroy or quit, so it is null before
    /// any Awake.
    /// </summary>
    private static InGameScene m_instance = null;
    public static InGameScene Instance
    { 
        get
        {
            return m_instance;
        }
    }
    #endregion

    public bool isCheat;

    #region MonoBehaviour Method
    private void OnApplicationQuit()
    {
        m_instance = null;
    }

    private void OnDestroy()
    {
        // Destroy All Hero Object
        HeroObjectManager.Instance.DestroyHeroes();

        m_instance = null;
    }

    void Awake()
    {
        DDDebug.Log("InGameScene Awake()");

        if (m_instance == null)
        {
            m_instance = this;
        }
    }

    public override void Start()
    {
        base.Start();

        SetGameState(GAME_STATE.NORMAL);

        // Stage objects are loaded from data in every mode except SCENE.
        if (ConfigManager.Instance.InGameLoadMode != ConfigManager.InGameLoadModeType.SCENE)
        {
            string filename = GameInfoManager.Instance.m_CurrentStageData;
            string byteString = DDResource.LoadStage( filename );
            StageManager.Instance.LoadStageObjects(byteString);
        }
        // A Cart component is added when the Player-tagged object lacks one, and Init runs in both
        // cases.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            Cart _cart = GameObject.FindGameObjectWithTag("Player").GetComponent<Cart>();

            if (_cart == null)
            {
                _cart = GameObject.FindGameObjectWithTag("Player").AddComponent<Cart>();
            }

            _cart.Init();
        }

        IngameMonsterStart();
    }

    public void SetGameState(GAME_STATE eGameState)
    {
        m_eInGameState = eGameState;
    }

    public void IngameMonsterStart()
    {
        // Every Monster-tagged object must carry MonsterMove; the time scale is set back to 1
        // afterwards.
        GameObject[] monsters = GameObject.FindGameObjectsWithTag("Monster");
        foreach (GameObject monster in monsters)
        {
            monster.GetComponent<MonsterMove>().MonsterStart();
        }
        Time.timeScale = 1.0f;
    }

    public GAME_STATE GetGameState()
    {
        return m_eInGameState;
    }

	GAME_STATE m_eInGameState = GAME_STATE.NORMAL;

    private void Update()
    {
        switch (m_eInGameState)
        {
            case GAME_STATE.NORMAL:
            // Any state other than JOIN_HERO runs the normal update.
            default: NormalUpdate(); break;
            case GAME_STATE.JOIN_HERO: JoinHeroUpdate();break;
        }// end switch
    }
    #endregion

    #region Override BaseSceneBehaviour Methods

    public override  bool OnBackPressed()
    {
        InGameUIControl.Instance.OnButtonPause();

        return false;
    }

    private void NormalUpdate()
    {
    }

    private void JoinHeroUpdate()
    {
    }
    #endregion

    #region Hero Method (Only has )
    public Hero GetHero(int heroId)
    {
        return HeroObjectManager.Instance.GetHero(heroId);
    }

    public List<Hero> GetAllHeroes()
    {
        return HeroObjectManager.Instance.GetCurStageHeroes();
    }
    #endregion

#region SAVED DATA
    private class HeroDataInfo
    {
        public List<HeroInfo> Heroes = new List<HeroInfo>();
    }
#endregion
}
