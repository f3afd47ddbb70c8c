/*
 * Request and response data for server calls about tombs, post items, gambles, artifacts,
 * inventory, merchant abilities and stages. Each request packet sets its API name in apiName and
 * creates an empty requestData in its constructor for the caller to fill. Each response packet
 * wraps its reply in returnData.
 */
using UnityEngine;

public class EnterTombResData {
	public TombNetData currentTombData;
	public int remainingTombResetTimestamp;
}

public class EnterTombResPacket : ResponsePacket {
	public EnterTombResData returnData;
}

public class SelectTombReqData {
	public int tombLevel;
}

public class SelectTombLevelPacket : RequestPacket {
	public SelectTombReqData requestData;

	/// <summary>
	/// base() runs first, so apiName set here replaces anything the base constructor assigned.
	/// </summary>
	public SelectTombLevelPacket():base() {
		apiName = "SelectTombLevel";
		requestData = new SelectTombReqData();
	}
}

public class SelectTombLevelResData {
	public TombNetData selectedTombData;
}

public class SelectTombLevelResPacket : ResponsePacket {
	public SelectTombLevelResData returnData;
}

public class StartTombGameReqData {
	public int tombId;
	public int assetType;
}

public class StartTombGameReqPacket : RequestPacket {
	public StartTombGameReqData requestData;

	/// <summary>
	/// tombId and assetType stay zero until the caller sets them.
	/// </summary>
	public StartTombGameReqPacket():base() {
		apiName = "StartTombGame";
		requestData = new StartTombGameReqData();
	}
}

public class StartTombGameResData {
	public int startTombId;
	public AssetNetData remainingAssetData;
	public int hp;
	public float speed;
	public IngameArtifactNetData[] equippedArtifactGroup;
}

public class StartTombGameResPacket : ResponsePacket {
	public StartTombGameResData returnData;
}

/// <summary>
/// Same fields as TransferredPostItem, but kept as a separate type for the bulk reply.
/// </summary>
public class AddedAssetDataGroup {
	public long item_uid;
	public int item_id;
	public int item_count;
	public long insert_time;
}

/// <summary>
/// Has no fields, so the request sends only its apiName and whatever RequestPacket itself holds.
/// </summary>
public class TransferAllPostItemReqData {
}

public class TransferAllPostItemReqPacket : RequestPacket {
	public TransferAllPostItemReqData requestData;

	public TransferAllPostItemReqPacket():base() {
		apiName = "TransferAllPostItem";
		requestData = new TransferAllPostItemReqData();
	}
}

public class TransferAllPostItemResData {
	public AddedAssetDataGroup[] addedAssetDataGroup;
}

public class TransferAllPostItemResPacket : ResponsePacket {
	public TransferAllPostItemResData returnData;
}

public class TransferredPostItem {
	public long item_uid;
	public int item_id;
	public int item_count;
	public long insert_time;
}

public class TransferredPostItemReqData {
	public long uid;
	public int itemId;
}

public class TransferredPostItemReqPacket : RequestPacket {
	public TransferredPostItemReqData requestData;
	public TransferredPostItemReqPacket():base() {
		// The API name is "TransferPostItem", which differs from the class name.
		apiName = "TransferPostItem";
		requestData = new TransferredPostItemReqData();
	}
}

public class TransferredPostItemResData {
	public int transferredPostItemUid;
	public TransferredPostItem transferredPostItem;
}

public class TransferredPostItemResPacket : ResponsePacket {
	public TransferredPostItemResData returnData;
}

public class TryFreeGambleReqData {
	public int productId;
}

public class TryFreeGambleReqPacket : RequestPacket {
	public TryFreeGambleReqData requestData;
	public TryFreeGambleReqPacket():base() {
		apiName = "TryFreeGamble";
		requestData = new TryFreeGambleReqData();
	}
}

/// <summary>
/// A free gamble returns a single result carrying its own id, while TryGamble returns an array of
/// results.
/// </summary>
public class FreeGambleResult {
	public int id;
	public int itemId;
	public int itemCount;
	public long item_uid;
}

public class TryFreeGambleResData {
	public int gambleProductId;
	public FreeGambleResult gambleResult;
	public FreeGambleNetData usedFreeGambleData;
}

