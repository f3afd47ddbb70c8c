/*
 * One sub-quest giver in the town summary: a hero walks in from startPosition, wanders left and
 * right, and walks out when the quest is completed or given up. SetUI builds the hero and starts
 * the walk-in for State 1, and starts the walk-out for any other state. RefreshUI updates the
 * markers and maps State 2 to a completion exit and State 3 to a give-up exit. Clicks open the
 * quest popup only after the hero has arrived, and the popup's result decides whether to give up,
 * complete or refresh.
 */
using UnityEngine;
using System.Collections;
using RENLAVO.Table;

public class SubQuestSummaryBoxView : MonoBehaviour {

	public UIButton buttonBox;
	public GameObject textureQuest;
	public GameObject spriteCheck;
	public UISprite spriteNew;
	public UISprite spriteItem;
	public UISprite spriteSpeechBox;
	public UISprite spriteGiveup;	//포기했을 시에

	public Vector3 startPosition;
	public float speed;


	/// <summary>
	/// Copied from the data in SetUI. Zero makes the hero appear in place without walking in and
	/// shows the item icon instead of the "new" marker.
	/// </summary>
	private int renewTime;

	private Vector3 targetPosition;
	/// <summary>
	/// True from arrival until an exit starts; OnButtonClick ignores clicks while it is false.
	/// </summary>
	private bool isLive;
	public QuestSummarySubUIData uiData;

	private QuestController questController;
	public bool IsLoading {get; private set;}


	void Awake() {
		buttonBox.onClick.Add(new EventDelegate(OnButtonClick));
		questController = new QuestController();
		IsLoading= false;
		spriteCheck.gameObject.SetActive(false);
		spriteCheck.SetActive(false);
		spriteSpeechBox.gameObject.SetActive(false);

	}

	IEnumerator MoveIn()
	{
		// The walk-in target x is -150; with renewTime zero the box jumps there directly.
		targetPosition = new Vector3(-150, 0, 0);
		if(renewTime == 0)
		{
			transform.localPosition = targetPosition;

		}
		else
		{
			yield return StartCoroutine(Move());
		}

		spriteSpeechBox.gameObject.SetActive(true);
		isLive = true;
			// Every 5 seconds picks a new x from -400 to -180 in steps of 10, since integer
			// Random.Range(-40, -17) yields -40 to -18, and walks there.
			while(isLive)
			{
				yield return new WaitForSeconds(5);
				targetPosition = new Vector3(UnityEngine.Random.Range(-40, -17) * 10, 0,0);
				yield return StartCoroutine(Move());
			}
	}

	IEnumerator Move()
	{
		Hero hero = textureQuest.GetComponentInChildren<Hero>();

		var cur = transform;
		// The hero's x scale is set to the normalized x direction so it faces the way it walks; a
		// zero x leaves its facing unchanged.
		var vector = (targetPosition - cur.localPosition);
		var direction = vector.normalized;
		var directionX = direction.x;
		if(directionX != 0)
			hero.transform.localScale = new Vector3(directionX, 1, 1);
		
		// Steps toward the target each frame, stops once within one frame's travel, then snaps to
		// the exact target.
		while(Mathf.Abs(cur.localPosition.x - targetPosition.x) > speed * Time.deltaTime)
		{
			hero.Walk();
			yield return null;

			cur.localPosition += (targetPosition - cur.localPosition).normalized * speed * Time.deltaTime;

		}
		transform.localPosition = targetPosition;
		hero.Idle();
	}

	IEnumerator MoveOut()
	{
		isLive = false;
		targetPosition = startPosition;

		Hero hero = textureQuest.GetComponentInChildren<Hero>();
		if(hero != null)
		{
			hero.Walk();
			hero.transform.localScale = new Vector3(-1, 1, 1);
		}

		var cur = transform;

		// Walks left at speed, facing left, until x reaches startPosition.x.
		while(cur.localPosition.x > startPosition.x)
		{
			yield return null;
			cur.localPosition += Vector3.left * speed * Time.deltaTime;
		}
		
		spriteCheck.gameObject.SetActive(false);


		// Then waits in one-second real-time steps until the quest's RenewTime is below
		// Time.realtimeSinceStartup. After that it asks the controller to refresh this sub-quest
		// and destroys the box.
		while(uiData.RenewTime >= Time.realtimeSinceStartup ) 
		{
			DDDebug.Log(uiData.RenewTime + " >= " + Time.realtimeSinceStartup);
			yield return new WaitForSecondsRealtime(1);
		}
	
		questController.RefreshSubQuestData(uiData, () => { });
		DDResource.Destroy(gameObject);

	}

