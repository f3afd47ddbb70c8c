// Stand-in for the engine's player for this game: the prefab list. Every Resources path the code
// opens, with the component types its root carries (where an untyped Create is cast or its component
// looked up, that type). Fields the engine's placeholders fill need nothing here; arrays given a
// length in the class get one child per slot, and a few prefabs get the children their code needs.
// Also the tables the app carries in Resources (Script/tb_*, read before the first download), made
// from data/Script as the CDN frames them.
using System;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace Player
{
    public static class PrefabList
    {
        const string Scene = "Prefab/ScenePrefab/";

        // The title scene's serialized prefab reference (TitleView.sessionExpire), not a path the
        // code opens.
        public const string SessionExpire = "Player/SessionExpire";

        public static void Register()
        {
            RegisterTables();
            Add(SessionExpire, typeof(SessionExpireView));
            // Resources paths of section 8.
            Add("SoundCommon", typeof(SoundManager));
            Register("BossMonster/", root =>
            {
                root.AddComponent<BoxCollider2D>();
                root.AddComponent<BossMonster>();
                root.tag = "BossMonster";
            });

            Add(Scene + "Artifact/UIArtifactBox_effect", typeof(UIPanel), typeof(ArtifactBoxEffect));
            Add(Scene + "Artifact/UIArtifactInven", typeof(ArtifactInventoryView));
            Add(Scene + "Artifact/UIArtifactLevelUpComplete", typeof(ArtifactLevelUpCompletePopUp));
            Add(Scene + "Artifact/UIArtifactLevelUpPopUp", typeof(ArtifactLevelUpPopUp));
            Add(Scene + "Artifact/UIArtifactSlotOpen", typeof(ArtifactSlotOpenPopup));
            Add(Scene + "Artifact/UIPanelArtifact", typeof(ArtifactInvenSlot), typeof(UIButton));
            Add(Scene + "Artifact/UIPanelArtifactView", typeof(ArtifactInfoView));
            Add(Scene + "CharInfo/UICharInfo", typeof(CharInfoView));
            Add(Scene + "CharInfo/UIUpgradeComplete", typeof(CharLvUpCompletePopUp));

            Add(Scene + "Common/UIBasicAlertPopup", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UIBasicPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UICommonAlertPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UICommonPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UINickName_ArletPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UIKeyRewardPopup", typeof(KeyRewardEffect));
            Add(Scene + "Common/UILevelUpPopUp", typeof(CharLevelPopUpView));
            Register(Scene + "Common/UILoadingPopup", root =>
            {
                root.AddComponent<UIPanel>();
                NoCloseButton(root.AddComponent<UILoadingPopup>());
            });
            Add(Scene + "Common/UINetworkAlertPopup", typeof(UIPanel), typeof(NetworkAlertPopUp));
            // A nickname must be chosen: no way to close it.
            Register(Scene + "Common/UINickName_Popup", root => NoCloseButton(root.AddComponent<NicknamePopupView>()));
            // Its refund button is part of the refund guide.
            Register(Scene + "Common/UIPackagePopUp", root => Inside(root.AddComponent<PackagePopupView>(), "refundGuide", "refundButton"));
            Register(Scene + "Common/UIRetentionBox_PopUp", root =>
            {
                // The reward, the cooldown and the message each show with their own widgets.
                GiftBoxPopup popup = root.AddComponent<GiftBoxPopup>();
                Inside(popup, "objReward", "spriteItem", "labelAmount", "buttonConfirm");
                Inside(popup, "objCoolTime", "labelTime", "buttonOpen", "labelCost");
                Inside(popup, "objMessage", "labelMessage", "buttonOK");
            });

            Add(Scene + "Forge/UICraftSlotItem", typeof(CraftItemSlot));
            Add(Scene + "Forge/UIForgeCraftCompletePopUp", typeof(CompletePopUpView));
            Add(Scene + "Forge/UIForgeCraftSuccessPopUp", typeof(CompletePopUpView));
            Add(Scene + "Forge/UIForgeItemInfoPopUp", typeof(ItemDetailPopup));
            Add(Scene + "Forge/UIForgeNew", typeof(ForgeNewView));
            Add(Scene + "Forge/UIItemCreatePopup", typeof(CreateItemView));

            Add(Scene + "InDungeon/IGArcherHero", typeof(Hero), typeof(HeroControl));
            Add(Scene + "InDungeon/IGKnightHero", typeof(Hero), typeof(HeroControl));
            Add(Scene + "InDungeon/IGMagicianHero", typeof(Hero), typeof(HeroControl));
            Register(Scene + "InDungeon/IGCart", root =>
            {
                // The cart's animation control on its root, its skinned body on a child.
                root.AddComponent<CartControl>();
                Cart cart = root.AddComponent<Cart>();
                root.tag = "Player";
                Scenes.Child(root, "body", typeof(SkinnedMeshRenderer));
                // Its stop-point mark (a placeholder would be one without sprites).
                typeof(Cart).GetField("m_StopPointEff", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cart, Scenes.StopPointMark(root, "m_StopPointEff"));
            });
            Add(Scene + "InDungeon/IGEFFont", typeof(EFFont));
            Add(Scene + "InDungeon/IGEffectEvade");
            Add(Scene + "InDungeon/IGEffectHPUp");
            Add(Scene + "InDungeon/IGEffectInvincibleEndBlue");
            Add(Scene + "InDungeon/IGEffectInvincibleLoopBlue");
            Add(Scene + "InDungeon/IGEffectRevive");
            Add(Scene + "InDungeon/IGEffectSPDUp");
            Add(Scene + "InDungeon/IGFollowMonster", typeof(FollowMonster));
            Add(Scene + "InDungeon/IGfxbind");
            Add(Scene + "InDungeon/IGfxfreeze01");
            Add(Scene + "InDungeon/IGfxpoison01");
            Add(Scene + "InDungeon/IGfxrecover01");
            // The HUD root is the only popup on its root; the InGameUIControl is on a child and the
            // press area (DungeonKeyListener with its UIWidget) is a placeholder child. The HUD
            // closes with the scene only.
            Register(Scene + "InDungeon/UIPanelDungeon", root =>
            {
                root.AddComponent<UIPanel>();
                UIPanelDungeon hud = root.AddComponent<UIPanelDungeon>();
                NoCloseButton(hud);
                hud.inGameUIControl = Scenes.Child(root, "inGameUIControl", typeof(InGameUIControl)).GetComponent<InGameUIControl>();
                NoCloseButton(hud.inGameUIControl);
            });
            Add(Scene + "InDungeon/UIPanelPausePopup", typeof(PausePopUpControl));
            Register(Scene + "InDungeon/UISummaryPopUp", root =>
            {
                // Its test-loop button shows only in that mode.
                root.AddComponent<SummaryPopUpControl>().btnTestLoop = Scenes.Hidden<UIButton>(root, "btnTestLoop");
            });
            Register(Scene + "InDungeon/UISummaryResultRewardSlot", root => ItemSlot(root, typeof(StageSelectRewardSlot)));
            Register(Scene + "InDungeon/UITutorial", root =>
            {
                Scenes.SizeArray(root.AddComponent<TutorialView>(), "showObject", 3);
            });

            Add(Scene + "Inventory/UIInventoryPopup", typeof(InventoryView));
            Register(Scene + "Inventory/UIPanelItems", root => ItemSlot(root, typeof(InventoryItem)));
            Add(Scene + "Inventory/UISellItemPopup", typeof(SellItemPopup));
            Register(Scene + "Inventory/UIInvenUpgradePopup", root =>
            {
                // Its grid sits in a scroll view.
                InventoryUpgrade view = root.AddComponent<InventoryUpgrade>();
                GameObject scroll = Scenes.Child(root, "scrollView", typeof(UIScrollView));
                view.gridView = Scenes.Child(scroll, "gridView", typeof(UIGrid)).GetComponent<UIGrid>();
            });

            Add(Scene + "Post/UIPostBox", typeof(PostView));
            Add(Scene + "Post/UIPostSlot", typeof(PostSlot));

            Add(Scene + "Quest/UIDungeonShortcutPopUp", typeof(DungeonShortcutPopup));
            Add(Scene + "Quest/UISpriteDungeonBox", typeof(DungeonShortcutSlot));
            Add(Scene + "Quest/UIPanelQuestPoPUpNew", typeof(QuestNewPopup));
            Add(Scene + "Quest/UIQuestRenewNoticePopUp", typeof(QuestRenewNoticePopup));
            Add(Scene + "Quest/UIQuestReward_CompletePopUp", typeof(QuestCompletePopup));
            Add(Scene + "Quest/UISpriteQuestSlotBox", typeof(UIWidget), typeof(QuestSlotBox));
            Add(Scene + "Quest/UISpriteSubQuestSummaryBox", typeof(SubQuestSummaryBoxView));
            Add(Scene + "Quest/UISubQuest_RewardFinalPopUp", typeof(SubQuestRewardFinalPopup));

            Add(Scene + "Shop/UIArtifactOpenPopUp", typeof(ArtifactOpenPopUp));
            Add(Scene + "Shop/UIArtifactOpenResultPopUp", typeof(UIPanel), typeof(ArtifactOpenResultPopUp));
            Register(Scene + "Shop/UIPanelShopView", root =>
            {
                // Its refund button is part of the refund guide, which shows only where the gem tab
                // shows it.
                ShopView shop = root.AddComponent<ShopView>();
                Inside(shop, "reFundGuide", "RefundButton");
                shop.reFundGuide.SetActive(false);
            });
            Add(Scene + "Shop/UIShopPropertyOpenPopUp", typeof(ShopItemOpenPopUp));
            // The price with its currency icons, hidden while box tickets show instead.
            Register(Scene + "Shop/UISpriteShopArtifacBox", root => Inside(root.AddComponent<ShopGemBox>(), "gemPriceObj", "gemPriceLabel", "gemSprite", "goldSprite"));
            Register(Scene + "Shop/UISpriteShopBox", root => Inside(root.AddComponent<ShopGemBox>(), "gemPriceObj", "gemPriceLabel", "gemSprite", "goldSprite"));
            Register(Scene + "Shop/UISpriteShopHumbleBox", root =>
            {
                // Its waiting button, shown instead of the claim button during the cooldown, does nothing.
                root.AddComponent<ShopHumbleBox>().btnWait = Scenes.Child(root, "btnWait", typeof(UIButton));
            });

            Add(Scene + "TombRob/UIDifficultyNoticeNbtPopUp", typeof(TombHelpPopup));
            Add(Scene + "TombRob/UIDifficultyNoticePopUp", typeof(TombHelpPopup));
            Add(Scene + "TombRob/UITombDeficitPopUp", typeof(TombDeficitPopup));
            Register(Scene + "TombRob/UITombDifficultySelectPoPUP", root =>
            {
                // Three doors.
                TombDifficultySelect view = root.AddComponent<TombDifficultySelect>();
                Scenes.SizeArray(view, "BtnArray", 3);
                Scenes.SizeArray(view, "BtnInactiveArray", 3);
                Scenes.SizeArray(view, "DoorSpriteArray", 3);
            });
            Add(Scene + "TombRob/UITombResultPopUp", typeof(TombResultPopUp));
            Add(Scene + "TombRob/UITombScroll", typeof(TombMapview));
            Add(Scene + "TombRob/UITombStageEnterPopUp", typeof(TombEnterPopup));
            Add(Scene + "TombRob/UITombWarn");

            Add(Scene + "Town/UIGameAlarmSetPopUp", typeof(AlarmSetPopupView));
            Add(Scene + "Town/UIOptionPopUp", typeof(OptionPopupView));
            Add(Scene + "Town/UIPanelDialog", typeof(DialogPopup));
            Register(Scene + "Town/UITown", root =>
            {
                // The town view with its quest summary, whose visitors stand at four places.
                // The town is no popup to close; its test-loop button shows only in that mode.
                TownMainView town = root.AddComponent<TownMainView>();
                NoCloseButton(town);
                town.btnTestLoop = Scenes.Hidden<UIButton>(root, "btnTestLoop");
                // One new-mail badge on the mail button serves both fields.
                town.spriteNewPost = town.postNewSprite = Scenes.Child(root, "spriteNewPost", typeof(UISprite)).GetComponent<UISprite>();
                GameObject summary = Scenes.Child(root, "QuestSummaryView", typeof(QuestSummaryView));
                Scenes.SizeArray(summary.GetComponent<QuestSummaryView>(), "subQuestPostion", 4);
            });
            Add(Scene + "Town/UITreasureBox_open", typeof(CloseDurationPopup));
            Add(Scene + "UIToolTipBox", typeof(DescriptionTooltip));

            Register(Scene + "WorldMap/UIAttendancePopup", root =>
            {
                // Seven days; each check mark animates on its day.
                DailyRewardView view = root.AddComponent<DailyRewardView>();
                Scenes.SizeArray(view, "rewardCheckSprite", 7, typeof(UISprite), typeof(Animation));
            });
            Add(Scene + "WorldMap/UIDungeonEnterPopUp", typeof(DungeonHeroView));
            Add(Scene + "WorldMap/UIDungeonHeroSlot", typeof(DungeonHeroSlot));
            Register(Scene + "WorldMap/UIDungeonSlot", root =>
            {
                // Three floors a dungeon; the navigation has a mark for each of the four dungeons.
                DungeonSlot slot = root.AddComponent<DungeonSlot>();
                Scenes.SizeArray(slot, "stageList", 3);
                DungeonNavi navi = Scenes.Child(root, "navi", typeof(DungeonNavi)).GetComponent<DungeonNavi>();
                slot.navi = navi;
                Scenes.SizeArray(navi, "spriteOn", 4);
                Scenes.SizeArray(navi, "spriteLock", 4);
                Scenes.SizeArray(navi, "btnCenter", 4);
            });
            Add(Scene + "WorldMap/UIHeroUpgrade", typeof(DungeonHeroDetailView));
            Add(Scene + "WorldMap/UIHeroUpgradeCompletePopUp", typeof(HeroUpgradeComplete));
            Add(Scene + "WorldMap/UIHeroUpgradePopUp", typeof(DungeonHeroDetailView));
            Add(Scene + "WorldMap/UIInventoryMaxPopup", typeof(InventoryMaxPopup));
            Add(Scene + "WorldMap/UIRewardItemSlot", typeof(RewardItemSlot));
            Add(Scene + "WorldMap/UIRewardSlot", typeof(RewardSlot));
            Add(Scene + "WorldMap/UIStageRewardSlot", typeof(RewardSlot));
            Add(Scene + "WorldMap/UIStageSelect", typeof(WorldMapStep2));
            Register(Scene + "WorldMap/UIStageSelectRewardSlot", root => ItemSlot(root, typeof(StageSelectRewardSlot)));
            Register(Scene + "WorldMap/UITombListSlot", root =>
            {
                // Ten floors a page.
                Scenes.SizeArray(root.AddComponent<TombListSlot>(), "tombSlot", 10);
            });
            Add(Scene + "WorldMap/UIWorldMap", typeof(WorldMapView));
        }

        // The built-in tables: Resources "Script/<table>", framed with NetCrypt's RC4 and SHA1 tail.
        static void RegisterTables()
        {
            string data = FindDataDir();
            if (data == null)
            {
                Debug.LogWarning("Player: no data/Script folder found, so no built-in tables");
                return;
            }
            NetCrypt.MakeKey();
            foreach (string file in Directory.GetFiles(Path.Combine(data, "Script"), "*.csv"))
                StandInHost.RegisterTextAsset("Script/" + Path.GetFileNameWithoutExtension(file), NetCrypt.EncryptRC4WithSha1(File.ReadAllBytes(file)));
        }

        // The data folder: the first data/ with Script/ up from the program or the current folder.
        public static string FindDataDir()
        {
            foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    string candidate = Path.Combine(dir.FullName, "data");
                    if (Directory.Exists(Path.Combine(candidate, "Script"))) return candidate;
                }
            }
            return null;
        }

        // An item icon: one button for tap (the item's detail) and hold (its tooltip).
        static void ItemSlot(GameObject root, Type view)
        {
            root.AddComponent<UIWidget>();
            UIButtonEx button = root.AddComponent<UIButtonEx>();
            root.AddComponent(view);
            root.AddComponent<ItemToolTip>().button = button;
        }

        // A part of the prefab (a GameObject field) and the fields whose objects sit inside it, so
        // that they show and hide with it.
        static void Inside(Component owner, string part, params string[] fields)
        {
            GameObject parent = Scenes.Child(owner.gameObject, part);
            owner.GetType().GetField(part).SetValue(owner, parent);
            foreach (string name in fields)
            {
                FieldInfo f = owner.GetType().GetField(name);
                GameObject go = Scenes.Child(parent, name);
                f.SetValue(owner, f.FieldType == typeof(GameObject) ? go : (object)go.AddComponent(f.FieldType));
            }
        }

        // A view that has no close button: the field's object is there but hidden.
        public static void NoCloseButton(MonoPopupBehaviour view)
        {
            view.closeButton = Scenes.Hidden<UIButton>(view.gameObject, "closeButton");
        }

        static void Add(string path, params Type[] components)
        {
            Register(path, root =>
            {
                foreach (Type t in components) root.AddComponent(t);
            });
        }

        // After the builder: arrays whose class gives them a length get one child per empty slot.
        static void Register(string path, Action<GameObject> build)
        {
            StandInHost.RegisterPrefab(path, root =>
            {
                build(root);
                foreach (Component c in root.GetComponents<Component>()) FillSizedArrays(c);
            });
        }

        static void FillSizedArrays(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Assembly != typeof(Component).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.FieldType.IsArray || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    Type element = f.FieldType.GetElementType();
                    if (element != typeof(GameObject) && element != typeof(Transform) && !typeof(Component).IsAssignableFrom(element)) continue;
                    Array array = f.GetValue(c) as Array;
                    if (array == null || array.Length == 0) continue;
                    bool empty = true;
                    foreach (object o in array) if (o != null) empty = false;
                    if (empty) Scenes.SizeArray(c, f.Name, array.Length);
                }
            }
        }
    }
}
