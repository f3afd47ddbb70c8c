// Stand-in for the game server: CDN info, login, the player's whole record (GetUserInfo) with the
// daily attendance, nicknames, the account look-up and the developer grant.
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        /// <summary>Seconds a session lasts.</summary>
        public int SessionExpireSeconds = 3600;
        /// <summary>Days a mail stays in the mailbox.</summary>
        public int MailDays = 30;
        /// <summary>Nickname length the server accepts.</summary>
        public int NicknameMinLength = 2, NicknameMaxLength = 12;

        const int AttendanceMessage = (int)PostType.ATTEND;

        GetCdnInfoResPacket GetCdnInfo(GatewayRequest r)
        {
            return new GetCdnInfoResPacket { returnData = new GetCdnInfoResData { url = CdnUrl(), version = CdnVersion() } };
        }

        LoginResPacket Login(GatewayRequest r)
        {
            Record.SessionKey = Guid.NewGuid().ToString("N");
            LoginResPacket res = new LoginResPacket
            {
                returnData = new LoginResData
                {
                    userUid = Record.UserUid,
                    sessionKey = Record.SessionKey,
                    sessionExpire = SessionExpireSeconds,
                    isExistingNickname = string.IsNullOrEmpty(Record.Nickname) ? 0 : 1,
                },
            };
            res.userUid = Record.UserUid;
            res.sessionKey = Record.SessionKey;
            return res;
        }

        GetUserInfoResPacket GetUserInfo(GatewayRequest r)
        {
            Recharge();
            TombReset();
            PlayerRecord p = Record;
            DateTime now = Now;

            // The first GetUserInfo of a day answers the attendance; RefreshPost then mails its reward.
            ReceivedDailyEventData daily = null;
            if (Tables.DailyRewards.Count > 0 && (p.AttendanceDate == null || p.AttendanceDate.Value < now.Date))
            {
                p.AttendanceDate = now.Date;
                p.AttendanceDay = p.AttendanceDay % Tables.DailyRewards.Count + 1;
                p.PendingAttendanceDay = p.AttendanceDay;
                daily = new ReceivedDailyEventData { day_number = p.AttendanceDay, remainingTimestamp = SecondsUntil(NextDay(now), now) };
            }

            List<SubQuestMemberNetData> members = new List<SubQuestMemberNetData>();
            List<SubQuestRewardNetData> rewards = new List<SubQuestRewardNetData>();
            foreach (SubQuestRecord q in p.SubQuests)
            {
                members.AddRange(MemberData(q));
                rewards.AddRange(RewardData(q));
            }

            p.Mail.RemoveAll(m => m.ExpiresAt <= now);
            foreach (MailRecord m in p.Mail) m.Delivered = true;

            GetUserInfoResData data = new GetUserInfoResData
            {
                mainQuestData = MainQuestData(),
                mainQuestRewardDataGroup = MainQuestRewardData(),
                subQuestDataGroup = p.SubQuests.Select(SubQuestData).ToArray(),
                subQuestMemberDataGroup = members.ToArray(),
                subQuestRewardDataGroup = rewards.ToArray(),
                inventoryData = p.Inventory.Select(s => new InventoryNetData { item_uid = s.Uid, item_id = s.ItemId, item_count = s.Count }).ToArray(),
                stageDataGroup = p.Stages.Select(StageData).ToArray(),
                stageCountDataGroup = p.Stages.Where(s => s.ClearCount > 0).Select(s => new stageCountNetData
                {
                    stage_id = s.Id,
                    stage_clear_count = s.ClearCount,
                    quest_level_up = s.QuestLevelUp,
                    quest_stage_clear_count = s.QuestClearCount,
                }).ToArray(),
                postDataGroup = p.Mail.Select(PostData).ToArray(),
                freeGambleDataGroup = new[] { FreeGambleData(1), FreeGambleData(2) },
                artifactDataGroup = p.Artifacts.Values.Where(a => a.Owned).OrderBy(a => a.Id)
                    .Select(a => new ArtifactNetData { id = a.Id, level = a.Level, count = a.Count }).ToArray(),
                artifactSlotDataGroup = p.Slots.Select(s => new ArtifactSlotNetData { artifact_id = s.ArtifactId, slot_index = s.Index, slot_locked = s.Locked ? 1 : 0 }).ToArray(),
                commonData = new CommonNetData { tomb_remaining_timestamp = TombResetSeconds },
                userData = UserData(),
                assetData = AllAssets(),
                tombData = TombData(),
                remainingResetTimestamp = new RemainingResetTimestampNetData { tomb_timestamp = TombResetSeconds },
                receivedDailyEventData = daily,
            };
            return new GetUserInfoResPacket { returnData = data };
        }

        RegisterNicknameResPacket RegisterNickname(GatewayRequest r)
        {
            string name = (r.DataAs<RegisterNicknameReqData>().nickname ?? string.Empty).Trim();
            if (name.Length < NicknameMinLength || name.Length > NicknameMaxLength)
                throw Fail(NetErrorCode.NICKNAME_CONDITION, "nickname length");
            foreach (char c in name)
            {
                bool ok = (c >= '\uAC00' && c <= '\uD7AF') || (c >= '0' && c <= '9') || (c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z');
                if (!ok) throw Fail(NetErrorCode.INVALID_DATA, "nickname character");
            }
            string lower = name.ToLowerInvariant();
            if (Tables.BannedWords.Any(w => lower.Contains(w)))
                throw Fail(NetErrorCode.INVALID_DATA, "nickname banned");
            if (Record.TakenNicknames.Contains(name) || string.Equals(Record.Nickname, name, StringComparison.OrdinalIgnoreCase))
                throw Fail(NetErrorCode.NICKNAME_EXIST, "nickname taken");

            Record.Nickname = name;
            return new RegisterNicknameResPacket { returnData = new RegisterNicknameResData { registeredNickname = name } };
        }

        GetExistingUserInfoResPacket GetExistingUserInfo(GatewayRequest r)
        {
            Recharge();
            return new GetExistingUserInfoResPacket { returnData = new GetExistingUserInfoResData { userData = UserData(), assetDataGroup = AllAssets() } };
        }

        DevAddItemResPacket DevAddItem(GatewayRequest r)
        {
            DevAddItemReqData req = r.DataAs<DevAddItemReqData>();
            if (req.itemCount <= 0 || (Tables.Item(req.itemId) == null && !IsArtifact(req.itemId)))
                throw Fail(NetErrorCode.INVALID_DATA, "unknown item");
            long uid = Grant(req.itemId, req.itemCount);
            return new DevAddItemResPacket { returnData = new DevAddItemResData { AddedItem = new InventoryNetData { item_uid = uid, item_id = req.itemId, item_count = req.itemCount } } };
        }

        /// <summary>Puts a mail in the mailbox (the next RefreshPost or GetUserInfo sends it).</summary>
        public MailRecord SendMail(int itemId, int count, int messageType)
        {
            MailRecord m = new MailRecord { Uid = Record.NewUid(), ItemId = itemId, Count = count, MessageType = messageType, ExpiresAt = Now.AddDays(MailDays) };
            Record.Mail.Add(m);
            return m;
        }
    }
}