public class TryFreeGambleResPacket : ResponsePacket {
	public TryFreeGambleResData returnData;
}

public class GambleResult {
	public int itemId;
	public int itemCount;
	public long item_uid;
}

public class TryGambleReqData {
	public int productId;
}

public class TryGambleReqPacket : RequestPacket {
	public TryGambleReqData requestData;
	public TryGambleReqPacket():base() {
		apiName = "TryGamble";
		requestData = new TryGambleReqData();
	}
}

public class TryGambleResData {
	public int gambleProductId;
	/// <summary>
	/// An array, so one gamble can report several items, each with its own item_uid.
	/// </summary>
	public GambleResult[] gambleResult;
	public int usedCurrencyType;
	public int usedCurrencyCount;
	public int freeGambleRemainingTimestamp;
}

public class TryGambleResPacket : ResponsePacket {
	public TryGambleResData returnData;
}

public class UnEquippedArtifactSlotData {
	public int artifact_id;
	public int slot_index;
}

public class UnEquipArtifactReqData {
	public int slotIndex;
}

public class UnEquipArtifactReqPacket : RequestPacket {
	public UnEquipArtifactReqData requestData;
	public UnEquipArtifactReqPacket():base() {
		// The API name is spelled "UnequipArtifact", with a lower-case e.
		apiName = "UnequipArtifact";
		requestData = new UnEquipArtifactReqData();
	}
}

public class UnEquipArtifactResData {
	public UnEquippedArtifactSlotData unequippedArtifactSlotData;
}

public class UnEquipArtifactResPacket : ResponsePacket {
	public UnEquipArtifactResData returnData;
}

public class UpgradeArtifactReqData {
	public int id;
}

public class UpgradeArtifactReqPacket : RequestPacket {
	public UpgradeArtifactReqData requestData;
	public UpgradeArtifactReqPacket():base() {
		apiName = "UpgradeArtifact";
		requestData = new UpgradeArtifactReqData();
	}
}

public class UpgradeArtifactResData {
	/// <summary>
	/// usedAssetData here is a UsedAssetNetData, while the inventory and merchant upgrades report
	/// an AssetNetData.
	/// </summary>
	public ArtifactNetData upgradedArtifactData;
	public UsedAssetNetData usedAssetData;
}

public class UpgradeArtifactResPacket : ResponsePacket {
	public UpgradeArtifactResData returnData;
}

/// <summary>
/// Empty like TransferAllPostItemReqData, so the request sends no fields of its own.
/// </summary>
public class UpgradeInventoryReqData {
}

public class UpgradeInventoryReqPacket : RequestPacket {
	public UpgradeInventoryReqData requestData;
	public UpgradeInventoryReqPacket():base() {
		apiName = "UpgradeInventory";
		requestData = new UpgradeInventoryReqData();
	}
}

public class UpgradeInventoryResData {
	public AssetNetData usedAssetData;
	public int level;
}

public class UpgradeInventoryResPacket : ResponsePacket {
	public UpgradeInventoryResData returnData;
}

public class UpgradeMerchantReqData {
	public int type;
}

public class UpgradeMerchantReqPacket : RequestPacket {
	public UpgradeMerchantReqData requestData;
	public UpgradeMerchantReqPacket():base() {
		// The API name adds "Ability" to the class name.
		apiName = "UpgradeMerchantAbility";
		requestData = new UpgradeMerchantReqData();
	}
}

public class UpgradeMerchantResData {
	public int merchantAbilityType;
	public int abilityLevel;
	public AssetNetData usedAssetData;
}

public class UpgradeMerchantResPacket : ResponsePacket {
	public UpgradeMerchantResData returnData;
}

public class UpgradeStageReqData {
	public int stageId;
}

public class UpgradeStageReqPacket : RequestPacket {
	public UpgradeStageReqData requestData;
	public UpgradeStageReqPacket():base() {
		apiName = "UpgradeStage";
		requestData = new UpgradeStageReqData();
	}
}

public class UpgradeStageResData {
	/// <summary>
	/// A stage upgrade reports a used inventory item and spent assets in separate fields.
	/// </summary>
	public InventoryNetData usedItem;
	public StageNetData stageData;
	public UsedAssetNetData usedAssetData;
}

public class UpgradeStageResPacket : ResponsePacket {
	public UpgradeStageResData returnData;
}
