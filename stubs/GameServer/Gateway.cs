// Stand-in for the game server: the gateway. It reads the client's packet (JSON, after NetCrypt's
// framing is undone by the caller), dispatches on apiName and answers the game's own ResPacket
// class for it, keeping the player's record.
using System;
using System.Collections.Generic;
using System.Linq;
using JsonFx.Json;

namespace GameServer
{
    /// <summary>A request the record can't pay or allow: answered with this code.</summary>
    public class GameError : Exception
    {
        public readonly NetErrorCode Code;

        public GameError(NetErrorCode code, string message) : base(message)
        {
            Code = code;
        }
    }

    /// <summary>The envelope of one client packet and its requestData.</summary>
    public class GatewayRequest
    {
        public int Seq;
        public long UserUid;
        public string SessionKey;
        public string ApiName;
        public string ApiVer;
        public object Data;

        public T DataAs<T>() where T : new()
        {
            if (Data == null) return new T();
            T value = JsonReader.Deserialize<T>(JsonWriter.Serialize(Data));
            return value == null ? new T() : value;
        }
    }

    public partial class Gateway
    {
        readonly Dictionary<string, Func<GatewayRequest, ResponsePacket>> handlers = new Dictionary<string, Func<GatewayRequest, ResponsePacket>>();
        readonly Dictionary<string, Type> responseTypes = new Dictionary<string, Type>();
        readonly Random random = new Random();

        public PlayerRecord Record;
        public GameTables Tables;
        /// <summary>The server's clock (UTC); a test may replace it.</summary>
        public Func<DateTime> Clock = () => DateTime.UtcNow;
        /// <summary>GetCdnInfo's answer.</summary>
        public Func<string> CdnUrl = () => string.Empty;
        public Func<string> CdnVersion = () => string.Empty;

        public Gateway(GameTables tables)
        {
            Tables = tables;
            Record = NewPlayer();

            On<GetCdnInfoResPacket>("GetCdnInfo", GetCdnInfo);
            On<LoginResPacket>("Login", Login);
            On<GetUserInfoResPacket>("GetUserInfo", GetUserInfo);
            On<RegisterNicknameResPacket>("RegisterNickname", RegisterNickname);
            On<GetExistingUserInfoResPacket>("GetExistingUserInfo", GetExistingUserInfo);
            On<DevAddItemResPacket>("DevAddItem", DevAddItem);

            On<StartGameResPacket>("StartGame", StartGame);
            On<EndGameResPacket>("EndGame", EndGame);
            On<UpgradeStageResPacket>("UpgradeStage", UpgradeStage);
            On<EnterTombResPacket>("EnterTomb", EnterTomb);
            On<SelectTombLevelResPacket>("SelectTombLevel", SelectTombLevel);
            On<StartTombGameResPacket>("StartTombGame", StartTombGame);
            On<EndTombGameResPacket>("EndTombGame", EndTombGame);

            On<MakeItemResPacket>("MakeItem", MakeItem);
            On<UpgradeMerchantResPacket>("UpgradeMerchantAbility", UpgradeMerchantAbility);
            On<UpgradeInventoryResPacket>("UpgradeInventory", UpgradeInventory);
            On<SellItemResPacket>("SellItem", SellItem);
            On<BuyStoreItemResPacket>("BuyStoreItem", BuyStoreItem);
            On<TryGambleResPacket>("TryGamble", TryGamble);
            On<TryFreeGambleResPacket>("TryFreeGamble", TryFreeGamble);
            On<TransferredPostItemResPacket>("TransferPostItem", TransferPostItem);
            On<TransferAllPostItemResPacket>("TransferAllPostItem", TransferAllPostItem);
            On<RefreshPostResPacket>("RefreshPost", RefreshPost);

            On<OpenEquipmentSlotResPacket>("OpenArtifactSlot", OpenArtifactSlot);
            On<EquipArtifactResPacket>("EquipArtifact", EquipArtifact);
            On<UnEquipArtifactResPacket>("UnequipArtifact", UnequipArtifact);
            On<UpgradeArtifactResPacket>("UpgradeArtifact", UpgradeArtifact);

            On<ClearMainQuestResPacket>("ClearMainQuest", ClearMainQuest);
            On<GetMainQuestResPacket>("GetMainQuest", GetMainQuest);
            On<ClearSubQuestResPacket>("ClearSubQuest", ClearSubQuest);
            On<CancelSubQuestResPacket>("CancelSubQuest", CancelSubQuest);
            On<GetSubQuestDataResPacket>("GetSubQuest", GetSubQuest);
        }

