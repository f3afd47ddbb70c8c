using UnityEngine;
using System;
using System.Collections.Generic;
using RENLAVO.Language;
using RENLAVO.Table;

/// <summary>
/// 캐릭터 컨트롤러
/// </summary>
public class CharController  {
    /// <summary>
    /// 캐릭턴의 데이터를 가지고 있는 매니져
    /// </summary>
    private CharManager charManager = DataManager<CharManager>.Instance;
    
    /// <summary>
    /// 캐릭터 레밸에 대한 정보를 가지고 있는 테이블
    /// </summary>
    private CharLevelTableLoader charLevelTableLoader = TableLoader<CharLevelTableLoader, CharLevelTableInfo>.Instance;

    /// <summary>
    /// 인벤토리 매니져
    /// </summary>
    private InventoryManager inventoryManager = DataManager<InventoryManager>.Instance;

    /// <summary>
    /// 닉네임 오류 체크용
    /// </summary>
    private TextBan textBan;

    /// <summary>
    /// 캐릭터 UI데이터를 얻어오다.
    /// </summary>
    /// <returns></returns>
    public CharUIData GetCharUIData() {        
        // The UI data uses the overall Level row, not any of the per-stat levels.
        return new CharUIData(charLevelTableLoader.GetInfo(Level));
    }

    private Action<bool> OnCompleteCallback;

    /// <summary>
    /// 업글을 했을 때 보여주는 팝업
    /// </summary>
    private Action<int, CharLevelUpType> OnUpgradeCompletePopup = (s, t) => { };

