/*
 * Holds the player's character state as a singleton: upgrade levels that start at 1, the nickname,
 * recharge countdowns for energy, tickets and boxes, daily-reward fields, and flags carried across
 * scene changes. Upgrades go through CharLevelUp, which raises one level and, for some kinds,
 * notifies QuestManager or the OnChange subscribers. SetData overwrites five fields from server
 * user data, and every other field keeps its local value. Some setters call Serialize after
 * writing, while others only store the value.
 */
using UnityEngine;



[System.Serializable]
public class CharManager : DataManager<CharManager>
{
	public delegate void CharDelegate();
	[System.NonSerialized]
	CharDelegate onChage = delegate {};
	public CharDelegate OnChange {
		get { return onChage; }
		set { onChage = value; }
	}

	int charLevel = 1;
	int hpLevel = 1;
	int speedLevel = 1;
	int saleBonusLevel = 1;
	int potionLevel = 1;
	int expandLevel = 1;
	
	int nextChargeEnergySeconds;
	int nextChargeTicketSeconds;
	
	public int Level
	{
		get { return charLevel; }
		private set { charLevel = value; }
	}

	public int HPLevel 
	{
		get { return hpLevel; }
		private set { hpLevel = value; }
	}

	public int SpeedLevel
	{
		get { return speedLevel; }
		private set { speedLevel = value; }
	}

	string nickname = string.Empty;
	/// <summary>
	/// Sets the nickname only while it is null or empty, and returns whether it did. SetNickname
	/// overwrites it unconditionally.
	/// </summary>
	public bool CreateNickname( string text )
	{
		if( string.IsNullOrEmpty(Nickname)) {
			Nickname = text;
			return true;
		}
		else
			return false;
		
	}
	
	public void SetNickname( string text )
	{
		Nickname = text;
	}

	public int SaleBonusLevel
	{
		get { return saleBonusLevel; }
		private set { saleBonusLevel = value; }
	}

	public int PotionLevel
	{
		get { return potionLevel; }
		private set { potionLevel = value; }
	}

	public int ExpandLevel
	{
		get { return expandLevel; }
		private set { expandLevel = value; }
	}

	int	battertNextTime		= 0;
	int ticketNextTime		= 0;

	public int BatteryNextTime {
		get {
			return battertNextTime;
		}
		set {
			battertNextTime = value;
		}
	}

	public int TicketNextTime {
		get {
			return ticketNextTime;
		}
		set {
			ticketNextTime = value;
		}
	}

	bool isIntroRead = false;
	public bool IsIntroRead
	{
		get { return isIntroRead; }
		set
		{
			isIntroRead = value;
			Serialize ();
		}
	}
	
	public string Nickname
	{
		get { return nickname; }
		private set { nickname = value; }
	}
	
	public CharManager()
	{
		
	}

	/// <summary>
	/// Resets the six levels to 1, the energy countdown to 0 and the intro flag to false. The
	/// nickname, the ticket and box countdowns and the daily-reward fields keep their values.
	/// </summary>
	public override void Initialize ()
	{
		charLevel = 1;
		hpLevel = 1;
		speedLevel = 1;
		saleBonusLevel = 1;
		potionLevel = 1;
		expandLevel = 1;
		nextChargeEnergySeconds = 0;
		isIntroRead = false;

	}
	float sceneChangeStartTime = 0f;

	public float SceneChangeStartTime {
		get {
			return sceneChangeStartTime;
		} set {
			sceneChangeStartTime = value;
		}
	}

	private bool isSceneChangePotion = false;
	public bool IsSceneChangePotion {
		get {
			return isSceneChangePotion;
		}
		set {
			isSceneChangePotion = value;
		}
	}

	private bool isSceneChangeTicket = false;
	public bool IsSceneChangeTicket {
		get {
			return isSceneChangeTicket;
		}
		set {
			isSceneChangeTicket = value;
		}
	}

