// Stand-in for the game server: stages (start, end with its rewards, hero level-up) and the tomb
// (enter, difficulty, floors, daily reset).
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        const int MaxStageLevel = 3;
        /// <summary>Artifact functions (tb_artifactlist.iFuction) that act on a stage's result.</summary>
        const int FunctionBonusItem = 8, FunctionBonusGold = 9;

        StartGameResPacket StartGame(GatewayRequest r)
        {
            int stageId = r.DataAs<StartGameReqData>().stageId;
            StageInfoTableInfo info = Tables.Stage(stageId);
            StageRecord stage = Record.Stage(stageId);
            if (info == null) throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown stage");
            if (stage == null || stage.Locked) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "stage not open");
            Recharge();
            Require(Potion, info.iEnergy);

            SpendAsset(Potion, info.iEnergy);
            return new StartGameResPacket
            {
                returnData = new StartGameResData
                {
                    hp = BaseHp,
                    speed = BaseSpeed,
                    equippedArtifactGroup = EquippedArtifacts(),
                    remainingPotionData = AssetData(Potion),
                },
            };
        }

        EndGameResPacket EndGame(GatewayRequest r)
        {
            EndGameReqData req = r.DataAs<EndGameReqData>();
            // The pause menu's exit ends a tomb floor this way too: a quit, nothing to grant.
            if (req.result != 1 && Tables.Tomb(req.stageId) != null)
                return new EndGameResPacket { returnData = new EndGameResData { reward = new ClearReward[0] } };
            StageInfoTableInfo info = Tables.Stage(req.stageId);
            StageRecord stage = Record.Stage(req.stageId);
            if (info == null) throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown stage");
            if (stage == null || stage.Locked) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "stage not open");

            EndGameResData data = new EndGameResData { reward = new ClearReward[0] };
            if (req.result != 1) return new EndGameResPacket { returnData = data };

            stage.ClearCount++;
            stage.QuestClearCount++;
            int index = Tables.Stages.IndexOf(info);
            if (index + 1 < Tables.Stages.Count) OpenStage(Record, Tables.Stages[index + 1]);
            if (info.iFirstArtifactSlotOn == 1 && Record.Slots[0].Locked)
            {
                Record.Slots[0].Locked = false;
                Record.Slots[3].Locked = false;
            }

            data.clearedStageId = info.idNum;
            data.rewardGold = info.clearRewardGold;
            data.bonusRewardGold = (int)Math.Truncate(info.clearRewardGold * SetFigure(FunctionBonusGold, false) / 100);
            Grant(Gold, data.rewardGold + data.bonusRewardGold);

            // Items only while the inventory has room, as the client shows them.
            if (InventoryCount < InventoryMax)
            {
                Dictionary<int, int> items = new Dictionary<int, int>();
                for (int level = 1; level <= Math.Min(stage.Level, MaxStageLevel); level++)
                {
                    int id = RewardItemOf(info, level);
                    if (id == 0) continue;
                    items[id] = (items.ContainsKey(id) ? items[id] : 0) + 1;
                }
                List<ClearReward> rewards = new List<ClearReward>();
                foreach (KeyValuePair<int, int> item in items)
                    rewards.Add(new ClearReward { item_id = item.Key, item_count = item.Value, item_uid = (int)Grant(item.Key, item.Value) });
                data.reward = rewards.ToArray();

                if (items.Count > 0 && random.Next(1, 100) <= (int)SetFigure(FunctionBonusItem, false))
                {
                    int id = items.Keys.ElementAt(random.Next(items.Count));
                    data.bonusRewardItem = new ClearReward { item_id = id, item_count = 1, item_uid = (int)Grant(id, 1) };
                }
            }
            return new EndGameResPacket { returnData = data };
        }

        static int RewardItemOf(StageInfoTableInfo info, int level)
        {
            switch (level)
            {
                case 1: return info.iRewItemType1;
                case 2: return info.iRewItemType2;
                case 3: return info.iRewItemType3;
            }
            return 0;
        }

        UpgradeStageResPacket UpgradeStage(GatewayRequest r)
        {
            int stageId = r.DataAs<UpgradeStageReqData>().stageId;
            StageInfoTableInfo info = Tables.Stage(stageId);
            StageRecord stage = Record.Stage(stageId);
            if (info == null) throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown stage");
            if (stage == null || stage.ClearCount == 0) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "stage not cleared");
            if (stage.Level >= MaxStageLevel) throw Fail(NetErrorCode.ALREADY_MAX_LEVEL, "max level");
            int stars = stage.Level == 1 ? info.iToLvUpPoint1 : info.iToLvUpPoint2;
            int item = stage.Level == 1 ? info.iToLvUpItem1 : info.iToLvUpItem2;
            Require(Star, stars);
            if (item != 0) Require(item, 1);

            SpendAsset(Star, stars);
            InventoryNetData used = new InventoryNetData { item_id = item };
            if (item != 0)
            {
                if (IsAsset(item)) SpendAsset(item, 1);
                else used = SpendItem(item, 1).First();
            }
            stage.Level++;
            stage.QuestLevelUp++;
            return new UpgradeStageResPacket
            {
                returnData = new UpgradeStageResData
                {
                    usedItem = used,
                    usedAssetData = new UsedAssetNetData { id = Star, count = stars },
                    stageData = StageData(stage),
                },
            };
        }

        // ---- tomb --------------------------------------------------------------------------

        List<TombInfoTableInfo> TombFloors(int difficulty)
        {
            return Tables.Tombs.Where(t => t.stageNum == difficulty).ToList();
        }

        /// <summary>The tomb opens with a cleared stage that has iTombModeOn.</summary>
        void RequireTombOpen()
        {
            bool open = Tables.Stages.Any(s => s.iTombModeOn == 1 && Record.Stage(s.idNum) != null && Record.Stage(s.idNum).ClearCount > 0);
            if (!open) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "tomb not open");
        }

        EnterTombResPacket EnterTomb(GatewayRequest r)
        {
            RequireTombOpen();
            TombReset();
            return new EnterTombResPacket { returnData = new EnterTombResData { currentTombData = TombData(), remainingTombResetTimestamp = TombResetSeconds } };
        }

        SelectTombLevelResPacket SelectTombLevel(GatewayRequest r)
        {
            int level = r.DataAs<SelectTombReqData>().tombLevel;
            RequireTombOpen();
            TombReset();
            TombRecord t = Record.Tomb;
            if (TombFloors(level).Count == 0) throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown difficulty");
            if (level > t.FinalLevel) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "difficulty not open");

            // The run starts on the difficulty's first floor (the client opens the floor at tomb_id).
            t.CurrentLevel = level;
            t.TombId = TombFloors(level)[0].idNum;
            t.Cleared = false;
            return new SelectTombLevelResPacket { returnData = new SelectTombLevelResData { selectedTombData = TombData() } };
        }

        /// <summary>The index of the furthest floor open in the current difficulty.</summary>
        int TombFrontier(List<TombInfoTableInfo> floors)
        {
            TombRecord t = Record.Tomb;
            int reached = floors.FindIndex(f => f.idNum == t.TombId);
            if (reached < 0) return 0;
            return t.Cleared ? Math.Min(reached + 1, floors.Count - 1) : reached;
        }

        StartTombGameResPacket StartTombGame(GatewayRequest r)
        {
            StartTombGameReqData req = r.DataAs<StartTombGameReqData>();
            RequireTombOpen();
            TombReset();
            TombRecord t = Record.Tomb;
            List<TombInfoTableInfo> floors = TombFloors(t.CurrentLevel);
            int index = floors.FindIndex(f => f.idNum == req.tombId);
            // After a reset (or on a floor not yet open) the run can't go on.
            if (t.CurrentLevel == 0 || index < 0 || index > TombFrontier(floors))
                throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "floor not open");
            TombInfoTableInfo floor = floors[index];
            int asset = req.assetType == Crystal ? Crystal : TombTicket;
            int price = asset == Crystal ? Tables.SysCommon.CrystalForThombMode : floor.iTicket;
            Recharge();
            Require(asset, price);

            SpendAsset(asset, price);
            return new StartTombGameResPacket
            {
                returnData = new StartTombGameResData
                {
                    startTombId = floor.idNum,
                    remainingAssetData = AssetData(asset),
                    hp = BaseHp,
                    speed = BaseSpeed,
                    equippedArtifactGroup = EquippedArtifacts(),
                },
            };
        }

        EndTombGameResPacket EndTombGame(GatewayRequest r)
        {
            EndTombGameReqData req = r.DataAs<EndTombGameReqData>();
            TombReset();
            TombRecord t = Record.Tomb;
            List<TombInfoTableInfo> floors = TombFloors(t.CurrentLevel);
            int index = floors.FindIndex(f => f.idNum == req.tombId);
            if (t.CurrentLevel == 0 || index < 0 || index > TombFrontier(floors))
                throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "floor not open");

            EndTombGameResData data = new EndTombGameResData();
            if (req.result == 1)
            {
                TombInfoTableInfo floor = floors[index];
                data.clearedTombId = floor.idNum;
                int reached = floors.FindIndex(f => f.idNum == t.TombId);
                if (index >= reached)
                {
                    t.TombId = floor.idNum;
                    t.Cleared = true;
                }
                if (index == floors.Count - 1 && t.FinalLevel <= t.CurrentLevel && TombFloors(t.CurrentLevel + 1).Count > 0)
                    t.FinalLevel = t.CurrentLevel + 1;
                if (Record.FirstClearedTombs.Add(floor.idNum) && floor.iRewItemType != 0 && floor.iRewItemAmt > 0)
                {
                    Grant(floor.iRewItemType, floor.iRewItemAmt);
                    data.firstClearAssetData = new AssetNetData { id = floor.iRewItemType, count = floor.iRewItemAmt };
                }
                data.stageClearGold = floor.iClrRwGold;
                Grant(Gold, floor.iClrRwGold);
            }
            data.remainingTombResetTimestamp = TombResetSeconds;
            return new EndTombGameResPacket { returnData = data };
        }
    }
}
