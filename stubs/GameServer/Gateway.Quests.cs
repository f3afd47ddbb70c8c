// Stand-in for the game server: the main quest line (tb_mainquest, rewards drawn from
// tb_rewardtable) and the visitors' sub-quests (tb_subquestgroup, tb_subquestmember, slots from
// tb_subquestslot).
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        /// <summary>Makes a main quest current: its rewards are drawn and its counters start from 0.</summary>
        void StartMainQuest(PlayerRecord p, MainQuestTableInfo quest)
        {
            p.MainQuestId = quest.IDNum;
            p.MainQuestCleared = false;
            p.MainQuestRewards.Clear();
            foreach (int rewardId in quest.questReward)
            {
                // A 0 ends the reward list, as the client reads it.
                if (rewardId == 0) break;
                ItemPossInfo drawn = DrawReward(rewardId);
                if (drawn != null) p.MainQuestRewards.Add(new RewardRoll { Uid = p.NewUid(), ItemId = drawn.idNum, Count = drawn.count });
            }
            p.QuestHpLevelUp = 0;
            p.QuestSpeedLevelUp = 0;
            foreach (StageRecord s in p.Stages)
            {
                s.QuestClearCount = 0;
                s.QuestLevelUp = 0;
            }
        }

        MainQuestNetData MainQuestData()
        {
            return new MainQuestNetData { quest_id = Record.MainQuestId, cleared = Record.MainQuestCleared ? 1 : 0 };
        }

        MainQuestRewardNetData[] MainQuestRewardData()
        {
            return Record.MainQuestRewards.Select(r => new MainQuestRewardNetData { uid = r.Uid, mainQuest_id = Record.MainQuestId, reward_type = r.ItemId, reward_count = r.Count }).ToArray();
        }

        ClearMainQuestResPacket ClearMainQuest(GatewayRequest r)
        {
            int questId = r.DataAs<ClearMainQuestReqData>().mainQuestId;
            PlayerRecord p = Record;
            MainQuestTableInfo quest = Tables.MainQuest(p.MainQuestId);
            if (quest == null || p.MainQuestCleared || questId != p.MainQuestId)
                throw Fail(NetErrorCode.INVALID_REQUEST, "not the current main quest");
            // Requested items are handed over; the other requests are the client's to count.
            MainQuestInfo[] items = quest.questRequest.Where(q => q != null && q.questType == QuestType.RequestItem && q.requestID != 0).ToArray();
            foreach (MainQuestInfo q in items) Require(q.requestID, q.requestValue);

            foreach (MainQuestInfo q in items)
            {
                if (IsAsset(q.requestID)) SpendAsset(q.requestID, q.requestValue);
                else SpendItem(q.requestID, q.requestValue);
            }
            List<RewardRoll> rewards = p.MainQuestRewards.ToList();
            foreach (RewardRoll reward in rewards) Grant(reward.ItemId, reward.Count);

            MainQuestTableInfo next = Tables.MainQuestByOrder(quest.iOrder + 1);
            if (next != null) StartMainQuest(p, next);
            else
            {
                p.MainQuestCleared = true;
                p.MainQuestRewards.Clear();
            }

            RewardRoll first = rewards.FirstOrDefault();
            return new ClearMainQuestResPacket
            {
                returnData = new ClearMainQuestResData
                {
                    mainQuestId = questId,
                    mainQuestRewardDataGroup = first == null ? null : new MainQuestReward { id = first.ItemId, count = first.Count },
                },
            };
        }

        GetMainQuestResPacket GetMainQuest(GatewayRequest r)
        {
            return new GetMainQuestResPacket { returnData = new GetMainQuestResData { mainQuestData = MainQuestData(), mainQuestRewardDataGroup = MainQuestRewardData() } };
        }

        // ---- sub-quests --------------------------------------------------------------------

        SubQuestNetData SubQuestData(SubQuestRecord q)
        {
            return new SubQuestNetData { uid = q.Uid, quest_id = q.QuestId, state = q.State, state_timestamp = (int)q.StateTimestamp };
        }

        IEnumerable<SubQuestMemberNetData> MemberData(SubQuestRecord q)
        {
            return q.Members.Select(m => new SubQuestMemberNetData { id = m.Id, cleared = m.Cleared ? 1 : 0 });
        }

        IEnumerable<SubQuestRewardNetData> RewardData(SubQuestRecord q)
        {
            return q.Members.SelectMany(m => m.Rewards.Select(w => new SubQuestRewardNetData { uid = w.Uid, subquest_member_id = m.Id, reward_type = w.ItemId, reward_count = w.Count }));
        }

        /// <summary>A reward column: a tb_rewardtable id is drawn, an item or artifact id gives one.</summary>
        RewardRoll RollReward(int id)
        {
            if (id == 0) return null;
            ItemPossInfo drawn = DrawReward(id);
            if (drawn != null) return new RewardRoll { Uid = Record.NewUid(), ItemId = drawn.idNum, Count = drawn.count };
            if (Tables.Item(id) != null || IsArtifact(id)) return new RewardRoll { Uid = Record.NewUid(), ItemId = id, Count = 1 };
            return null;
        }

        /// <summary>A new sub-quest for the last cleared stage, one the record doesn't hold if it can; null when none fits.</summary>
        SubQuestRecord NewSubQuest()
        {
            int stage = LastClearedStage;
            List<SubQuestGroupInfo> fitting = Tables.SubQuestGroups.Values.Where(g => g.iMinStageLevel <= stage && g.iMaxStageLevel >= stage).ToList();
            if (fitting.Count == 0) return null;
            List<SubQuestGroupInfo> fresh = fitting.Where(g => Record.SubQuests.All(q => q.QuestId != g.IDNum)).ToList();
            SubQuestGroupInfo group = (fresh.Count > 0 ? fresh : fitting)[random.Next(fresh.Count > 0 ? fresh.Count : fitting.Count)];

            SubQuestRecord quest = new SubQuestRecord { Uid = (int)Record.NewUid(), QuestId = group.IDNum, State = 1, StateTimestamp = NowSeconds };
            foreach (int memberId in group.subQuests)
            {
                // A 0 ends the member list, as the client reads it.
                if (memberId == 0) break;
                SubQuestMemberRecord member = new SubQuestMemberRecord { Id = memberId };
                SubQuestMemberInfo info;
                if (Tables.SubQuestMembers.TryGetValue(memberId, out info))
                {
                    foreach (int rewardId in info.rewIDNum)
                    {
                        RewardRoll roll = RollReward(rewardId);
                        if (roll != null && roll.Count > 0) member.Rewards.Add(roll);
                    }
                }
                quest.Members.Add(member);
            }
            if (quest.Members.Count == 0) return null;
            return quest;
        }

        GetSubQuestDataResPacket GetSubQuest(GatewayRequest r)
        {
            GetSubQuestDataReqData req = r.DataAs<GetSubQuestDataReqData>();
            PlayerRecord p = Record;
            GetSubQuestDataResData data = new GetSubQuestDataResData
            {
                subQuestMemberDataGroup = new SubQuestMemberNetData[0],
                subQuestRewardDataGroup = new SubQuestRewardNetData[0],
            };
            if (req.type == (int)SubQuestGetType.ClearQuest)
            {
                SubQuestRecord old = p.SubQuest(req.subQuestUid);
                if (old != null)
                {
                    p.SubQuests.Remove(old);
                    data.canceledSubQuestData = SubQuestData(old);
                }
            }
            if (p.SubQuests.Count < Tables.SubQuestSlotCount(LastClearedStage))
            {
                SubQuestRecord quest = NewSubQuest();
                if (quest != null)
                {
                    p.SubQuests.Add(quest);
                    data.subQuestData = SubQuestData(quest);
                    data.subQuestMemberDataGroup = MemberData(quest).ToArray();
                    data.subQuestRewardDataGroup = RewardData(quest).ToArray();
                }
            }
            return new GetSubQuestDataResPacket { returnData = data };
        }

        ClearSubQuestResPacket ClearSubQuest(GatewayRequest r)
        {
            ClearSubQuestReqData req = r.DataAs<ClearSubQuestReqData>();
            SubQuestRecord quest = Record.SubQuest(req.subQuestUid);
            if (quest == null || quest.State != 1) throw Fail(NetErrorCode.INVALID_REQUEST, "no such sub-quest in play");
            SubQuestMemberRecord member = quest.Members.FirstOrDefault(m => !m.Cleared);
            if (member == null || member.Id != req.subQuestMemberId) throw Fail(NetErrorCode.INVALID_REQUEST, "not the current visitor");
            SubQuestMemberInfo info;
            Tables.SubQuestMembers.TryGetValue(member.Id, out info);
            ItemInfo request = info != null ? info.requestItems : null;
            bool asks = request != null && request.idNum != 0 && request.count > 0;
            if (asks) Require(request.idNum, request.count);

            List<InventoryNetData> used = new List<InventoryNetData>();
            if (asks)
            {
                if (IsAsset(request.idNum))
                {
                    SpendAsset(request.idNum, request.count);
                    used.Add(new InventoryNetData { item_uid = request.idNum, item_id = request.idNum, item_count = request.count });
                }
                else used.AddRange(SpendItem(request.idNum, request.count));
            }
            List<RewardNetData> rewards = new List<RewardNetData>();
            foreach (RewardRoll roll in member.Rewards)
                rewards.Add(new RewardNetData { type = roll.ItemId, count = roll.Count, item_uid = (int)Grant(roll.ItemId, roll.Count) });
            member.Cleared = true;

            bool all = quest.Members.All(m => m.Cleared);
            if (all)
            {
                quest.State = 2;
                quest.StateTimestamp = NowSeconds;
                SubQuestGroupInfo group;
                if (Tables.SubQuestGroups.TryGetValue(quest.QuestId, out group) && group.iSuccessPoint > 0)
                {
                    // Success points are paid in stars.
                    Grant(GameItemType.ITEM_SUC, group.iSuccessPoint);
                    rewards.Add(new RewardNetData { type = GameItemType.ITEM_SUC, count = group.iSuccessPoint });
                }
            }
            return new ClearSubQuestResPacket
            {
                returnData = new ClearSubQuestResData
                {
                    clearedSubQuestMemberData = new ClearedSubQuestMemberNetData { id = member.Id, cleared = 1 },
                    removedSubQuestRewardUidGroup = member.Rewards.Select(w => (int)w.Uid).ToArray(),
                    rewardGroup = rewards.ToArray(),
                    usedItemGroup = used.ToArray(),
                    isAllSubQuestClear = all ? 1 : 0,
                },
            };
        }

        CancelSubQuestResPacket CancelSubQuest(GatewayRequest r)
        {
            CancelSubQuestReqData req = r.DataAs<CancelSubQuestReqData>();
            SubQuestRecord quest = Record.SubQuest(req.subQuestUid);
            if (quest == null || quest.State != 1) throw Fail(NetErrorCode.INVALID_REQUEST, "no such sub-quest in play");

            quest.State = 3;
            quest.StateTimestamp = NowSeconds;
            return new CancelSubQuestResPacket
            {
                returnData = new CancelSubQuestResData
                {
                    canceledSubQuestData = new CanceledSubQuestNetData { uid = quest.Uid, quest_id = quest.QuestId, state = quest.State, state_timestamp = (int)quest.StateTimestamp },
                    removedSubQuestMemberIdGroup = quest.Members.Select(m => m.Id).ToArray(),
                    removedSubQuestRewardUidGroup = quest.Members.SelectMany(m => m.Rewards).Select(w => (int)w.Uid).ToArray(),
                },
            };
        }
    }
}