	void OnButtonClick()
	{
		if(!isLive) {
			return;
		}

		SoundManager.Instance.EffectSoundPlay("Sound/Effect/EF_Btn");

		// The first click swaps the "new" marker for the requested item icon.
		if(spriteNew.gameObject.activeSelf)
		{
			spriteNew.gameObject.SetActive(false);
			spriteItem.gameObject.SetActive(true);
		}
		var popup = MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIPanelQuestPoPUpNew", FindObjectOfType<UIRoot>().transform) as QuestNewPopup;
		popup.SetSubQuestUI(uiData);
		// The popup reports a DDError. SubQuestGiveup and SubQuestDone call the server and start
		// an exit only on Success. Success completes the quest and then refreshes this box from
		// the summary entry with the same UID, whatever the call returned.
		popup.SetFinishCallback( T => 
		{
			if(T == DDError.SubQuestGiveup)
			{
				questController.GiveupSubQuest(uiData.UID, (DDError ret) =>
				{
					if(ret == DDError.Success)
					{
						GiveUpMoveOut();
						MonoPopupBehaviour.Create("Prefab/ScenePrefab/Quest/UIQuestRenewNoticePopUp", FindObjectOfType<UIRoot>().transform);
					}
				});
			}
			else if(T == DDError.SubQuestDone)
			{
				questController.CompleteSubQuest(uiData.UID, (DDError ret) =>
				{
					if(ret == DDError.Success)
					{
						CompleteMoveOut();
					}
				});
			}
			else if(T == DDError.Success)
			{
				questController.CompleteSubQuest(uiData.UID, (DDError ret) => {
						var summaryData = questController.GetSummaryInfo();
						for(int i = 0 ; i < summaryData.SubQuestList.Length; i++)
						{
							if(summaryData.SubQuestList[i].UID == uiData.UID)
							{
								RefreshUI(summaryData.SubQuestList[i]);
								break;
							}
						}
				});
			}
		});
	}

	public void SetUI(QuestSummarySubUIData data)
	{
		DDResource.DestroyChildren(textureQuest.transform);
		uiData = data;
		transform.localPosition = startPosition;
		
		if(data.State == 1)
		{
			// TextureName is parsed as a hero icon id. Its class picks the knight, magician or
			// archer prefab, and the table's part resources dress the hero.
			var info = TableLoader<HeroIconTableLoader,HeroIconTableInfo>.Instance.GetInfo(int.Parse(data.TextureName));
			GameObject hero = null;
			switch (info.heroClass)
			{
				case HeroClassType.Warrior:
					hero = DDResource.Instantiate(textureQuest, "Prefab/ScenePrefab/InDungeon/IGKnightHero");
					break;
				case HeroClassType.Wizard:
					hero = DDResource.Instantiate(textureQuest, "Prefab/ScenePrefab/InDungeon/IGMagicianHero");
					break;
				case HeroClassType.Archer:
					hero = DDResource.Instantiate(textureQuest, "Prefab/ScenePrefab/InDungeon/IGArcherHero");
					break;
			}
			Hero heroScript = hero.GetComponent<Hero>();
			heroScript.m_IconRender.gameObject.SetActive(false);
			heroScript.Idle();
			hero.GetComponent<HeroControl>().ModifyParts(info.heroClass, info.partRes, true);
			renewTime = data.RenewTime;
			if(renewTime == 0)
			{
				spriteNew.gameObject.SetActive(false);
				spriteItem.gameObject.SetActive(true);
			}
			else
			{
				spriteNew.gameObject.SetActive(true);
				spriteItem.gameObject.SetActive(false);
			}
			spriteGiveup.gameObject.SetActive(false);

			// A cleared quest shows only the check mark, hiding both the item and "new" markers.
			if(data.IsClear)
			{
				spriteCheck.SetActive(true);
				spriteNew.gameObject.SetActive(false);
				spriteItem.gameObject.SetActive(false);
				
			}
			else
			{
				spriteCheck.SetActive(false);
			}

			
			spriteItem.spriteName = data.RequestItemName;
			StartCoroutine(MoveIn());
		}
		else
		{
			// Any state other than 1 stops the wander loop and walks the box out.
			StopAllCoroutines();
			StartCoroutine(MoveOut());
		}
	}

	/// <summary>
	/// Updates the markers on an existing box. A box still showing "new" keeps it over the item
	/// icon until clicked.
	/// </summary>
	public void RefreshUI(QuestSummarySubUIData data)
	{
		uiData = data;
		if(data.State == 1)
		{
            spriteGiveup.gameObject.SetActive(false);
			spriteSpeechBox.gameObject.SetActive(true);
			spriteItem.spriteName = data.RequestItemName;
			
			if(data.IsClear)
			{
				spriteCheck.SetActive(true);
                spriteItem.gameObject.SetActive(false);
                spriteNew.gameObject.SetActive(false);
			}
			else
			{
				spriteCheck.SetActive(false);
				if(!spriteNew.gameObject.activeSelf)
					spriteItem.gameObject.SetActive(true);
			}
		}
		else if(data.State == 2)
		{
			CompleteMoveOut();
		}
		else if(data.State == 3)
		{
			GiveUpMoveOut();
		}
	}

	/// <summary>
	/// Give-up exit: shows the give-up marker and stops all coroutines, ending the wander loop,
	/// before walking out.
	/// </summary>
	private void GiveUpMoveOut()
	{
		spriteCheck.gameObject.SetActive(false);
		spriteGiveup.gameObject.SetActive(true);
		spriteItem.gameObject.SetActive(false);
		spriteNew.gameObject.SetActive(false);
		spriteSpeechBox.gameObject.SetActive(true);
		
		StopAllCoroutines();
		StartCoroutine(MoveOut());

	}

	/// <summary>
	/// Completion exit: the same as the give-up exit, but it shows the check mark instead.
	/// </summary>
	private void CompleteMoveOut()
	{
		spriteCheck.gameObject.SetActive(true);
		
		spriteGiveup.gameObject.SetActive(false);
        spriteItem.gameObject.SetActive(false);
		spriteNew.gameObject.SetActive(false);
		spriteSpeechBox.gameObject.SetActive(true);

		StopAllCoroutines();
		StartCoroutine(MoveOut());
		
	}
}