    /// <summary>
    /// 닉네임 생성 테스크
    /// </summary>
    /// <param name="text"></param>
    public void MakeNickname(string text, Action<DDError> onComplete) {

        // TextBan is created lazily on the first nickname request and then reused.
        if (textBan == null) {
            textBan = new TextBan();
        }

        // The ban check runs before either branch, so a banned name never reaches the server or
        // CreateNickname.
        if (textBan.Check(text)) {
            onComplete(DDError.NicknameBan);
            return;
        }

        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON) {
            MakeNicknameTask(text, (e) => {
                onComplete(e);
            });
        } else {
            // In offline mode, a false from CreateNickname is reported as NicknameNull.
            if (charManager.CreateNickname(text)) {
                onComplete(DDError.Success);
            } else {
                onComplete(DDError.NicknameNull);
            }
        }


        
    }
    /// <summary>
    /// 델리게이트를 추가한다.
    /// </summary>
    /// <param name="action"></param>
    public void SetOnChange(CharManager.CharDelegate action) {
        charManager.OnChange += action;
    }
    /// <summary>
    /// 델리게이트를 삭제한다.
    /// </summary>
    /// <param name="action"></param>
    public void RemoveOnChange(CharManager.CharDelegate action) {
        charManager.OnChange -= action;
    }


    /// <summary>
    /// 캐릭터 레벨
    /// </summary>
    public int Level {
        get {
            return charManager.Level;
        }
    }
    /// <summary>
    /// 캐릭터 HP레벨
    /// </summary>
    public int HPLevel {
        get {
            return charManager.HPLevel;
        }
    }
    /// <summary>
    /// 캐릭터 Speed레벨
    /// </summary>
    public int SpeedLevel {
        get {
            return charManager.SpeedLevel;
        }
    }
    /// <summary>
    /// 캐릭터 판매 보너스 레벨
    /// </summary>
    public int SaleBonusLevel {
        get {
            return charManager.SaleBonusLevel;
        }
    }
    /// <summary>
    /// 캐릭터 포션 레벨
    /// </summary>
    public int PotionLevel {
        get {
            return charManager.PotionLevel;
        }
    }
    /// <summary>
    /// 캐릭터 가방확장 레벨
    /// </summary>
    public int ExpandLevel {
        get {
            return charManager.ExpandLevel;
        }
    }


    /// <summary>
    /// 현재 캐릭터의 HP
    /// </summary>
    public int HP {
        get {
            // Each stat reads its own column from the table row at that stat's own level.
            return charLevelTableLoader.GetInfo(HPLevel).hp;
        }
    }
    /// <summary>
    /// 현재 캐릭터 이동속도
    /// </summary>
    public float Speed {
        get {
            return charLevelTableLoader.GetInfo(SpeedLevel).spd;
        }
    }
    /// <summary>
    /// 현재 캐릭터 판매 보너스
    /// </summary>
    public float SaleBonus {
        get {
            return charLevelTableLoader.GetInfo(SaleBonusLevel).saleBonus;
        }
    }
    /// <summary>
    /// 현재 캐릭터 포션 개수
    /// </summary>
    public int Potion {
        get {
            return charLevelTableLoader.GetInfo(PotionLevel).potion;
        }
    }


    /// <summary>
    /// 현재 캐릭터 이동속도 업그레이드 비용
    /// </summary>
    public int SpeedLvUpGold {
        get {
            // The cost is stored on the row of the current level. A value of 0 means no further
            // upgrade.
            return charLevelTableLoader.GetInfo(SpeedLevel).spdLvUpAmt;
        }
    }
    /// <summary>
    /// 현재 캐릭터 HP 업그레이드 비용
    /// </summary>
    public int hpLvUpGold {
        get {
            return charLevelTableLoader.GetInfo(HPLevel).hpLvUpAmt;
        }
    }
    /// <summary>
    /// 현재 캐릭터 포션 업그레이드 비용
    /// </summary>
    public int PotionLvUpGold {
        get {
            return charLevelTableLoader.GetInfo(PotionLevel).potionLvUpAmt;
        }
    }
    /// <summary>
    /// 현재 캐릭터 판매보너스 업그레이드 비용
    /// </summary>
    public int SaleBonusLvUpGold {
        get {
            return charLevelTableLoader.GetInfo(SaleBonusLevel).saleBonusLvUpAmt;
        }
    }


    /// <summary>
    /// 다음 Energy가 충전되는 시간(초단위)
    /// </summary>
    public int NextChargeEnergySeconds {
        get {
            return charManager.NextChargeEnergySeconds;
        }
    }
    /// <summary>
    /// 다음 Ticket이 충전되는 시간(초단위)
    /// </summary>
    public int NextChargeTicketSeconds {
        get {
            return charManager.NextChargeTicketSeconds;
        }
    }
    /// <summary>
    /// 다음 GiftBoxTicket이 충전되는 시간(초단위)
    /// </summary>
    public int NextChargeGiftBoxTicketSeconds {
        get {
            return charManager.NextChargeGiftBoxTicketSeconds;
        }
    }
    /// <summary>
    /// 다음 감성박스까지의 시간(초단위)
    /// </summary>
    public int NextHumbleBoxRemainSec {
        get {
            return charManager.NextHumbleBoxRemainSeconds;
        }
    }

    /// <summary>
    /// 다른 씬으로 넘어가기 시작한 시간
    /// </summary>
    public float SceneChangeStartTime {
        get {
            return charManager.SceneChangeStartTime;
        }
    }
    /// <summary>
    /// 포션이 다른씬으로 넘어가거나 다시 시작할 때 충전되어야 할 정보
    /// </summary>
    public bool IsSceneChangePotion {
        get {
            return charManager.IsSceneChangePotion;
        }
    }
    /// <summary>
    /// 티켓이 다른씬으로 넘어가거나 다시 시작할 때 충전되어야 할 정보
    /// </summary>
    public bool IsSceneChangeTicket {
        get {
            return charManager.IsSceneChangeTicket;
        }
    }
    /// <summary>
    /// 리셋하고 있는 타이머
    /// </summary>
    public float TimerSinceReset {
        get {
            return charManager.TimerSinceReset;
        }
    }

    /// <summary>
    /// 캐릭터 닉네임
    /// </summary>
    public string Nickname {
        get {
            return charManager.Nickname;
        }
    }


    /// <summary>
    /// 유저의 Profile Image
    /// </summary>
    public static string ProfileImage {
        get; set;

    }

    /// <summary>
    /// 현재 데일리리워드 중
    /// </summary>
    public bool IsDailyReward {
        get {
            return charManager.IsDailyReward;
        }
    }


    /// <summary>
    /// 해당 레벨에 해당하는 타입의 Stat을 얻어옴
    /// </summary>
    /// <param name="level"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public float GetStat(int level, CharLevelUpType type) {
        switch (type) {
            case CharLevelUpType.HP:
                return charLevelTableLoader.GetInfo(level).hp;
            case CharLevelUpType.SPEED:
                return charLevelTableLoader.GetInfo(level).spd;
            case CharLevelUpType.SALEBONUS:
                return charLevelTableLoader.GetInfo(level).saleBonus;
            case CharLevelUpType.POTIONMAX:
                return charLevelTableLoader.GetInfo(level).potion;
        }

        // Types not listed give a stat of 0.
        return 0;
    }
    /// <summary>
    /// 해당 타입에 해당하는 Stat의 다음 레벨 비용을 가져옴(비용이 필요없으면 0)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public int GetLevelUpGold(CharLevelUpType type) {
        switch (type) {
            case CharLevelUpType.HP:
                return hpLvUpGold;
            case CharLevelUpType.SPEED:
                return SpeedLvUpGold;
            case CharLevelUpType.SALEBONUS:
                return SaleBonusLvUpGold;
            case CharLevelUpType.POTIONMAX:
                return PotionLvUpGold;
        }
        // Types not listed give a cost of 0, which CharPossibleLevelUp reads as max level.
        return 0;
    }


    /// <summary>
    /// 해당 타입에 해당하는 Stat을 업그레이드 할 수 있는지 판단(불가능한 경우 그 원인을 리턴)
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public DDError CharPossibleLevelUp(CharLevelUpType type) {

        //최대 레벨 체크
        if (GetLevelUpGold(type) == 0) {
            // A level-up cost of 0 is read as max level. An unlisted type also gets a cost of 0
            // from GetLevelUpGold, so it reports MaxLevel as well.
            DDDebug.Log("MaxLevel");
            return DDError.MaxLevel;
        }

        // The required item is id 101, and its amount is the cost for the stat's current level.
        // The cost is looked up again here rather than reused from the check above.
        ItemData itemData = ItemFactory.Create(101, GetLevelUpGold(type));
       

        //재화 체크
        if (!inventoryManager.IsEnough(itemData)) {
            return DDError.NotEnoughCurrency;
        }


        return DDError.Success;
    }
    /// <summary>
    /// 해당 타입에 해당하는 Stat의 Upgrade 화면을 위한 UI DATA
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public CharUpGradeUIData GetUpgradeUIData(CharLevelUpType type) {

        switch (type) {
            case CharLevelUpType.HP:
                // Each case pairs the current row with GetNextInfo for that stat's level.
                return new CharUpGradeUIData(charLevelTableLoader.GetInfo(HPLevel), charLevelTableLoader.GetNextInfo(HPLevel), CharLevelUpType.HP);
            case CharLevelUpType.SPEED:
                return new CharUpGradeUIData(charLevelTableLoader.GetInfo(SpeedLevel), charLevelTableLoader.GetNextInfo(SpeedLevel), CharLevelUpType.SPEED);
            case CharLevelUpType.SALEBONUS:
                return new CharUpGradeUIData(charLevelTableLoader.GetInfo(SaleBonusLevel), charLevelTableLoader.GetNextInfo(SaleBonusLevel), CharLevelUpType.SALEBONUS);
            case CharLevelUpType.POTIONMAX:
                return new CharUpGradeUIData(charLevelTableLoader.GetInfo(PotionLevel), charLevelTableLoader.GetNextInfo(PotionLevel), CharLevelUpType.POTIONMAX);
        }

        // Types not listed give null, so callers must check the result.
        return null;
    }


    /// <summary>
    /// 유저의 정보를 받아오기 위한 태스크
    /// </summary>
    public void GetUserInfoTask(Action<bool> onCompleteCallback) {
        // Only one pending callback is kept. A second call before the first response overwrites
        // it, so the first caller is never notified.
        OnCompleteCallback = onCompleteCallback;
        GetUserInfoReqPacket packet = new GetUserInfoReqPacket();


        NetTask<GetUserInfoReqPacket, GetUserInfoResPacket> task = new NetTask<GetUserInfoReqPacket, GetUserInfoResPacket>();

        // The result arrives asynchronously through OnGetUserInfoSuccess or OnGetUserInfoFail.
        task.Request(packet, OnGetUserInfoSuccess, OnGetUserInfoFail);
    }

    private void OnGetUserInfoFail(ResponseResult obj) {
        DDDebug.Log(obj);
        
        // Only USER_DATA_NOT_EXIST reports false, which leads to user creation. Every other
        // failure shows an alert and never invokes the stored callback.
        if (obj.code == NetErrorCode.USER_DATA_NOT_EXIST) {
            //유져 생성 UI로
            OnCompleteCallback(false);
        } else {
            NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
        }
        
    }

    private void OnGetUserInfoSuccess(GetUserInfoResPacket obj) {
        DDDebug.Log(obj);
        DDDebug.Log("success : " + obj.returnData.inventoryData);

        // User info must be applied before reporting true, so listeners see the loaded data.
        SetUserInfo(obj);
        OnCompleteCallback(true);
    }

    /// <summary>
    /// 닉네임 생성 태스크(서버 통신)
    /// </summary>
    public void MakeNicknameTask(string nickname, Action<DDError> onCompleteCallback) {

        RegisterNicknameReqPacket packet = new RegisterNicknameReqPacket();

        packet.requestData.nickname = nickname;

        NetTask<RegisterNicknameReqPacket, RegisterNicknameResPacket> task = new NetTask<RegisterNicknameReqPacket, RegisterNicknameResPacket>();

        task.Request(packet, (RegisterNicknameResPacket obj) => {
            DDDebug.Log(obj);

            // The nickname the server returns is stored, not the one that was requested.
            charManager.SetNickname(obj.returnData.registeredNickname);

            onCompleteCallback(DDError.Success);
        }, (ResponseResult res) => {

            // Codes other than NICKNAME_CONDITION and NICKNAME_EXIST all become NicknameNull.
            if (res.code == NetErrorCode.NICKNAME_CONDITION) {
                onCompleteCallback(DDError.NicknameLengthFault);
            } else if (res.code == NetErrorCode.NICKNAME_EXIST) {
                onCompleteCallback(DDError.NicknameDuplicate);
            } else {
                onCompleteCallback(DDError.NicknameNull);
            }
            
        });

    }


    /// <summary>
    /// 포션을 증가시킴
    /// </summary>
    /// <param name="count"></param>
    public void IncreasePotion(int count) {

        // Counts of zero or below are ignored.
        if (count <= 0) {
            return;
        }
        inventoryManager.Add(103, count);
    }
    /// <summary>
    /// 포션 충전
    /// </summary>
    public void IncreaseEnergy(int nextTime) {
        // The timer is reset to the configured potion recovery seconds, then one item 103 is
        // added.
        charManager.NextChargeEnergySeconds = ConfigManager.Instance.Option.potionRecoverySec;

        inventoryManager.Add(103, 1);

    }


    /// <summary>
    /// 티켓 증가시킴
    /// </summary>
    /// <param name="count"></param>
    public void IncreaseTicket(int count) {

        // Counts of zero or below are ignored.
        if (count <= 0) {
            return;
        }

        inventoryManager.Add(105, count);
    }
    /// <summary>
    /// 티켓 충전
    /// </summary>
    public void IncreaseTicketEnergy() {
        // The timer is reset to the configured ticket recovery seconds, then one item 105 is
        // added.
        charManager.NextChargeTicketSeconds = ConfigManager.Instance.Option.ticketRecoverySec;

        inventoryManager.Add(105, 1);

    }

    /// <summary>
    /// 길상선자 티켓 증가
    /// </summary>
    public void IncreaseGiftboxTicket() {
        inventoryManager.Add(301, 1);
    }


    /// <summary>
    /// 포션 쿨타임을 현재로 셋팅
    /// </summary>
    public void SetEnergyChargeSeconds() {
        // A value of 0 marks a potion as chargeable right away.
        charManager.NextChargeEnergySeconds = 0;
    }
    /// <summary>
    /// 포션 쿨타임을 충전 시간으로 셋팅
    /// </summary>
    public int SetNextEnergyChargeSeconds() {
        // The same configured value is stored and returned, so the caller can start its countdown
        // from it.
        int time = ConfigManager.Instance.Option.potionRecoverySec;
        charManager.NextChargeEnergySeconds = time;
        return time;
    }


    /// <summary>
    /// 티켓 쿨타임을 현재로 셋팅
    /// </summary>
    public void SetTicketChargeSeconds() {
        // A value of 0 marks a ticket as chargeable right away.
        charManager.NextChargeTicketSeconds = 0;
    }
    /// <summary>
    /// 티켓 쿨타임을 충전 시간으로 셋팅
    /// </summary>
    public int SetNextTicketChargeSeconds() {
        int time = ConfigManager.Instance.Option.ticketRecoverySec;

        charManager.NextChargeTicketSeconds = time;

        return time;
    }


    /// <summary>
    /// 유저의 정보를 받아오기 위한 테스트 루프용
    /// </summary>
    public void SetUserInfoTestLoop() {
        // These fixed values fill charManager and the inventory without any server call.
        UserNetData userNetData = new UserNetData();
        userNetData.hp_level = 5;
        userNetData.speed_level = 5;
        userNetData.nickname = "DDTestLoop";
        userNetData.sale_bonus_level = 5;
        userNetData.potion_storage_level = 1;
        
        charManager.SetData(userNetData);

        AssetNetData assetNetData = new AssetNetData();
        assetNetData.id = 103;
        assetNetData.count = 10;

        inventoryManager.SetDataTestLoop(assetNetData);

    }


    private void SetUserInfo(GetUserInfoResPacket obj) {
        DataManager<QuestManager>.Instance.SetAchievementData(obj.returnData.stageCountDataGroup);
        // Inventory data is set before the user data. The inventory level is then applied from the
        // same userData that charManager received.
        inventoryManager.SetData(obj.returnData.inventoryData, obj.returnData.assetData, obj.returnData.freeGambleDataGroup);
        charManager.SetData(obj.returnData.userData);
        inventoryManager.SetLevel(obj.returnData.userData.inventory_level);
        DataManager<QuestManager>.Instance.SetMainQuestData(obj.returnData.mainQuestData, obj.returnData.mainQuestRewardDataGroup);

        // Sub-quests are cleared first so this load replaces, rather than adds to, any earlier
        // sub-quest data. The timestamp is cast to int.
        DataManager<QuestManager>.Instance.SubQuestClear();
        DataManager<QuestManager>.Instance.SetSubQuestData(obj.returnData.subQuestDataGroup, obj.returnData.subQuestMemberDataGroup, obj.returnData.subQuestRewardDataGroup, (int)obj.timestamp);
        DataManager<ArtifactManager>.Instance.SetArtifactData(obj.returnData.artifactDataGroup);
        DataManager<ArtifactManager>.Instance.SetArtifactSlotData(obj.returnData.artifactSlotDataGroup);
        DataManager<DungeonManager>.Instance.SetDungeonData(obj.returnData.stageDataGroup, obj.returnData.stageCountDataGroup);
        // The static tomb timestamp is set before the DungeonController is created and given the
        // tomb data.
        DungeonController.GetTombInitTimestamp = obj.returnData.remainingResetTimestamp.tomb_timestamp;
        DungeonController dungeonController = new DungeonController();
        dungeonController.SetTombData(obj.returnData.tombData);
        // The post manager is reset before the posts are re-added one by one, so a reload does not
        // duplicate them.
        DataManager<PostManager>.Instance.Initialize();
        PostController postController = new PostController();
        

        foreach (var item in obj.returnData.postDataGroup) {
            postController.SetPost(item.item_id, item.uid, item.remaining_timestamp, item.item_count, item.message_type);
        }

        //무료 가챠 여부
        if (obj.returnData.freeGambleDataGroup[1].count > 0) {
            DataManager<ShopManager>.Instance.IsFreeTicket = true;
        } else {
            DataManager<ShopManager>.Instance.IsFreeTicket = false;
        }

        if (obj.returnData.receivedDailyEventData != null) {

            // The realtimeSinceStartup value recorded here is the point the server's remaining
            // seconds count from.
            charManager.TimerSinceReset = Time.realtimeSinceStartup;
            int restTime = obj.returnData.receivedDailyEventData.remainingTimestamp;
            charManager.DailyRewardNumber = obj.returnData.receivedDailyEventData.day_number;
            charManager.DailyRewardRemainSeconds = obj.returnData.receivedDailyEventData.remainingTimestamp;
            // The flag is set only when daily event data exists. Otherwise it is cleared.
            charManager.IsDailyReward = true;
            
        } else {
            charManager.IsDailyReward = false;
            
        }

    }

    /// <summary>
    /// 업그레이드 완료시 불리는 델리게이트를 등록한다.
    /// </summary>
    /// <param name="upgradeComplete"></param>
    public void UpgradeMerchat(Action<int, CharLevelUpType> upgradeComplete, CharLevelUpType type) {
        // Each call replaces the stored popup callback. The online result uses whichever callback
        // was set most recently.
        OnUpgradeCompletePopup = upgradeComplete;

       

        if (ConfigManager.Instance.m_eNetWorkMode == ConfigManager.SWITCH.ON) {

            UpgradeMerchantTask(type);
            

        } else {
            // There is no balance check in this offline path, so callers are expected to get
            // Success from CharPossibleLevelUp first. The cost is removed before CharLevelUp
            // because the cost getter reads the current level. After the level-up, the level
            // getters return the new level, and that is what the popup receives.
            ItemData itemData = ItemFactory.Create(101, GetLevelUpGold(type));
            inventoryManager.Remove(itemData);
           charManager.CharLevelUp(type);
            switch (type) {
            case CharLevelUpType.HP:
                OnUpgradeCompletePopup(HPLevel, type);
                break;
            case CharLevelUpType.SPEED:
                OnUpgradeCompletePopup(SpeedLevel, type);
                break;
            case CharLevelUpType.SALEBONUS:
                OnUpgradeCompletePopup(SaleBonusLevel, type);
                break;
            case CharLevelUpType.POTIONMAX:
                OnUpgradeCompletePopup(PotionLevel, type);
                break;
            }
            
        }
        
    }

    /// <summary>
    /// 업그레이드 완료 시 서버에 요청하는 태스크 
    /// </summary>
    public void UpgradeMerchantTask(CharLevelUpType type) {
        UpgradeMerchantReqPacket packet = new UpgradeMerchantReqPacket();

        var requestData = packet.requestData;

        requestData.type = (int)type;

        NetTask<UpgradeMerchantReqPacket, UpgradeMerchantResPacket> task = new NetTask<UpgradeMerchantReqPacket, UpgradeMerchantResPacket>();

        task.Request(packet, OnSuccess, OnFail);

    }

    /// <summary>
    /// The server decides the spent asset, the stat type and the new level, so the local cost table
    /// is not used here.
    /// </summary>
    private void OnSuccess(UpgradeMerchantResPacket obj) {
        DDDebug.Log("charlevel  : " + obj.returnData.abilityLevel);
        ItemData itemData = ItemFactory.Create(obj.returnData.usedAssetData.id, obj.returnData.usedAssetData.count);
        inventoryManager.Remove(itemData);
        charManager.CharLevelUp((CharLevelUpType)obj.returnData.merchantAbilityType);
        // The level shown is the server's abilityLevel, not the local level after CharLevelUp.
        OnUpgradeCompletePopup(obj.returnData.abilityLevel, (CharLevelUpType)obj.returnData.merchantAbilityType);
        DDDebug.Log(obj);
    }
    /// <summary>
    /// On failure only an alert is shown. The level stays unchanged and the upgrade popup is not
    /// invoked.
    /// </summary>
    private void OnFail(ResponseResult obj) {
        DDDebug.Log(obj);
        NetworkAlertPopUp.Create("Prefab/ScenePrefab/Common/UINetworkAlertPopup", obj.msg, obj.code);
    }

}