        void On<T>(string apiName, Func<GatewayRequest, T> handler) where T : ResponsePacket
        {
            handlers[apiName] = r => handler(r);
            responseTypes[apiName] = typeof(T);
        }

        /// <summary>The apiNames answered.</summary>
        public IEnumerable<string> ApiNames
        {
            get { return handlers.Keys; }
        }

        DateTime Now
        {
            get { return Clock(); }
        }

        long NowSeconds
        {
            get { return ToSeconds(Now); }
        }

        static long ToSeconds(DateTime utc)
        {
            return (long)(utc - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>Answers one packet (JSON text); the answer is JSON text too.</summary>
        public string Handle(string json, out string apiName, out NetErrorCode code)
        {
            GatewayRequest request = Parse(json);
            apiName = request.ApiName;

            ResponsePacket response;
            Func<GatewayRequest, ResponsePacket> handler;
            if (request.ApiName == null || !handlers.TryGetValue(request.ApiName, out handler))
            {
                response = new GetCdnInfoResPacket();
                response.result.code = NetErrorCode.INVALID_REQUEST;
                response.result.msg = "unknown apiName";
            }
            else
            {
                try
                {
                    // Only the patch check and the login come before a login: any other request
                    // must name the one player the record keeps (uid 0 from a client that never
                    // logged in has no record).
                    if (request.ApiName != "GetCdnInfo" && request.ApiName != "Login" && request.UserUid != Record.UserUid)
                        throw Fail(NetErrorCode.USER_DATA_NOT_EXIST, "no such user");
                    response = handler(request);
                    response.result.code = NetErrorCode.SUCCESS;
                    response.result.msg = "success";
                }
                catch (GameError e)
                {
                    response = (ResponsePacket)Activator.CreateInstance(responseTypes[request.ApiName]);
                    response.result.code = e.Code;
                    response.result.msg = e.Message;
                }
                catch (Exception e)
                {
                    Console.WriteLine("GameServer: " + request.ApiName + " failed: " + e);
                    response = (ResponsePacket)Activator.CreateInstance(responseTypes[request.ApiName]);
                    response.result.code = NetErrorCode.UNEXPECTED;
                    response.result.msg = e.Message;
                }
            }

            if (response.userUid == 0) response.userUid = request.UserUid;
            if (string.IsNullOrEmpty(response.sessionKey)) response.sessionKey = request.SessionKey;
            response.seq = request.Seq;
            response.apiName = request.ApiName;
            response.apiVer = request.ApiVer;
            response.timestamp = NowSeconds;
            code = response.result.code;
            return JsonWriter.Serialize(response);
        }

        static GatewayRequest Parse(string json)
        {
            Dictionary<string, object> packet;
            try
            {
                packet = JsonReader.Deserialize<Dictionary<string, object>>(json);
            }
            catch (Exception e)
            {
                throw new FormatException("not a packet: " + e.Message);
            }
            if (packet == null) throw new FormatException("not a packet");
            GatewayRequest r = new GatewayRequest();
            object value;
            if (packet.TryGetValue("seq", out value) && value != null) r.Seq = Convert.ToInt32(value);
            if (packet.TryGetValue("userUid", out value) && value != null) r.UserUid = Convert.ToInt64(value);
            if (packet.TryGetValue("sessionKey", out value)) r.SessionKey = value as string;
            if (packet.TryGetValue("apiName", out value)) r.ApiName = value as string;
            if (packet.TryGetValue("apiVer", out value)) r.ApiVer = value as string;
            if (packet.TryGetValue("requestData", out value)) r.Data = value;
            return r;
        }

        static GameError Fail(NetErrorCode code, string message)
        {
            return new GameError(code, message);
        }

        /// <summary>The code for an asset the record is short of.</summary>
        static NetErrorCode LackCode(int assetId)
        {
            if (assetId == (int)TypeCurrency.Gold) return NetErrorCode.LACK_GOLD;
            if (assetId == (int)TypeCurrency.Heart) return NetErrorCode.LACK_STAR;
            return NetErrorCode.LACK_MATERIAL;
        }
    }
}
