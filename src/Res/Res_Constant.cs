/*
 * Asset paths are kept as compile-time string constants in two static classes: PREFAB for prefabs
 * and SOUND for audio clips. Callers refer to a path by name instead of repeating the literal.
 * Each constant's name equals the last segment of its path, and each path is relative with no file
 * extension. Because these are const fields, the literal is copied into every calling site at
 * compile time, so a changed value reaches callers only after they are rebuilt. Moving or renaming
 * an asset means editing its matching path here.
 */
namespace Res
{
    /// <summary>
    /// Every prefab path but one starts with Prefab/ScenePrefab/, then a folder such as Town,
    /// Inventory, WorldMap, Common, CharInfo, Forge, InDungeon, InRaid, Quest, Shop, Artifact,
    /// TombRob or Post, then the prefab name. For example, UITown resolves to
    /// Prefab/ScenePrefab/Town/UITown. When adding an entry, keep the constant name identical to
    /// the final path segment so that the name alone identifies the file.
    /// </summary>
    public static class PREFAB
    {
        /// <summary>
        /// Entries are not sorted by folder, and neighbouring constants can live in different
        /// folders, so check the path rather than the position before moving or reusing one.
        /// </summary>
        public const string UITown = "Prefab/ScenePrefab/Town/UITown";
        public const string UIInventoryPopup = "Prefab/ScenePrefab/Inventory/UIInventoryPopup";
        public const string UIInvenUpgradePopup = "Prefab/ScenePrefab/Inventory/UIInvenUpgradePopup";
        public const string UISpriteItemBlank = "Prefab/ScenePrefab/Inventory/UISpriteItemBlank";
        public const string UIPanelItems = "Prefab/ScenePrefab/Inventory/UIPanelItems";
        public const string UIRewardItemSlot = "Prefab/ScenePrefab/WorldMap/UIRewardItemSlot";
        public const string UIBasicAlertPopup = "Prefab/ScenePrefab/Common/UIBasicAlertPopup";
        public const string UICharInfo = "Prefab/ScenePrefab/CharInfo/UICharInfo";
        public const string UIWorldMap = "Prefab/ScenePrefab/WorldMap/UIWorldMap";
        /// <summary>
        /// UIToolTipBox is the only entry placed directly under Prefab/ScenePrefab, with no feature
        /// folder in between.
        /// </summary>
        public const string UIToolTipBox = "Prefab/ScenePrefab/UIToolTipBox";
        public const string UICommonAlertPopUp = "Prefab/ScenePrefab/Common/UICommonAlertPopUp";
        public const string UICraftSlotItem = "Prefab/ScenePrefab/Forge/UICraftSlotItem";
        public const string UIBasicPopUp = "Prefab/ScenePrefab/Common/UIBasicPopUp";
        public const string UIForgeCraftCompletePopUp = "Prefab/ScenePrefab/Forge/UIForgeCraftCompletePopUp";
        public const string UIEnergyBattery = "Prefab/ScenePrefab/Town/UIEnergyBattery";
        public const string UISummaryPopUp = "Prefab/ScenePrefab/InDungeon/UISummaryPopUp";
        public const string UIPanelPausePopup = "Prefab/ScenePrefab/InDungeon/UIPanelPausePopup";
        /// <summary>
        /// UIHpLabel is the only path in this class outside Prefab/ScenePrefab. Because it is
        /// rooted at Map/Objects, a bulk change to the Prefab/ScenePrefab prefix must leave it
        /// alone.
        /// </summary>
        public const string UIHpLabel = "Map/Objects/UIHpLabel";
        public const string UIPanelDungeon = "Prefab/ScenePrefab/InDungeon/UIPanelDungeon";
        public const string UIOptionPopUp = "Prefab/ScenePrefab/Town/UIOptionPopUp";
        public const string UIItemCreatePopup = "Prefab/ScenePrefab/Forge/UIItemCreatePopup";
        /// <summary>
        /// The IG-prefixed entries start here, and every IG path in this class sits under InDungeon
        /// or InRaid. This first run, from IGArcherHero through IGfxrecover01, is all under
        /// InDungeon.
        /// </summary>
        public const string IGArcherHero = "Prefab/ScenePrefab/InDungeon/IGArcherHero";
        public const string IGCart = "Prefab/ScenePrefab/InDungeon/IGCart";
        public const string IGKnightHero = "Prefab/ScenePrefab/InDungeon/IGKnightHero";
        public const string IGMagicianHero = "Prefab/ScenePrefab/InDungeon/IGMagicianHero";
        public const string IGfxbind = "Prefab/ScenePrefab/InDungeon/IGfxbind";
        public const string IGfxfreeze01 = "Prefab/ScenePrefab/InDungeon/IGfxfreeze01";
        public const string IGfxpoison01 = "Prefab/ScenePrefab/InDungeon/IGfxpoison01";
        public const string IGfxrecover01 = "Prefab/ScenePrefab/InDungeon/IGfxrecover01";
        /// <summary>
        /// The InRaid run starts here and ends with IGfxbosseffect11. It holds sixteen
        /// IGfxbosseffect entries numbered 1 through 16 but listed out of numeric order, so find
        /// one by its name. A new entry should follow the same IGfxbosseffect pattern in both its
        /// name and its path.
        /// </summary>
        public const string IGraidattacktileB1 = "Prefab/ScenePrefab/InRaid/IGraidattacktileB1";
        public const string IGraidattacktileB2 = "Prefab/ScenePrefab/InRaid/IGraidattacktileB2";
        public const string IGRaidHpBar = "Prefab/ScenePrefab/InRaid/IGRaidHpBar";
        public const string IGRaidStart = "Prefab/ScenePrefab/InRaid/IGRaidStart";
        public const string IGShield1 = "Prefab/ScenePrefab/InRaid/IGShield1";
        public const string IGTotem1 = "Prefab/ScenePrefab/InRaid/IGTotem1";
        public const string IGTotem2 = "Prefab/ScenePrefab/InRaid/IGTotem2";
        public const string IGwind06 = "Prefab/ScenePrefab/InRaid/IGwind06";
        public const string IGfxbosseffect15 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect15";
        public const string IGBossMonster = "Prefab/ScenePrefab/InRaid/IGBossMonster";
        public const string IGfxbosseffect14 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect14";
        public const string IGBossTargetArrow = "Prefab/ScenePrefab/InRaid/IGBossTargetArrow";
        public const string IGfxaurora01 = "Prefab/ScenePrefab/InRaid/IGfxaurora01";
        public const string IGfxbosseffect9 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect9";
        public const string IGarroweffect = "Prefab/ScenePrefab/InRaid/IGarroweffect";
        public const string IGfxbosseffect13 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect13";
        public const string IGfxbosseffect7 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect7";
        public const string IGfxbosseffect4 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect4";
        public const string IGfxbosseffect12 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect12";
        public const string IGfxbosseffect1 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect1";
        public const string IGfxshield = "Prefab/ScenePrefab/InRaid/IGfxshield";
        public const string IGfxbosseffect2 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect2";
        public const string IGfxbosseffect3 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect3";
        public const string IGfxbosseffect5 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect5";
        public const string IGfxbosseffect8 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect8";
        public const string IGarrowani = "Prefab/ScenePrefab/InRaid/IGarrowani";
        public const string IGfxbosseffect16 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect16";
        public const string IGfxdeath01 = "Prefab/ScenePrefab/InRaid/IGfxdeath01";
        public const string IGfxbosseffect6 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect6";
        public const string IGfxbosseffect10 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect10";
        public const string IGfxbosseffect11 = "Prefab/ScenePrefab/InRaid/IGfxbosseffect11";

