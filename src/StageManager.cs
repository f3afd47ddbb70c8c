/*
 * Lazily created singleton that loads four effect prefabs when it is built, then builds a stage
 * from JSON in coroutines: tiles, monsters, path waypoints, their icon sprites and hero waypoints,
 * in that order, because the icons are placed from the waypoint objects made just before. Hero
 * waypoint positions are indexed by child order under the HeroWayPointRoot tag and read back by
 * index or position. The game mode set by CreateRaid, ResetStage and EndGame decides what
 * CreateStage spawns and which background music InitSound plays. The static monster list filled by
 * LoadMonsterInfo is what MosterTombSet and MosterMoveStart later act on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;
using JsonFx.Json;

#region [Tile Data]

/// <summary>
/// Filled from the stage JSON: the first space-separated word of name picks the prefab, the full
/// name becomes the object name, and tag is applied to the new object.
/// </summary>
[System.Serializable]
public class TileInfo
{
    public string name;
    public string tag;
    public float x;
    public float y;
    public float z;
}

#endregion

#region [Monster Data]

/// <summary>
/// LoadMonsterInfo copies position, name, moveelementarray and attackPoint onto every monster, and
/// the timing and respawn fields only onto MonsterMove objects; moveelementarray must be present,
/// since ToArray is called on it.
/// </summary>
[System.Serializable]
public class MonsterInfo
{
    public string name;
    public float x;
    public float y;
    public float z;

    public float explorerRange;
    public float attackRange;
    public bool autoRespawn;
    public float autoRespawnInterval;
    public float additionalStatus;
    public bool autoAttack;
    public bool autoStart;
    public List<MoveElement> moveelementarray;
    public float delayTime;
    public float delaytimemin;
    public float delaytimemax;        
    public float hideTime;    

    public int attackPoint;
    public bool drawLine;
    public bool drawStopPoint;

    public float respawntime;
    public bool respawnon;
    public bool randomdelaytimeon;
}
#endregion

#region [Waypoint Data]

/// <summary>
/// A tag of "StopPoint" later gives this point the stop icon instead of the path icon.
/// </summary>
[System.Serializable]
public class WayPointInfo
{
    public string name;
    public string tag;
    public float x;
    public float y;
    public float z;
}

/// <summary>
/// Same layout as WayPointInfo; these are placed under the HeroWayPointRoot object.
/// </summary>
[System.Serializable]
public class HeroWayPointInfo
{
    public string name;
    public string tag;
    public float x;
    public float y;
    public float z;
}

#endregion

#region [Stage Data]

/// <summary>
/// Root of the stage JSON. DungeonAsset is both the name passed as the load source and the folder
/// under Map/ for tiles and icons.
/// </summary>
[System.Serializable]
public class StageInfoData
{
    public string DungeonAsset;
    public List<TileInfo> BackTiles;
    public List<TileInfo> WallTiles;
    public List<TileInfo> EffectTiles;
    public List<MonsterInfo> Monsters;
    public List<WayPointInfo> WayPoints;
    public List<HeroWayPointInfo> HeroWayPoints;
}

#endregion

public class StageManager
{
    /// <summary>
    /// Built on the first read of Instance; the private constructor runs Init, so that first read
    /// also loads the effect prefabs.
    /// </summary>
    private static StageManager m_Instance = null;

    private StageManager()
    {
        Init();
    }

    public static StageManager Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new StageManager();
            }

            return m_Instance;
        }
    }

    /// <summary>
    /// CreateStage spawns heroes only in InGame and a follow monster in any other mode; InitSound
    /// picks per-dungeon music only in InGame.
    /// </summary>
    public enum GameMode
    {
        InGame = 0,
        Raid,
        Tomb,
        End,
        Count,
    }

    public enum RaidLevel
    {
        Low = 0,
        Middle,
        High,
        Count,
    }

    public GameMode m_GameMode { get; set; }

    public Cart m_Cart { get; private set; }

    [HideInInspector]
    public GameObject m_fxBind;

    [HideInInspector]
    public GameObject m_fxFreeze;

    [HideInInspector]
    public GameObject m_fxPoison;

    [HideInInspector]
    public GameObject m_fxRecover;

    /// <summary>
    /// Keys are child indices 0..n-1 under HeroWayPointRoot and values are their local positions;
    /// m_LastHeroWayPoint holds the highest key and keeps its old value when no points are found.
    /// </summary>
    private Dictionary<int, Vector3> m_DicHeroWayPoint = new Dictionary<int, Vector3>();
    private int m_LastHeroWayPoint;

    /// <summary>
    /// Each of the four loads must return a GameObject, since SetRenderOrder reads its children
    /// with no null check.
    /// </summary>
    private void Init()
    {
        m_fxBind = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGfxbind") as GameObject;
        m_fxFreeze = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGfxfreeze01") as GameObject;
        m_fxPoison = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGfxpoison01") as GameObject;
        m_fxRecover = DDResource.Load("Prefab/ScenePrefab/InDungeon/IGfxrecover01") as GameObject;

        SetRenderOrder(m_fxBind);
        SetRenderOrder(m_fxFreeze);
        SetRenderOrder(m_fxPoison);
        SetRenderOrder(m_fxRecover);
    }

    /// <summary>
    /// Every Renderer found is moved to the "Player" sorting layer with order 1, so copies made
    /// from these prefabs draw there.
    /// </summary>
    void SetRenderOrder(GameObject obj)
    {
        foreach (var smr in obj.GetComponentsInChildren<Renderer>())
        {
            smr.sortingLayerName = "Player";
            smr.sortingOrder = 1;
        }
    }

    /// <summary>
    /// Static and shared by all callers; it holds only monsters that have a MonsterMove component
    /// from the most recent LoadMonsterInfo run.
    /// </summary>
    static List<MonsterMove> monsterObjList = new List<MonsterMove>();

    public void LoadStageInfo()
    {
    }

    /// <summary>
    /// Stores an empty string under the stage key and saves PlayerPrefs at once.
    /// </summary>
    public void ResetStageData()
    {
        PlayerPrefs.SetString("STAGE_INFO", string.Empty);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Both getters read m_CurStageInfo, which is set only by ResetStage.
    /// </summary>
    public int GetCurStageNumber()
    {
        return m_CurStageInfo.StageNumber;
    }

    public int GetCurDungeonNumber()
    {
        return m_CurStageInfo.DungeonNumber;
    }

    /// <summary>
    /// The order matters: hero waypoints are read before the cart is set up. A Player-tagged object
    /// must exist, and it gets a Cart if it lacks one. InitSound(true, -1) skips every music
    /// choice, so clipName stays null and all BGM stops.
    /// </summary>
    public void CreateRaid(RaidLevel level)
    {
        m_GameMode = GameMode.Raid;

        LoadHeroWayPoint();

        var cart = GameObject.FindGameObjectWithTag("Player").GetComponent<Cart>();
        if (cart == null)
        {
            cart = GameObject.FindGameObjectWithTag("Player").AddComponent<Cart>();
        }
        cart.Init();

        if (GameObject.FindGameObjectWithTag("BossMonster") != null)
        {
            GameObject.FindGameObjectWithTag("BossMonster").GetComponent<BossMonster>().StartAttack();
        }

        InitSound(true, -1);
    }

    /// <summary>
    /// Creates the dungeon panel under the first UIRoot found, then waits for the end of the frame.
    /// </summary>
    public IEnumerator CreateUI()
    {
        var ui = MonoPopupBehaviour.Create<UIPanelDungeon>("Prefab/ScenePrefab/InDungeon/UIPanelDungeon", GameObject.FindObjectOfType<UIRoot>().transform);

        yield return new WaitForEndOfFrame();
    }

    /// <summary>
    /// Puts the cart under World_Root and gives its skinned mesh a new material using the
    /// Sprites/Default shader, which replaces the shared material of that renderer.
    /// </summary>
    public IEnumerator CreateCart()
    {
        m_Cart = DDResource.Instantiate(GameObject.Find("World_Root").gameObject, "Prefab/ScenePrefab/InDungeon/IGCart").GetComponent<Cart>();
        m_Cart.GetComponentInChildren<SkinnedMeshRenderer>().sharedMaterial = new Material(Shader.Find("Sprites/Default"));
        yield return new WaitForEndOfFrame();
    }

    public IEnumerator CreateStage(int dungeon)
    {
        // Reads hero waypoints first, so m_LastHeroWayPoint is current before heroes are spawned
        // from it.
        LoadHeroWayPoint();

        if (m_GameMode == GameMode.InGame)
        {
            HeroObjectManager.Instance.SpwanHeroes(m_LastHeroWayPoint);
            InGameUIControl.Instance.heroNavigationControl.MakeHeroes();
        }
        else
        {
            var obj = DDResource.Instantiate(GameObject.Find("Monsters").gameObject, "Prefab/ScenePrefab/InDungeon/IGFollowMonster").GetComponent<FollowMonster>();
        }

        // With isRaid false, dungeon is used only in InGame; in any other mode the treasure track
        // plays whatever dungeon is passed.
        InitSound(false, dungeon);

        yield return new WaitForEndOfFrame();
    }

    public void EndGame()
    {
        m_GameMode = GameMode.End;
    }

    /// <summary>
    /// The music depends on the mode as well as the arguments. For example, InGame with dungeon 3
    /// plays the Yellow track; InGame with dungeon 6 or -1 matches no case, so BGM stops; Raid or
    /// End with isRaid false plays the treasure track; isRaid true always stops BGM.
    /// </summary>
    private void InitSound(bool isRaid, int normalDungeonNum)
    {
        string clipName = null;
        if (!isRaid)
        {
            if( m_GameMode == GameMode.InGame)
            { 
                switch (normalDungeonNum)
                {
                    case 1:
                        clipName = "Sound/BGM/BGM_DungeonGreen";
                        break;
                    case 2:
                        clipName = "Sound/BGM/BGM_DungeonBlue";
                        break;
                    case 3:
                        clipName = "Sound/BGM/BGM_DungeonYellow";
                        break;
                    case 4:
                        clipName = "Sound/BGM/BGM_DungeonWhite";
                        break;
                    case 5:
                        clipName = "Sound/BGM/BGM_DungeonRed";
                        break;
                }
            }
            else
            {
                clipName = "Sound/BGM/BGM_TreasureDungeon";
            }
        }

        if (clipName == null)
        {
            SoundManager.Instance.BGMAllStop();
        }
        else
        {
            SoundManager.Instance.BGMSoundPlay(clipName);
        }
    }

    private void ResetMonster()
    {
    }

    /// <summary>
    /// A null or empty string is never parsed, so the coroutine logs and ends. Only
    /// NullReferenceException is caught, so any other exception from the parser reaches the caller.
    /// Each loader is awaited in turn, because the icon step walks the waypoint objects made by the
    /// step before it.
    /// </summary>
    public IEnumerator LoadStageObjects(string stageData)
    {
        StageInfoData stageInfo = null;

        try
        {
            var jsonString = stageData;
            if (jsonString != null)
            {
                Debug.Log(jsonString);
                if (jsonString.Length > 0)
                {
                    stageInfo = JsonReader.Deserialize<StageInfoData>(jsonString);
                }
            }
        }
        catch (NullReferenceException e)
        {
            DDDebug.Log(e.Message);
        }
        if (stageInfo == null)
        {
            DDDebug.Log("stageInfo 정보가 없습니다.");
            yield break;
        }
        // The start time is kept so the total load duration can be logged at the end.
        float timeTemp = Time.realtimeSinceStartup;
        DDDebug.Log("LoadStageObjects Start ======================= " + Time.realtimeSinceStartup + "===================");

        // 타일 생성
        yield return LoadTileInfo(stageInfo);

        // 몬스터 생성
        yield return LoadMonsterInfo(stageInfo.Monsters);

        // 웨이포인트 좌표 생성
        yield return LoadWayPointInfo(stageInfo.WayPoints);

        // 스프라이트 포인트 생성
        yield return CreateWayPointSpriteObject(stageInfo.DungeonAsset);

        // Unlike the Monsters and WayPoints lists, which are looped over directly, a missing
        // HeroWayPoints list is accepted and only logged.
        yield return LoadHeroWayPointInfo(stageInfo.HeroWayPoints);

        yield return new WaitForEndOfFrame();
        // After one more frame, Unity is asked to free loaded assets that nothing still
        // references, such as prefabs that were held only by the loaders' local caches.
        Resources.UnloadUnusedAssets();

        DDDebug.Log("LoadStageObjects End ======================= " + Time.realtimeSinceStartup + "===================");
        DDDebug.Log("time spend = " + (Time.realtimeSinceStartup - timeTemp));
    }

    /// <summary>
    /// Needs a "Stage" object with children named backtile, walltile and effecttile; each child is
    /// emptied and refilled from BackTiles, WallTiles and EffectTiles, which are matched by array
    /// position. The three lists must not be null.
    /// </summary>
    public static IEnumerator LoadTileInfo(StageInfoData tiles)
    {
        var objTileRoot = GameObject.Find("Stage");
        if (objTileRoot == null)
        {
            DDDebug.Log("objTileRoot 정보가 없습니다.");
            yield break;
        }

        var dungeon = tiles.DungeonAsset;

        Dictionary<string, GameObject> tileDic = new Dictionary<string, GameObject>();

		string[] objs = {"backtile", "walltile", "effecttile" };
		List<TileInfo>[] lists = { tiles.BackTiles, tiles.WallTiles, tiles.EffectTiles };
		for (int i = 0; i < objs.Length; i++)
		{
	        Transform subObj = objTileRoot.transform.Find(objs[i]);

	        NGUITools.DestroyChildren(subObj);

	        foreach (var info in lists[i])
	        {
				var splitInfo = info.name.Split(' ');

	            GameObject obj = null;
	            // Prefabs are cached by the first word of the name; for example, "rock 12" and
	            // "rock 13" both use Map/<DungeonAsset>/rock, which is loaded once.
	            if (!tileDic.ContainsKey(splitInfo[0]))
	            {
					DDDebug.Log("Map/" + dungeon + "/" + splitInfo[0]);
	                var request = DDResource.Load(tiles.DungeonAsset, "Map/" + dungeon + "/" + splitInfo[0]);
	                Debug.Log("DDLog : resource load" + request);
	                Debug.Log("DDLog : Map/" + dungeon + "/" + splitInfo[0]);
	                yield return request;
	                // The cast result is cached even when it is null, so later tiles with the same
	                // key reuse it without another load.
	                obj = request as GameObject;
	                Debug.LogFormat("splitinfo : {0} obj : {1}", splitInfo[0], obj);
	                tileDic.Add(splitInfo[0], obj);
	                
	                
	            }
	            else
	            {
	                obj = tileDic[splitInfo[0]];
	            }   
	            
	            GameObject objTile = GameObject.Instantiate(obj) as GameObject;
	            // The parent is set before the position, and the position is set in world space,
	            // so the parent's transform does not shift the tile.
	            objTile.transform.parent = subObj;
	            Vector3 pos = new Vector3(info.x, info.y, info.z);
	            objTile.transform.position = pos;
	            objTile.name = info.name;
				// Each tag in the data must already exist in the project's tag list.
				objTile.tag = info.tag;
        	}
        }
        
        
    }

    public static IEnumerator LoadMonsterInfo(List<MonsterInfo> monsters)
    {
		// The static list is cleared before the root check, so if "Monsters" is missing the list
		// is left empty.
		monsterObjList.Clear();

        var objMonsterRoot = GameObject.Find("Monsters");
        if (objMonsterRoot == null)
        {
            DDDebug.Log("Monsters 정보가 없습니다.");
            yield break;
        }

        NGUITools.DestroyChildren(objMonsterRoot.transform);

        Dictionary<string, GameObject> monDic = new Dictionary<string, GameObject>();

        foreach (var info in monsters)
        {
            var splitInfo = info.name.Split(' ');

            GameObject obj = null;
            if (!monDic.ContainsKey(splitInfo[0]))
            {
				// Monster prefabs come from the "AniMonster" source under Map/AniMonster/, cached
				// by the first word of the name in the same way as tiles.
				var request = DDResource.Load("AniMonster", "Map/AniMonster/" + splitInfo[0]);
                yield return request;
                obj = request as GameObject;
                monDic.Add(splitInfo[0], obj);
            }
            else
            {
                obj = monDic[splitInfo[0]];
            }   
            
            GameObject objMonster = GameObject.Instantiate(obj) as GameObject;
            objMonster.transform.parent = objMonsterRoot.transform;
            Vector3 pos = new Vector3(info.x, info.y, info.z);
            objMonster.transform.position = pos;
            objMonster.name = info.name;

            // Each prefab needs either a MonsterMove or a Monster component; only MonsterMove ones
            // are added to monsterObjList, so the tomb and start calls reach only them.
            if (objMonster.GetComponent<MonsterMove>() != null)
            {
				objMonster.GetComponent<MonsterMove>().m_fHideTime = info.hideTime;
				objMonster.GetComponent<MonsterMove>().SetAttackPoint(info.attackPoint);
				objMonster.GetComponent<MonsterMove>().m_aMoveElementArray = info.moveelementarray.ToArray();
                objMonster.GetComponent<MonsterMove>().SetDrawLine(info.drawLine);
                objMonster.GetComponent<MonsterMove>().SetDRawStopPoint(info.drawStopPoint);

                MonsterMove obj2 = objMonster.GetComponent<MonsterMove>();

                obj2.name = info.name;

                obj2.m_fDelayTime = info.delayTime;
                obj2.m_fDelayTimeMin = info.delaytimemin;
                obj2.m_fDelayTimeMax = info.delaytimemax;
                obj2.m_fHideTime = info.hideTime;
                obj2.SetAttackPoint(info.attackPoint);

                obj2.m_fRespownTime = info.respawntime;
                obj2.m_RespawnOn = info.respawnon;
                obj2.m_RandomDelayTimeOn = info.randomdelaytimeon;

                monsterObjList.Add(obj2);
            }
            else
            {
                // Monster objects get just the move elements and attack point; timing, hide and
                // respawn data apply only to MonsterMove.
                objMonster.GetComponent<Monster>().m_aMoveElementArray = info.moveelementarray.ToArray();
                objMonster.GetComponent<Monster>().SetAttackPoint(info.attackPoint);
            }            
        }
    }


    /// <summary>
    /// Clears WayPointRoot and makes one Point object per entry, in list order; that child order is
    /// the route that CreateWayPointSpriteObject later links.
    /// </summary>
    public static IEnumerator LoadWayPointInfo(List<WayPointInfo> waypoints)
    {
        var objWayPointRoot = GameObject.FindGameObjectWithTag("WayPointRoot");
        if (objWayPointRoot == null)
        {
            DDDebug.Log("WayPointRoot 정보가 없습니다.");
            yield break;
        }

        NGUITools.DestroyChildren(objWayPointRoot.transform);

        var request = DDResource.Load("objects", "Map/Objects/Point");
        yield return request;
        var objWaypointPrefab = request as GameObject;

        foreach (var item in waypoints)
        {
            GameObject objWayPoint = GameObject.Instantiate(objWaypointPrefab) as GameObject;
            objWayPoint.transform.parent = objWayPointRoot.transform;
            Vector3 pos = new Vector3(item.x, item.y, item.z);
            objWayPoint.transform.position = pos;
            objWayPoint.name = item.name;
            objWayPoint.tag = item.tag;
        }
    }

    /// <summary>
    /// Same pattern as LoadWayPointInfo, but with the HeroPoint prefab under HeroWayPointRoot; a
    /// null list ends the coroutine early.
    /// </summary>
    public static IEnumerator LoadHeroWayPointInfo(List<HeroWayPointInfo> waypoints)
    {
        var objWayPointRoot = GameObject.FindGameObjectWithTag("HeroWayPointRoot");
        if (objWayPointRoot == null || waypoints == null)
        {
            DDDebug.Log("HeroWayPointRoot 정보가 없습니다.");
            yield break;
        }

        NGUITools.DestroyChildren(objWayPointRoot.transform);

        var request = DDResource.Load("objects", "Map/Objects/HeroPoint");
        yield return request;
        var objWaypointPrefab = request as GameObject;

        foreach (var item in waypoints)
        {
            GameObject objWayPoint = GameObject.Instantiate(objWaypointPrefab) as GameObject;
            objWayPoint.transform.parent = objWayPointRoot.transform;
            Vector3 pos = new Vector3(item.x, item.y, item.z);
            objWayPoint.transform.position = pos;
            objWayPoint.name = item.name;
            objWayPoint.tag = item.tag;
        }
    }

    /// <summary>
    /// First pass: each child of WayPointRoot gets an icon, the objUi01 prefab for StopPoint-tagged
    /// children and objUi02 for the rest, placed at the child's local coordinates used as world
    /// coordinates with z set to 0.5. If the chosen prefab is null, the coroutine logs an error and
    /// ends, and icons already made stay. Second pass: path icons fill the gaps between consecutive
    /// waypoints. WayPointRoot must exist.
    /// </summary>
    public static IEnumerator CreateWayPointSpriteObject(string dungeonAsset)
    {
        DDDebug.Log("dungeonAsset : " + dungeonAsset);
        var objTileRoot = GameObject.Find("ObjectTiles");
        if (objTileRoot == null)
        {
            // If there is no ObjectTiles root, one is created under World_Root.
            objTileRoot = new GameObject();
            objTileRoot.name = "ObjectTiles";
            objTileRoot.transform.parent = GameObject.Find("World_Root").transform;
        }        

        NGUITools.DestroyChildren(objTileRoot.transform);

        List<Transform> m_WayPointList = new List<Transform>();
       
        Transform waypointRoot = GameObject.FindGameObjectWithTag("WayPointRoot").transform;
        GameObject iconPrefab = null;
        var stopString = dungeonAsset + "/objUi01";
        var wayString = dungeonAsset + "/objUi02";

        var request = DDResource.Load(dungeonAsset, "Map/" + stopString);
        yield return request;
        GameObject m_StopPointPrefab = request as GameObject;

        request = DDResource.Load(dungeonAsset,"Map/" + wayString);
        yield return request;
        GameObject m_WayPointfab = request as GameObject;

        
        for (int i = 0; i < waypointRoot.childCount; i++)
        {
            Transform child = waypointRoot.GetChild(i);
            m_WayPointList.Add(child);
            if (child.CompareTag("StopPoint"))
            {
                iconPrefab = m_StopPointPrefab;
            }
            else
            {
                iconPrefab = m_WayPointfab;
            }

            Vector3 pos = waypointRoot.GetChild(i).localPosition;
            if ( iconPrefab == null)
            {
                DDDebug.LogError("@@@ :: 포인트 스프라이트 objUi01, objUi02 요런 오브젝트가 없어요!");
                yield break;
            }
            pos.z = 0.5f;
            GameObject newTile = (GameObject.Instantiate(iconPrefab, pos, Quaternion.identity) as GameObject);
            newTile.transform.parent = objTileRoot.transform;
        }
        
        
        Transform left = null;
        Transform right = null;
        Vector3 startPoint = Vector3.zero;
        Vector3 moveDir = Vector3.zero;
        Vector3 dist = Vector3.zero;
        int count = 0;

        for (int i = 1; i < m_WayPointList.Count;i++)
        {
            left = m_WayPointList[i - 1];
            right = m_WayPointList[i];

            dist = right.localPosition - left.localPosition;

            // Consecutive points with exactly equal y form a horizontal run; any other pair,
            // including one that also differs in x, is treated as vertical and its x difference is
            // ignored.
            if (Mathf.Abs(right.localPosition.y - left.localPosition.y) <= float.Epsilon)//x
            {
                startPoint = left.localPosition;
                moveDir = dist.x > 0 ? new Vector3(1,0,0) : new Vector3(-1, 0, 0);
                count = Mathf.RoundToInt(Mathf.Abs(dist.x));
            }
            else
            {
                startPoint = left.localPosition;
                moveDir = dist.y > 0 ? new Vector3(0, 1, 0) : new Vector3(0, -1, 0);
                count = Mathf.RoundToInt(Mathf.Abs(dist.y));
            }

            // The loop starts at 1 and stops before count, so endpoints that already have icons
            // are skipped. For example, from (2,5) to (2,9) the count is 4 and icons go at y 6, 7
            // and 8.
            for (int j = 1; j < count; j++)
            {
                Vector3 spos = startPoint + (moveDir * j);
                spos.z = 0.5f;
                GameObject newTile = (GameObject.Instantiate(m_WayPointfab, spos, Quaternion.identity) as GameObject);
                newTile.transform.parent = objTileRoot.transform;
            }
        }        

        var childCount = objTileRoot.transform.childCount;

        DDDebug.Log("total way point : " + childCount);
    }

    /// <summary>
    /// Each child of HeroWayPointRoot is renamed to its index and stored with its local position.
    /// With six children, the keys are 0..5 and m_LastHeroWayPoint becomes 5. With no root or no
    /// children, the dictionary ends up empty and m_LastHeroWayPoint keeps its earlier value.
    /// </summary>
    public void LoadHeroWayPoint()
    {
        m_DicHeroWayPoint.Clear();

        var Waypoints = GameObject.FindGameObjectWithTag("HeroWayPointRoot");
        if (Waypoints != null)
        {
            var objWayPointRoot = Waypoints.transform;

            for (int i = 0; i < objWayPointRoot.childCount; ++i)
            {
                objWayPointRoot.GetChild(i).name = i.ToString();
                m_DicHeroWayPoint.Add(i, objWayPointRoot.GetChild(i).localPosition);
            }
        }

        List<int> tempPoseNumberList = new List<int>(m_DicHeroWayPoint.Keys);
        tempPoseNumberList.Sort();
        if (tempPoseNumberList.Count > 0)
        {
            m_LastHeroWayPoint = tempPoseNumberList[tempPoseNumberList.Count - 1];
        }
    }


    /// <summary>
    /// An index not in the dictionary logs a warning and gives Vector3.zero, which callers cannot
    /// tell apart from a real point at the origin.
    /// </summary>
    public Vector3 GetHeroPosition(int number)
    {
        Vector3 returnPos = Vector3.zero;
        if (!m_DicHeroWayPoint.TryGetValue(number, out returnPos))
        {
            DDDebug.LogWarning("잘못된 영웅 포인트 GetHeroWayPointAt : " + number);
            return Vector3.zero;
        }

        return returnPos;
    }
    /// <summary>
    /// This is a linear search that uses Unity's approximate Vector3 equality. The first matching
    /// key is returned, and -1 if no key matches.
    /// </summary>
    public int GetHeroWayPointNumber(Vector3 pos)
    {
        foreach (KeyValuePair<int, Vector3> position in m_DicHeroWayPoint)
        {
            if (pos == position.Value) return position.Key;
        }
        return -1;
    }
    public int GetLastHeroWayPoint()
    {
   
        return m_LastHeroWayPoint;
    }

    public StageInfo GetCurStageInfo()
    {
        return m_CurStageInfo;
    }

    /// <summary>
    /// Set only by ResetStage.
    /// </summary>
    StageInfo m_CurStageInfo;

    /// <summary>
    /// Stage 데이터 셋팅 스테이지 넘길때 따로 써줘야한다
    /// </summary>
    public void ResetStage()
    {
        // The mode is set to InGame first, so the InitSound call at the end plays the per-dungeon
        // track for DungeonNumber.
        m_GameMode = GameMode.InGame;
        var stageInfo = new StageInfo();
        stageInfo.SetInfo(RENLAVO.Table.TableLoader<RENLAVO.Table.StageInfoTableLoader, RENLAVO.Table.StageInfoTableInfo>.Instance.GetInfo(IngameDungeonContoller.SelectedDungeonID));
        m_CurStageInfo = stageInfo;
        HeroObjectManager.Instance.RespwanHeroes();

        // The cart is sent to its first waypoint only if a Player-tagged object exists; it gets a
        // Cart component if it has none.
        if (GameObject.FindGameObjectWithTag("Player") != null)
        {
            var cart = GameObject.FindGameObjectWithTag("Player").GetComponent<Cart>();
            if (cart == null)
            {
                cart = GameObject.FindGameObjectWithTag("Player").AddComponent<Cart>();
            }
            cart.GoToFirstWayPoint();
        }

        InGameUIControl.Instance.ResetTimer();
        InGameUIControl.Instance.heroNavigationControl.Reset();
        ResetMonster();
        InitSound(false, m_CurStageInfo.DungeonNumber);
    }

    /// <summary>
    /// Asks for the next stage number in the same dungeon; for example, dungeon 2 stage 4 asks for
    /// (2, 5).
    /// </summary>
    public StageInfo GetNextStageInfo()
    {
        return GameInfoManager.Instance.GetStageInfo(GetCurDungeonNumber(), GetCurStageNumber() + 1);
    }

    /// <summary>
    /// Each stored position is mapped back through GetHeroWayPointNumber, so two points that share
    /// a position both give the same first matching key.
    /// </summary>
    public List<int> GetHeroLocationList()
    {
        var list = new List<int>();

        foreach (var item in m_DicHeroWayPoint.Values)
        {
            var number = GetHeroWayPointNumber(item);
            list.Add(number);
        }

        return list;
    }

    /// <summary>
    /// The ceiling of y-1 is cast to int, and integer division by 9 then truncates toward zero. For
    /// example, y=10.5 gives ceil(9.5)=10, and 10/9 is page 1; y=9 gives 8/9, which is page 0; y=-8
    /// gives -9/9, which is -1.
    /// </summary>
    public int GetPageNumber(float y)
    {
        var pageUnit = 9.0f;
        return ((int)Mathf.Ceil(y - 1) / (int)pageUnit);
    }

    /// <summary>
    /// Applies the tomb speed and damage to every MonsterMove from the last monster load, then
    /// yields once.
    /// </summary>
    public IEnumerator MosterTombSet()
    {
        DungeonController dc = new DungeonController();
        foreach ( MonsterMove cc in monsterObjList)
        {
            cc.SetMosterTombInfo(dc.GetTombMonserSpd() , dc.GetTombMonserDmg());
        }
        yield return null;
    }
    public IEnumerator MosterMoveStart()
    {

        foreach (MonsterMove cc in monsterObjList)
        {
            // SendMessage is called without options, so Unity expects each monster to have a
            // MonsterStart receiver.
            cc.SendMessage("MonsterStart");
        }
        yield return null;
    }

}
