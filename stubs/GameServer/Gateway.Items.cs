// Stand-in for the game server: the forge, stat and inventory upgrades, selling, the shop, the
// gambles (drawn from tb_shopgamble with System.Random) and the mailbox.
using System;
using System.Collections.Generic;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        MakeItemResPacket MakeItem(GatewayRequest r)
        {
            MakeItemReqData req = r.DataAs<MakeItemReqData>();
            CraftTableInfo craft;
            if (!Tables.Crafts.TryGetValue(req.craftId, out craft) || Tables.Item(craft.iRewItemType) == null)
                throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown recipe");

            ItemInfo[] materials = craft.item.Where(m => m != null && m.idNum != 0 && m.count > 0).ToArray();
            foreach (ItemInfo m in materials) Require(m.idNum, m.count);
            Require(Gold, craft.iGoldFee);
            int after = InventoryCount - materials.Where(m => !IsAsset(m.idNum)).Sum(m => m.count) + 1;
            if (after > InventoryMax) throw Fail(NetErrorCode.ALREADY_FULL, "inventory full");

            List<InventoryNetData> used = new List<InventoryNetData>();
            foreach (ItemInfo m in materials)
            {
                if (IsAsset(m.idNum)) SpendAsset(m.idNum, m.count);
                else used.AddRange(SpendItem(m.idNum, m.count));
            }
            SpendAsset(Gold, craft.iGoldFee);
            long uid = Grant(craft.iRewItemType, 1);

            return new MakeItemResPacket
            {
                returnData = new MakeItemResData
                {
                    rewardItem = new InventoryNetData { item_uid = uid, item_id = craft.iRewItemType, item_count = 1 },
                    usedItemGroup = used.ToArray(),
                    usedAssetData = new UsedAssetNetData { id = Gold, count = craft.iGoldFee },
                },
            };
        }

        UpgradeMerchantResPacket UpgradeMerchantAbility(GatewayRequest r)
        {
            int type = r.DataAs<UpgradeMerchantReqData>().type;
            PlayerRecord p = Record;
            int level;
            switch ((CharLevelUpType)type)
            {
                case CharLevelUpType.HP: level = p.HpLevel; break;
                case CharLevelUpType.SPEED: level = p.SpeedLevel; break;
                case CharLevelUpType.SALEBONUS: level = p.SaleBonusLevel; break;
                case CharLevelUpType.POTIONMAX: level = p.PotionLevel; break;
                default: throw Fail(NetErrorCode.INVALID_REQUEST, "unknown ability");
            }
            CharLevelTableInfo row = Tables.CharLevel(level);
            int cost = 0, currency = 0;
            if (row != null)
            {
                switch ((CharLevelUpType)type)
                {
                    case CharLevelUpType.HP: cost = row.hpLvUpAmt; currency = row.hpLvUpType; break;
                    case CharLevelUpType.SPEED: cost = row.spdLvUpAmt; currency = row.spdLvUpType; break;
                    case CharLevelUpType.SALEBONUS: cost = row.saleBonusLvUpAmt; currency = row.saleBonusLvUpType; break;
                    case CharLevelUpType.POTIONMAX: cost = row.potionLvUpAmt; currency = row.potionLvUpType; break;
                }
            }
            // A cost of 0 (or no next row) is the last level.
            if (cost <= 0 || Tables.CharLevel(level + 1) == null) throw Fail(NetErrorCode.ALREADY_MAX_LEVEL, "max level");
            // The client pays its stat upgrades in gold; a column naming another currency is kept.
            if (!IsAsset(currency)) currency = Gold;
            Require(currency, cost);

            Recharge();
            SpendAsset(currency, cost);
            switch ((CharLevelUpType)type)
            {
                case CharLevelUpType.HP: level = ++p.HpLevel; p.QuestHpLevelUp++; break;
                case CharLevelUpType.SPEED: level = ++p.SpeedLevel; p.QuestSpeedLevelUp++; break;
                case CharLevelUpType.SALEBONUS: level = ++p.SaleBonusLevel; break;
                case CharLevelUpType.POTIONMAX: level = ++p.PotionLevel; break;
            }
            Recharge();
            return new UpgradeMerchantResPacket
            {
                returnData = new UpgradeMerchantResData
                {
                    merchantAbilityType = type,
                    abilityLevel = level,
                    usedAssetData = new AssetNetData { id = currency, count = cost, remainingTimestamp = RemainingSeconds(currency) },
                },
            };
        }

        UpgradeInventoryResPacket UpgradeInventory(GatewayRequest r)
        {
            PlayerRecord p = Record;
            InventoryTableInfo row = Tables.InventoryLevel(p.InventoryLevel);
            if (row == null || Tables.InventoryLevel(p.InventoryLevel + 1) == null)
                throw Fail(NetErrorCode.ALREADY_MAX_LEVEL, "max level");
            ItemInfo[] costs = row.items.Where(c => c != null && c.idNum != 0 && c.count > 0).ToArray();
            foreach (ItemInfo c in costs) Require(c.idNum, c.count);

            foreach (ItemInfo c in costs)
            {
                if (IsAsset(c.idNum)) SpendAsset(c.idNum, c.count);
                else SpendItem(c.idNum, c.count);
            }
            p.InventoryLevel++;
            ItemInfo first = costs.FirstOrDefault(c => c.idNum == Gold) ?? costs.FirstOrDefault();
            return new UpgradeInventoryResPacket
            {
                returnData = new UpgradeInventoryResData
                {
                    level = p.InventoryLevel,
                    usedAssetData = first == null ? new AssetNetData { id = Gold } : new AssetNetData { id = first.idNum, count = first.count },
                },
            };
        }

        SellItemResPacket SellItem(GatewayRequest r)
        {
            SellItemReqData req = r.DataAs<SellItemReqData>();
            if (req.itemCount <= 0) throw Fail(NetErrorCode.INVALID_REQUEST, "nothing to sell");
            ItemStack stack = Record.Inventory.FirstOrDefault(s => s.Uid == req.itemUid);
            if (stack == null || (req.itemId != 0 && stack.ItemId != req.itemId))
                throw Fail(NetErrorCode.INVALID_DATA, "no such item");
            if (stack.Count < req.itemCount) throw Fail(NetErrorCode.LACK_MATERIAL, "not that many");
            ItemTableInfo info = Tables.Item(stack.ItemId);
            int price = (info != null ? info.iSellPrice : 0) * req.itemCount;

            stack.Count -= req.itemCount;
            if (stack.Count <= 0) Record.Inventory.Remove(stack);
            Grant(Gold, price);
            return new SellItemResPacket
            {
                returnData = new SellItemResData
                {
                    sellItem = new InventoryNetData { item_uid = stack.Uid, item_id = stack.ItemId, item_count = req.itemCount },
                    addedAssetData = new UsedAssetNetData { id = Gold, count = price },
                },
            };
        }

        BuyStoreItemResPacket BuyStoreItem(GatewayRequest r)
        {
            int productId = r.DataAs<BuyStoreItemReqData>().hcProductId;
            ShopPricePolicyTableInfo product;
            if (!Tables.ShopProducts.TryGetValue(productId, out product))
                throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown product");
            // Crystals are bought with real money and artifact boxes are drawn (TryGamble).
            if (product.category != (int)ShopType.GOLD && product.category != (int)ShopType.POTION)
                throw Fail(NetErrorCode.INVALID_REQUEST, "not a store item");
            Recharge();
            Require(product.currencyType, product.currencyCount);

            SpendAsset(product.currencyType, product.currencyCount);
            Grant(product.itemIDNum, product.itemCount);
            return new BuyStoreItemResPacket
            {
                returnData = new BuyStoreItemResData
                {
                    hcProductId = productId,
                    usedAssetData = new UsedAssetNetData { id = product.currencyType, count = product.currencyCount },
                    addedAssetData = new UsedAssetNetData { id = product.itemIDNum, count = product.itemCount },
                },
            };
        }

        /// <summary>Draws count rows of tb_shopgamble for a product by their possibility.</summary>
        List<ShopGambleTableInfo> DrawGamble(int productId, int count)
        {
            List<ShopGambleTableInfo> rows = Tables.Gambles.Where(g => g.productID == productId && g.itemIDNum != 0).ToList();
            // Artifact boxes without rows of their own draw from the artifact box's rows.
            if (rows.Count == 0 && productId != ProductID.GIFT_BOX_GACHAPON)
                rows = Tables.Gambles.Where(g => g.productID == ProductID.ARTIFACT_GACHAPON && g.itemIDNum != 0).ToList();
            if (rows.Count == 0) throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "nothing to draw for " + productId);
            List<ShopGambleTableInfo> drawn = new List<ShopGambleTableInfo>();
            for (int i = 0; i < count; i++) drawn.Add(Draw(rows, g => g.possibility));
            return drawn;
        }

        TryGambleResPacket TryGamble(GatewayRequest r)
        {
            int productId = r.DataAs<TryGambleReqData>().productId;
            Recharge();
            int currency, price, draws = 1;
            if (productId == ProductID.GIFT_BOX_GACHAPON)
            {
                currency = Tables.SysCommon.giftBoxCurrencyType;
                price = Tables.SysCommon.giftBoxCurrencyAmount;
            }
            else
            {
                ShopPricePolicyTableInfo product;
                if (!Tables.ShopProducts.TryGetValue(productId, out product) || product.category != (int)ShopType.ARTIFACT)
                    throw Fail(NetErrorCode.GAME_DATA_NOT_EXIST, "unknown gamble product");
                currency = product.currencyType;
                price = product.currencyCount;
                if (productId == (int)GambleType.ArtifactBoxPack) draws = Math.Max(1, product.itemCount);
                // An artifact ticket opens the artifact box instead of its price.
                if (productId == ProductID.ARTIFACT_GACHAPON && Record.Asset(ArtifactTicket) > 0)
                {
                    currency = ArtifactTicket;
                    price = 1;
                }
            }
            if (currency == 0) currency = Crystal;
            Require(currency, price);
            List<ShopGambleTableInfo> drawn = DrawGamble(productId, draws);

            SpendAsset(currency, price);
            List<GambleResult> results = new List<GambleResult>();
            foreach (ShopGambleTableInfo g in drawn)
            {
                long uid = Grant(g.itemIDNum, Math.Max(1, g.itemCount));
                results.Add(new GambleResult { itemId = g.itemIDNum, itemCount = Math.Max(1, g.itemCount), item_uid = uid });
            }
            return new TryGambleResPacket
            {
                returnData = new TryGambleResData
                {
                    gambleProductId = productId,
                    gambleResult = results.ToArray(),
                    usedCurrencyType = currency,
                    usedCurrencyCount = price,
                    freeGambleRemainingTimestamp = SecondsUntil(Record.FreeArtifactNextAt, Now),
                },
            };
        }

        TryFreeGambleResPacket TryFreeGamble(GatewayRequest r)
        {
            int productId = r.DataAs<TryFreeGambleReqData>().productId;
            Recharge();
            int type;
            if (productId == ProductID.GIFT_BOX_GACHAPON)
            {
                type = 1;
                if (Record.Asset(GiftBoxTicket) < 1) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "no free gift box");
            }
            else if (productId == ProductID.ARTIFACT_GACHAPON)
            {
                type = 2;
                if (Record.FreeArtifactDraws < 1) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "no free artifact box");
            }
            else throw Fail(NetErrorCode.INVALID_REQUEST, "no free draw for " + productId);
            ShopGambleTableInfo g = DrawGamble(productId, 1)[0];

            if (type == 1) SpendAsset(GiftBoxTicket, 1);
            else
            {
                Record.FreeArtifactDraws--;
                Recharge();
            }
            int count = Math.Max(1, g.itemCount);
            long uid = Grant(g.itemIDNum, count);
            return new TryFreeGambleResPacket
            {
                returnData = new TryFreeGambleResData
                {
                    gambleProductId = productId,
                    gambleResult = new FreeGambleResult { id = g.iDnum, itemId = g.itemIDNum, itemCount = count, item_uid = uid },
                    usedFreeGambleData = FreeGambleData(type),
                },
            };
        }

        TransferredPostItemResPacket TransferPostItem(GatewayRequest r)
        {
            TransferredPostItemReqData req = r.DataAs<TransferredPostItemReqData>();
            MailRecord mail = Record.Mail.FirstOrDefault(m => m.Uid == req.uid);
            if (mail == null || mail.ExpiresAt <= Now) throw Fail(NetErrorCode.INVALID_DATA, "no such mail");
            if (!IsAsset(mail.ItemId) && !IsArtifact(mail.ItemId) && !IsStageKey(mail.ItemId) && InventoryCount + mail.Count > InventoryMax)
                throw Fail(NetErrorCode.ALREADY_FULL, "inventory full");

            Record.Mail.Remove(mail);
            long uid = Grant(mail.ItemId, mail.Count);
            return new TransferredPostItemResPacket
            {
                returnData = new TransferredPostItemResData
                {
                    transferredPostItemUid = (int)mail.Uid,
                    transferredPostItem = new TransferredPostItem { item_uid = uid, item_id = mail.ItemId, item_count = mail.Count, insert_time = NowSeconds },
                },
            };
        }

        TransferAllPostItemResPacket TransferAllPostItem(GatewayRequest r)
        {
            List<AddedAssetDataGroup> added = new List<AddedAssetDataGroup>();
            foreach (MailRecord mail in Record.Mail.Where(m => m.ExpiresAt > Now).ToList())
            {
                long uid = Grant(mail.ItemId, mail.Count);
                added.Add(new AddedAssetDataGroup { item_uid = uid, item_id = mail.ItemId, item_count = mail.Count, insert_time = NowSeconds });
            }
            Record.Mail.Clear();
            return new TransferAllPostItemResPacket { returnData = new TransferAllPostItemResData { addedAssetDataGroup = added.ToArray() } };
        }

        RefreshPostResPacket RefreshPost(GatewayRequest r)
        {
            PlayerRecord p = Record;
            if (p.PendingAttendanceDay != 0)
            {
                DailyRewardTableInfo day = Tables.DailyRewards.FirstOrDefault(d => d.day == p.PendingAttendanceDay);
                if (day != null && day.rewardItem != 0 && day.count > 0) SendMail(day.rewardItem, day.count, AttendanceMessage);
                p.PendingAttendanceDay = 0;
            }
            p.Mail.RemoveAll(m => m.ExpiresAt <= Now);
            List<MailRecord> fresh = p.Mail.Where(m => !m.Delivered).ToList();
            foreach (MailRecord m in fresh) m.Delivered = true;
            return new RefreshPostResPacket { returnData = new RefreshPostResData { newPostItemGroup = fresh.Select(PostData).ToArray() } };
        }
    }
}