        /// <summary>
        /// Entries after the blank line form a second block that again mixes folders.
        /// UIUpdateConfirm is the only entry under the TItle folder, and the path holds that folder
        /// name exactly as written.
        /// </summary>
        public const string UIUpdateConfirm = "Prefab/ScenePrefab/TItle/UIUpdateConfirm";
        public const string UISpriteSubQuestSummaryBox = "Prefab/ScenePrefab/Quest/UISpriteSubQuestSummaryBox";
        public const string UISpriteQuestSlotBox = "Prefab/ScenePrefab/Quest/UISpriteQuestSlotBox";
        public const string UIDungeonSlot = "Prefab/ScenePrefab/WorldMap/UIDungeonSlot";
        public const string UISubQuest_RewardFinalPopUp = "Prefab/ScenePrefab/Quest/UISubQuest_RewardFinalPopUp";
        public const string UIQuestRenewNoticePopUp = "Prefab/ScenePrefab/Quest/UIQuestRenewNoticePopUp";
        public const string UIQuestReward_CompletePopUp = "Prefab/ScenePrefab/Quest/UIQuestReward_CompletePopUp";
        public const string UIDungeonShortcutPopUp = "Prefab/ScenePrefab/Quest/UIDungeonShortcutPopUp";
        public const string UISpriteDungeonBox = "Prefab/ScenePrefab/Quest/UISpriteDungeonBox";
        public const string UIUpgradeComplete = "Prefab/ScenePrefab/CharInfo/UIUpgradeComplete";
        public const string UIDungeonEnterPopUp = "Prefab/ScenePrefab/WorldMap/UIDungeonEnterPopUp";
        public const string UIDungeonHeroSlot = "Prefab/ScenePrefab/WorldMap/UIDungeonHeroSlot";
        public const string UIRewardSlot = "Prefab/ScenePrefab/WorldMap/UIRewardSlot";
        public const string UIForgeNew = "Prefab/ScenePrefab/Forge/UIForgeNew";
        public const string UIForgeCraftSuccessPopUp = "Prefab/ScenePrefab/Forge/UIForgeCraftSuccessPopUp";
        public const string UIForgeItemInfoPopUp = "Prefab/ScenePrefab/Forge/UIForgeItemInfoPopUp";
        /// <summary>
        /// UIHeroUpgrade, UIHeroUpgradePopUp and UIHeroUpgradeCompletePopUp are three separate
        /// constants, all under WorldMap. They are not under CharInfo, where UIUpgradeComplete
        /// sits.
        /// </summary>
        public const string UIHeroUpgrade = "Prefab/ScenePrefab/WorldMap/UIHeroUpgrade";
        public const string UIKeyRewardPopup = "Prefab/ScenePrefab/Common/UIKeyRewardPopup";
        public const string UIPanelQuestPoPUpNew = "Prefab/ScenePrefab/Quest/UIPanelQuestPoPUpNew";
        public const string UIStageSelect = "Prefab/ScenePrefab/WorldMap/UIStageSelect";
        public const string UIStageSelectRewardSlot = "Prefab/ScenePrefab/WorldMap/UIStageSelectRewardSlot";
        public const string UIStageRewardSlot = "Prefab/ScenePrefab/WorldMap/UIStageRewardSlot";
        public const string UIHeroUpgradePopUp = "Prefab/ScenePrefab/WorldMap/UIHeroUpgradePopUp";
        public const string UIHeroUpgradeCompletePopUp = "Prefab/ScenePrefab/WorldMap/UIHeroUpgradeCompletePopUp";
        public const string UIInventoryMaxPopup = "Prefab/ScenePrefab/WorldMap/UIInventoryMaxPopup";
        public const string UISellItemPopup = "Prefab/ScenePrefab/Inventory/UISellItemPopup";
        public const string UIPanelDialog = "Prefab/ScenePrefab/Town/UIPanelDialog";
        public const string UIInvenFullPopup = "Prefab/ScenePrefab/Inventory/UIInvenFullPopup";
        public const string UIPanelShopView = "Prefab/ScenePrefab/Shop/UIPanelShopView";
        public const string UISpriteShopBox = "Prefab/ScenePrefab/Shop/UISpriteShopBox";
        public const string UILevelUpPopUp = "Prefab/ScenePrefab/Common/UILevelUpPopUp";
        /// <summary>
        /// The Artifact folder entries start here. UIArtifactOpenPopUp and
        /// UIArtifactOpenResultPopUp sit under Shop instead, while UIArtifactBox_effect, further
        /// down, is under Artifact.
        /// </summary>
        public const string UIPanelArtifactView = "Prefab/ScenePrefab/Artifact/UIPanelArtifactView";
        public const string UIPanelArtifact = "Prefab/ScenePrefab/Artifact/UIPanelArtifact";
        public const string UIArtifactInven = "Prefab/ScenePrefab/Artifact/UIArtifactInven";
        public const string UIArtifactLevelUpComplete = "Prefab/ScenePrefab/Artifact/UIArtifactLevelUpComplete";
        public const string UIArtifactLevelUpPopUp = "Prefab/ScenePrefab/Artifact/UIArtifactLevelUpPopUp";
        public const string UIArtifactSlotOpen = "Prefab/ScenePrefab/Artifact/UIArtifactSlotOpen";
        public const string UIArtifactToolTip = "Prefab/ScenePrefab/Artifact/UIArtifactToolTip";
        public const string UINickName_ArletPopUp = "Prefab/ScenePrefab/Common/UINickName_ArletPopUp";
        public const string UINickName_Popup = "Prefab/ScenePrefab/Common/UINickName_Popup";
        public const string UIRetentionBox_PopUp = "Prefab/ScenePrefab/Common/UIRetentionBox_PopUp";
        /// <summary>
        /// UITombSlot, UITombScroll1 and UITombListSlot are under WorldMap. UITombScroll has almost
        /// the same name as UITombScroll1 but is a separate asset under TombRob, so the two
        /// constants are not interchangeable.
        /// </summary>
        public const string UITombSlot = "Prefab/ScenePrefab/WorldMap/UITombSlot";
        public const string UITombScroll1 = "Prefab/ScenePrefab/WorldMap/UITombScroll1";
        public const string IGFollowMonster = "Prefab/ScenePrefab/InDungeon/IGFollowMonster";
        public const string UITombDifficultySelectPoPUP = "Prefab/ScenePrefab/TombRob/UITombDifficultySelectPoPUP";
        public const string UITombResultPopUp = "Prefab/ScenePrefab/TombRob/UITombResultPopUp";
        /// <summary>
        /// In this second block, every IG entry from IGFollowMonster on is under InDungeon, even
        /// though these entries are interleaved with UI ones.
        /// </summary>
        public const string IGEffectInvincibleEndBlue = "Prefab/ScenePrefab/InDungeon/IGEffectInvincibleEndBlue";
        public const string IGEffectInvincibleLoopBlue = "Prefab/ScenePrefab/InDungeon/IGEffectInvincibleLoopBlue";
        public const string UIArtifactOpenPopUp = "Prefab/ScenePrefab/Shop/UIArtifactOpenPopUp";
        public const string UISpriteShopArtifacBox = "Prefab/ScenePrefab/Shop/UISpriteShopArtifacBox";
        public const string UIArtifactOpenResultPopUp = "Prefab/ScenePrefab/Shop/UIArtifactOpenResultPopUp";
        public const string UIPostBox = "Prefab/ScenePrefab/Post/UIPostBox";
        public const string UIPostSlot = "Prefab/ScenePrefab/Post/UIPostSlot";
        public const string IGEffectEvade = "Prefab/ScenePrefab/InDungeon/IGEffectEvade";
        public const string IGEffectHPUp = "Prefab/ScenePrefab/InDungeon/IGEffectHPUp";
        public const string IGEffectSPDUp = "Prefab/ScenePrefab/InDungeon/IGEffectSPDUp";
        public const string IGEFFont = "Prefab/ScenePrefab/InDungeon/IGEFFont";
        public const string UITreasureBox_open = "Prefab/ScenePrefab/Town/UITreasureBox_open";
        public const string UITombScroll = "Prefab/ScenePrefab/TombRob/UITombScroll";
        public const string UITombListSlot = "Prefab/ScenePrefab/WorldMap/UITombListSlot";
        public const string UIResultRewardSlot = "Prefab/ScenePrefab/InDungeon/UIResultRewardSlot";
        public const string UITombWarn = "Prefab/ScenePrefab/TombRob/UITombWarn";
        public const string UISummaryResultRewardSlot = "Prefab/ScenePrefab/InDungeon/UISummaryResultRewardSlot";
        public const string UIShopItemOpenPopUp = "Prefab/ScenePrefab/Shop/UIShopItemOpenPopUp";
        public const string UIShopPropertyOpenPopUp = "Prefab/ScenePrefab/Shop/UIShopPropertyOpenPopUp";
        public const string UICommonPopUp = "Prefab/ScenePrefab/Common/UICommonPopUp";
        public const string UISpriteShopHumbleBox = "Prefab/ScenePrefab/Shop/UISpriteShopHumbleBox";
        public const string UIGameAlarmSetPopUp = "Prefab/ScenePrefab/Town/UIGameAlarmSetPopUp";
        /// <summary>
        /// UITutorial is a UI-prefixed prefab stored under InDungeon, alongside UIPanelDungeon and
        /// UISummaryPopUp.
        /// </summary>
        public const string UITutorial = "Prefab/ScenePrefab/InDungeon/UITutorial";
        public const string IGEffectRevive = "Prefab/ScenePrefab/InDungeon/IGEffectRevive";
        public const string UINetworkAlertPopup = "Prefab/ScenePrefab/Common/UINetworkAlertPopup";
        public const string UITombDeficitPopUp = "Prefab/ScenePrefab/TombRob/UITombDeficitPopUp";
        public const string UIArtifactBox_effect = "Prefab/ScenePrefab/Artifact/UIArtifactBox_effect";
        public const string UIPackagePopUp = "Prefab/ScenePrefab/Common/UIPackagePopUp";
        /// <summary>
        /// These two notice popups differ only by Nbt in their names; both are under TombRob, as is
        /// UITombStageEnterPopUp.
        /// </summary>
        public const string UIDifficultyNoticePopUp = "Prefab/ScenePrefab/TombRob/UIDifficultyNoticePopUp";
        public const string UIDifficultyNoticeNbtPopUp = "Prefab/ScenePrefab/TombRob/UIDifficultyNoticeNbtPopUp";
        public const string UITombStageEnterPopUp = "Prefab/ScenePrefab/TombRob/UITombStageEnterPopUp";
        public const string UILoadingPopup = "Prefab/ScenePrefab/Common/UILoadingPopup";
        public const string UIAttendancePopup = "Prefab/ScenePrefab/WorldMap/UIAttendancePopup";
    }
    /// <summary>
    /// In these audio clip paths, every BGM_ constant resolves under Sound/BGM and every EF_
    /// constant under Sound/Effect; for example, EF_Btn becomes Sound/Effect/EF_Btn. Music and
    /// effect entries are interleaved, so keep the prefix and the folder matched when adding one.
    /// </summary>
    public static class SOUND
    {
        /// <summary>
        /// There are eight BGM paths: five BGM_Dungeon colour variants (Blue, Yellow, Green, White
        /// and Red), plus BGM_TreasureDungeon, BGM_Lobby and BGM_Title.
        /// </summary>
        public const string BGM_DungeonBlue = "Sound/BGM/BGM_DungeonBlue";
        public const string BGM_Lobby = "Sound/BGM/BGM_Lobby";
        public const string BGM_DungeonYellow = "Sound/BGM/BGM_DungeonYellow";
        /// <summary>
        /// EF_ChaCrash01/02 and EF_ChaMove01/02 are numbered pairs listed out of order, and each
        /// number is a separate clip.
        /// </summary>
        public const string EF_ChaCrash01 = "Sound/Effect/EF_ChaCrash01";
        public const string EF_ChaMove02 = "Sound/Effect/EF_ChaMove02";
        public const string EF_ChaMove01 = "Sound/Effect/EF_ChaMove01";
        public const string EF_ChaCrash02 = "Sound/Effect/EF_ChaCrash02";
        public const string EF_Btn = "Sound/Effect/EF_Btn";
        public const string BGM_DungeonGreen = "Sound/BGM/BGM_DungeonGreen";
        public const string BGM_DungeonWhite = "Sound/BGM/BGM_DungeonWhite";
        public const string EF_BtnDungeon = "Sound/Effect/EF_BtnDungeon";
        public const string EF_StageFail = "Sound/Effect/EF_StageFail";
        public const string EF_StageClear = "Sound/Effect/EF_StageClear";
        public const string EF_Popup_Result = "Sound/Effect/EF_Popup_Result";
        public const string EF_DungeonOpen = "Sound/Effect/EF_DungeonOpen";
        public const string BGM_TreasureDungeon = "Sound/BGM/BGM_TreasureDungeon";
        public const string BGM_DungeonRed = "Sound/BGM/BGM_DungeonRed";
        public const string BGM_Title = "Sound/BGM/BGM_Title";
        public const string EF_Craft = "Sound/Effect/EF_Craft";
        public const string EF_TreasureDungeon_monsterUI = "Sound/Effect/EF_TreasureDungeon_monsterUI";
        public const string EF_BoxOpen = "Sound/Effect/EF_BoxOpen";
        /// <summary>
        /// Three EF_Artifact_ clips close the list, and their suffixes Shield, dodge and revive are
        /// spelled here exactly as in the clip names.
        /// </summary>
        public const string EF_Artifact_Shield = "Sound/Effect/EF_Artifact_Shield";
        public const string EF_Artifact_dodge = "Sound/Effect/EF_Artifact_dodge";
        public const string EF_Artifact_revive = "Sound/Effect/EF_Artifact_revive";
    }


}