	/// <summary>
	/// These countdown setters and IsIntroRead call Serialize on every write. The battery and
	/// ticket time, scene-change and daily-reward setters only store the value.
	/// </summary>
	public int NextChargeEnergySeconds
	{
		get{ return nextChargeEnergySeconds; }
		set{
			nextChargeEnergySeconds = value; 
			Serialize ();
		}
	}

	public int NextChargeTicketSeconds
	{
		get{ return nextChargeTicketSeconds; }
		set{
			nextChargeTicketSeconds = value;
			Serialize ();
		}
	}

	int nextChargeGiftBoxTicketSeconds = 0;
	public int NextChargeGiftBoxTicketSeconds
	{
		get{ return nextChargeGiftBoxTicketSeconds; }
		set{
			nextChargeGiftBoxTicketSeconds = value;
			Serialize ();
		}
	}

	int nextHumbleBoxRemainSeconds = 0;
	public int NextHumbleBoxRemainSeconds
	{
		get{ return nextHumbleBoxRemainSeconds; }
		set{
			nextHumbleBoxRemainSeconds = value;
			Serialize ();
		}
	}

    int dailyRewardNumber = 0;
    public int DailyRewardNumber
    {
        get { return dailyRewardNumber; }
        set
        {
            dailyRewardNumber = value;
        }
    }
    
    int dailyReardReaminSeconds;
    public int DailyRewardRemainSeconds
    {
        get { return dailyReardReaminSeconds; }
        set
        {
            dailyReardReaminSeconds = value;
        }
    }

    bool isDailyReward = false;
    public bool IsDailyReward
    {
        get { return isDailyReward; }
        set
        {
            isDailyReward = value;
        }
    }

	float timerSinceReset = 0;

	/// <summary>
	/// 다음 리필 시에 리셋되는 시간
	/// 리필 직전에 끈 경우 다음 리필 시에 필요한 시간이 1초가 변함
	/// 그에 따른 보정값
	/// </summary>
	/// <value>The timer since reset.</value>
	public float TimerSinceReset{
		get{ return timerSinceReset; }
		set{ timerSinceReset = value;}
	}

	/// <summary>
	/// Level up.
	/// </summary>
	public void CharLevelUp ()
	{
		charLevel++;
		Serialize ();
	}
	
	/// <summary>
	/// Characters the level up.
	/// </summary>
	/// <param name="type">Type.</param>
	public void CharLevelUp (CharLevelUpType type)
	{
		// HP and SPEED also report an achievement to QuestManager. POTIONMAX clears the
		// scene-change potion flag and then invokes OnChange after the level is raised, so a
		// subscriber reading PotionLevel sees the new value. A type not listed in the switch
		// changes nothing.
		switch (type)
		{
			case CharLevelUpType.HP:
				hpLevel++;
				DataManager<QuestManager>.Instance.Notify(AchievementType.LevelUpHP);
				Serialize ();
				break;
				
			case CharLevelUpType.SPEED:
				speedLevel++;
				DataManager<QuestManager>.Instance.Notify(AchievementType.LevelUpSpeed);
				Serialize ();
				break;
				
			case CharLevelUpType.SALEBONUS:
				saleBonusLevel++;
				Serialize ();
				break;
				
			case CharLevelUpType.POTIONMAX:
				potionLevel++;
			isSceneChangePotion = false;
			onChage ();
				Serialize ();
				break;
		}
	}

	/// <summary>
	/// Takes the hp, speed, sale-bonus and potion levels and the nickname from the server.
	/// charLevel and expandLevel stay as they were, and nothing is serialized or announced through
	/// OnChange.
	/// </summary>
	public void SetData (UserNetData userData)
	{
		hpLevel = userData.hp_level;
		speedLevel = userData.speed_level;
		nickname = userData.nickname;
		saleBonusLevel = userData.sale_bonus_level;
		potionLevel = userData.potion_storage_level;
	}
}
