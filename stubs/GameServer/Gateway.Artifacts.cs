// Stand-in for the game server: artifact slots, equipping and levelling artifacts.
using System;
using System.Linq;
using RENLAVO.Table;

namespace GameServer
{
    public partial class Gateway
    {
        OpenEquipmentSlotResPacket OpenArtifactSlot(GatewayRequest r)
        {
            int index = r.DataAs<OpenEquipmentSlotReqData>().slotIndex;
            if (index < 0 || index > 2) throw Fail(NetErrorCode.INVALID_REQUEST, "no such slot");
            ArtifactSlotRecord slot = Record.Slots[index];
            int price = 0;
            // An open slot answers as opened again at no cost: the client asks for slot 0 after
            // the stage that earns it, which EndGame has already opened.
            if (!slot.Locked) { }
            else if (index == 0)
            {
                // The first slot opens with the stage that has iFirstArtifactSlotOn.
                bool cleared = Tables.Stages.Any(s => s.iFirstArtifactSlotOn == 1 && Record.Stage(s.idNum) != null && Record.Stage(s.idNum).ClearCount > 0);
                if (!cleared) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "first slot not earned");
            }
            else
            {
                if (Record.Slots[0].Locked) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "first slot closed");
                price = index == 1 ? Tables.SysCommon.slot2OpenGold : Tables.SysCommon.slot3OpenGold;
                Require(Gold, price);
            }

            SpendAsset(Gold, price);
            slot.Locked = false;
            Record.Slots[index + 3].Locked = false;
            return new OpenEquipmentSlotResPacket
            {
                returnData = new OpenEquipmentSlotResData
                {
                    openedSlotDataGroup = new[]
                    {
                        new OpenedSlotData { slot_index = index, artifact_id = slot.ArtifactId },
                        new OpenedSlotData { slot_index = index + 3, artifact_id = Record.Slots[index + 3].ArtifactId },
                    },
                    usedAssetData = new UsedAssetNetData { id = Gold, count = price },
                },
            };
        }

        EquipArtifactResPacket EquipArtifact(GatewayRequest r)
        {
            EquipArtifactReqData req = r.DataAs<EquipArtifactReqData>();
            if (req.slotIndex < 0 || req.slotIndex > 5) throw Fail(NetErrorCode.INVALID_REQUEST, "no such slot");
            ArtifactSlotRecord slot = Record.Slots[req.slotIndex];
            if (slot.Locked) throw Fail(NetErrorCode.NOT_ENOUGH_CONDITION, "slot closed");
            ArtifactRecord artifact = Record.Artifact(req.artifactId);
            if (artifact == null || !artifact.Owned) throw Fail(NetErrorCode.INVALID_DATA, "artifact not owned");
            bool tombSet = req.slotIndex > 2;
            if (Record.Slots.Any(s => s != slot && (s.Index > 2) == tombSet && s.ArtifactId == req.artifactId))
                throw Fail(NetErrorCode.INVALID_REQUEST, "artifact already equipped in this set");

            slot.ArtifactId = req.artifactId;
            return new EquipArtifactResPacket { returnData = new EquipArtifactResData { equippedArtifactSlotData = new EquippedArtifactSlotData { artifact_id = slot.ArtifactId, slot_index = slot.Index } } };
        }

        UnEquipArtifactResPacket UnequipArtifact(GatewayRequest r)
        {
            int index = r.DataAs<UnEquipArtifactReqData>().slotIndex;
            if (index < 0 || index > 5) throw Fail(NetErrorCode.INVALID_REQUEST, "no such slot");
            ArtifactSlotRecord slot = Record.Slots[index];
            if (slot.ArtifactId == 0) throw Fail(NetErrorCode.INVALID_REQUEST, "slot empty");

            int artifactId = slot.ArtifactId;
            slot.ArtifactId = 0;
            return new UnEquipArtifactResPacket { returnData = new UnEquipArtifactResData { unequippedArtifactSlotData = new UnEquippedArtifactSlotData { artifact_id = artifactId, slot_index = index } } };
        }

        UpgradeArtifactResPacket UpgradeArtifact(GatewayRequest r)
        {
            int id = r.DataAs<UpgradeArtifactReqData>().id;
            ArtifactRecord artifact = Record.Artifact(id);
            if (artifact == null || !artifact.Owned) throw Fail(NetErrorCode.INVALID_DATA, "artifact not owned");
            ArtifactLvUpTableInfo row = Tables.ArtifactLevel(artifact.Level);
            // A gold cost of 0 (or no next row) is the last level.
            if (row == null || row.needGold == 0 || Tables.ArtifactLevel(artifact.Level + 1) == null)
                throw Fail(NetErrorCode.ALREADY_MAX_LEVEL, "max level");
            if (artifact.Count < row.needCount) throw Fail(NetErrorCode.LACK_MATERIAL, "not enough copies");
            Require(Gold, row.needGold);

            SpendAsset(Gold, row.needGold);
            artifact.Count -= row.needCount;
            artifact.Level++;
            return new UpgradeArtifactResPacket
            {
                returnData = new UpgradeArtifactResData
                {
                    upgradedArtifactData = new ArtifactNetData { id = id, level = artifact.Level, count = artifact.Count },
                    usedAssetData = new UsedAssetNetData { id = Gold, count = row.needGold },
                },
            };
        }
    }
}
