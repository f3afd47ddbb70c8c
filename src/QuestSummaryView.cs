/*
 * Town summary widget that shows whether the current main quest is done and keeps one walking box
 * per active sub-quest. OnChange is registered with the controller in Awake and removed in
 * OnDestroy; it pulls fresh summary data and redraws both parts. Start runs it immediately and
 * again once the sub-quest data refresh returns.
 */
using UnityEngine;
using System.Linq;

public class QuestSummaryView : MonoBehaviour
{
	private QuestController questController;

	public UISprite spriteCheck;
	public UISprite spriteQuestion;
	public UISprite spriteSpeechBox;
	public GameObject gridSubQuest;
	public UIButton buttonMainQuest;
	public UIButton buttonSpriteCheck;

	public Transform[] subQuestPostion;	
	void Awake()
	{
		buttonMainQuest.onClick.Add(new EventDelegate(OnButtonMainQuest));
		buttonSpriteCheck.onClick.Add(new EventDelegate(OnButtonMainQuest));

		questController = new QuestController();
		questController.SetOnChange(OnChange);
	}

	void Start()
	{
		questController.RefreshSubQuestData( () => { OnChange(); } ); 
		OnChange();
	}

	void OnDestroy()
	{
			questController.RemoveOnChange(OnChange);
	}

	/// <summary>
	/// Returns true only when every main quest is cleared, after running the main-quest handler.
	/// Otherwise, on the first main quest it opens a dialog whose callback is OnButtonMainQuest,
	/// and it returns false.
	/// </summary>
	public bool QuestNotifyCheck()
	{
		if(questController.IsMainQuestAllClear()) {
			OnButtonMainQuest(); 
			return true;
		}

		if(questController.IsFirstMainQuest) {
			MonoPopupBehaviour.Create("Prefab/ScenePrefab/Town/UIPanelDialog", FindObjectOfType<UIRoot>().transform, OnButtonMainQuest);
		}
		return false;
	}

	void SetMainUI(QuestSummaryUIData info)
	{
		// With no current main quest the speech box is hidden; otherwise the check or question
		// mark reflects the clear state.
		if(questController.GetMainQuestInfo() == null)
		{
			spriteSpeechBox.gameObject.SetActive(false);
		}
		else if(info.MainQuestClear)
		{
			spriteCheck.gameObject.SetActive(true);
			spriteQuestion.gameObject.SetActive(false);
		}
		else{
			spriteCheck.gameObject.SetActive(false);
			spriteQuestion.gameObject.SetActive(true);
		}

        GetComponentInParent<TownMainView>().CheckPackageIcon();    // 이전까지의 루틴을 실행시키지 않으면, 영물 화폐 입수 시에 패키지 버튼이 없음
	}

	void SetSubUI(QuestSummaryUIData info)
	{
		
		SubQuestSummaryBoxView[] exitItems = gridSubQuest.GetComponentsInChildren<SubQuestSummaryBoxView>();

		// An empty sub-quest list removes every existing box and stops there.
		if(info.SubQuestList.Length == 0 && exitItems != null)
		{
			for(int i = 0; i < exitItems.Length; i++)
			{
				DDResource.Destroy(exitItems[i].gameObject);
			}
			return;
		}

		for(int i = 0; i < info.SubQuestList.Length; i++)
		{
			int uid = info.SubQuestList[i].UID;
			// Boxes are matched by UID, so an existing box is refreshed in place rather than
			// respawned. Boxes whose UID is absent from the list are not touched here.
			var subQuestObjs = exitItems.Where(obj=> obj.uiData.UID == uid );
			if( subQuestObjs != null && subQuestObjs.Count() > 0)
			{
				var subQuest = subQuestObjs.First();
				subQuest.RefreshUI(info.SubQuestList[i]);
				continue;
			}

			// 랜덤의 위치 선정
			int rand = 0;
			// Draws slot indices 0 to 3 until one has no child, stopping after 100 draws and
			// keeping the last pick even if that slot is occupied.
			int loopControl = 0;
			do
			{
				rand = Random.Range(0, 4);
				loopControl++;
			}
			while(loopControl < 100 && subQuestPostion[rand].childCount > 0);

			GameObject gameObj = DDResource.Instantiate(subQuestPostion[rand].gameObject, "Prefab/ScenePrefab/Quest/UISpriteSubQuestSummaryBox");
			SubQuestSummaryBoxView newSubQuest = gameObj.GetComponent<SubQuestSummaryBoxView>();
			// The slot index doubles as the sprite depth, so boxes in higher slots draw above
			// lower ones.
			newSubQuest.buttonBox.GetComponent<UISprite>().depth = rand;
			newSubQuest.SetUI(info.SubQuestList[i]);
		}
	}

	void OnButtonMainQuest()
	{
		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");

		// When no main quest remains, shows the end-of-quests notice instead of the quest popup.
		if(questController.GetMainQuestInfo() == null)
		{
			CommonAlertPopUp.Create("Prefab/ScenePrefab/Common/UIBasicPopUp", 
				RENLAVO.Language.TextLoader.GetText("MAINQUEST_ENDTEXT") ,
				RENLAVO.Language.TextLoader.GetText("COM_NOTI"), null);
			return;
		}
		var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIPanelQuestPoPUpNew", FindObjectOfType<UIRoot>().transform, OnChange) as QuestNewPopup;
		popup.SetMainQuestUI();
	}

	void OnChange()
    {
		var infoCollection = questController.GetSummaryInfo();
		SetMainUI(infoCollection);
		SetSubUI(infoCollection);

	}
}
