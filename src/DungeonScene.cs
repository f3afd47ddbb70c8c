/*
 * Scene entry point for a dungeon run. Awake registers the first instance as a static singleton
 * and picks a DungeonController start call by game type and test-loop setting. It passes
 * StartStage or StartStageTestLoop as the completion callback. Those launch coroutines that build
 * the UI, load the selected map's stage objects, set the game mode, and create stage, cart and
 * monsters in order, then hide LoadingPanel. Tomb mode also places tomb monsters, starts the cart
 * and shows a three-second warning.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using RENLAVO.Table;
using JsonFx.Json;

using System.Runtime.CompilerServices;

public class DungeonScene : MonoBehaviour
{

	private static DungeonScene m_instance = default(DungeonScene);
	public static DungeonScene Instance
	{
		get
		{
			return DungeonScene.m_instance;
		}
	}
	
	void OnApplicationQuit()
	{
		DungeonScene.m_instance = null;
	}
	/// <summary>
	/// Clearing the singleton lets the next loaded DungeonScene register itself, since Awake only
	/// assigns when the field is null.
	/// </summary>
	void OnDestroy(){
		HeroObjectManager.Instance.DestroyHeroes ();
		DungeonScene.m_instance = null;
	}
	
	private IngameDungeonContoller ingameDungeonContoller = default(IngameDungeonContoller);
	private DungeonController dungeonController = default(DungeonController);
	
	void Awake(){
		DDDebug.Log("DungeonScene Awake()");
		
		dungeonController = new DungeonController();
		// Only the first instance becomes Instance, but a later one still runs its own start
		// sequence below.
		if (DungeonScene.m_instance == null)
		{
			DungeonScene.m_instance = this;
		}
		if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Default ){
			if(ConfigManager.Instance.m_eTestLoop == ConfigManager.SWITCH.ON){
				dungeonController.StartGameTestLoop(IngameDungeonContoller.SelectedDungeonID,StartStageTestLoop);
			}else{
				dungeonController.StartGame(IngameDungeonContoller.SelectedDungeonID,StartStage);
			}
		} else {
			// The crystal flag is one-shot: after it is passed as true to StartTombGame it is
			// reset, so the next tomb run starts without it.
			if( DungeonController.isTombCrystalStart == true ){
				dungeonController.StartTombGame(IngameDungeonContoller.SelectedDungeonID,StartStage, true);
				DungeonController.isTombCrystalStart = false;
			}else{
				dungeonController.StartTombGame(IngameDungeonContoller.SelectedDungeonID,StartStage);
			}
		}
	}
	
	void StartStageTestLoop()
	{
		StartCoroutine(SetStageTestLoop());
	}
	
	/// <summary>
	/// Same sequence as SetStage, but always in InGame mode, with no tomb steps and no tutorial.
	/// </summary>
	IEnumerator SetStageTestLoop() {
		
		ingameDungeonContoller = new IngameDungeonContoller();

		yield return StartCoroutine(StageManager.Instance.CreateUI());
		
		string dungeonMap = ingameDungeonContoller.SelectedDungeonSceneName;
		string stageData = DDResource.LoadStage(dungeonMap);
		yield return StartCoroutine(StageManager.Instance.LoadStageObjects(stageData));
		
		StageManager.Instance.m_GameMode = StageManager.GameMode.InGame;
		yield return StartCoroutine(StageManager.Instance.CreateStage(IngameDungeonContoller.LastDungeonNumber));
		
		yield return StartCoroutine(StageManager.Instance.CreateCart());
		yield return StartCoroutine(StageManager.Instance.MosterMoveStart());
		
		LoadingPanel.SetActive(false);
	}
	
	void StartStage(){
		StartCoroutine(SetStage());
	}

	IEnumerator SetStage() {
		
		ingameDungeonContoller = new IngameDungeonContoller();

		// Each yield on StartCoroutine waits for that step to finish, so the UI exists before
		// stage objects load, and the stage exists before the cart and monsters are created.
		yield return StartCoroutine(StageManager.Instance.CreateUI());

		string dungeonMap = ingameDungeonContoller.SelectedDungeonSceneName;
		string stageData = DDResource.LoadStage(dungeonMap);
		yield return StartCoroutine(StageManager.Instance.LoadStageObjects(stageData));
		if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Default){
			StageManager.Instance.m_GameMode = StageManager.GameMode.InGame;
		} else {
			StageManager.Instance.m_GameMode = StageManager.GameMode.Tomb;
		}
		yield return StartCoroutine(StageManager.Instance.CreateStage(IngameDungeonContoller.LastDungeonNumber));

		yield return StartCoroutine(StageManager.Instance.CreateCart());

		if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Tomb){
			yield return StartCoroutine(StageManager.Instance.MosterTombSet());
		}

		yield return StartCoroutine(StageManager.Instance.MosterMoveStart());

		LoadingPanel.SetActive(false);

		if(IngameDungeonContoller.gameType == IngameDungeonContoller.InGameType.Tomb){ // 도굴 시작시 카트 선출발
			// The warning coroutine is not awaited, so it runs alongside the moving cart and the
			// tutorial check.
			StageManager.Instance.m_Cart.StartMoving();
			StartCoroutine( MonsterWarning() );
		}

		/*튜토리얼*/
		if (dungeonController.isFirstStageClear() == false)
		{
			// The tutorial popup is attached under the scene's UIRoot while the first stage has
			// not yet been cleared.
			MonoPopupBehaviour.Create("Prefab/ScenePrefab/InDungeon/UITutorial", UnityEngine.Object.FindObjectOfType<UIRoot>().transform);
		}
	}
	private class HeroDataInfo
	{
		public List<HeroInfo> Heroes = new List<HeroInfo>();
	}

	public enum GAME_STATE{
		NORMAL = 0,
		JOIN_HERO
	}


	private bool isTouchEscape = false;
	/// <summary>
	/// isTouchEscape stays true from the frame Escape goes down until the frame it comes up.
	/// </summary>
	void Update(){
		if( Input.GetKeyDown(KeyCode.Escape) )
			isTouchEscape = true;
		else if ( Input.GetKeyUp(KeyCode.Escape) )
			isTouchEscape = false;
		}

	public int startDungeonID;
	
	public GameObject LoadingPanel;
	
	IEnumerator MonsterWarning() {
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_TreasureDungeon_monsterUI", 0);
		GameObject obj = DDResource.Instantiate(UnityEngine.Object.FindObjectOfType<UIRoot>().gameObject, "Prefab/ScenePrefab/TombRob/UITombWarn") as GameObject;
		obj.transform.localPosition = new Vector3(-573,-231);
		yield return new WaitForSeconds(3f);
		DDResource.Destroy(obj);
	}

	/// <summary>
	/// Reports pause when timeScale is below 0.1, whatever the UI state. Otherwise it returns false
	/// if Escape is held over a hovered UI object, and else whether the pointer is over UI.
	/// Example: timeScale 0 gives true; timeScale 1 with the pointer over a button and Escape not
	/// held gives true.
	/// </summary>
	public bool isPauseState()
	{

		if( Time.timeScale < 0.1f ) return true;
		if( UICamera.hoveredObject && isTouchEscape == true ) return false;
		return UICamera.isOverUI;
	}
}
