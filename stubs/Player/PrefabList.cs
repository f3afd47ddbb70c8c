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
            // Paths the game loads with Resources.Load.
            Add("SoundCommon", typeof(SoundManager));
            Register("BossMonster/BossMonster", root =>
            {
                root.AddComponent<BoxCollider2D>();
                root.AddComponent<BossMonster>();
                root.tag = "BossMonster";
            });

            Add(Scene + "Artifact/UIArtifactBox_effect", typeof(UIPanel), typeof(ArtifactBoxEffect));
            Register(Scene + "Artifact/UIArtifactInven", root =>
            {
                // The selected artifact's details and buttons sit in its detail panel, hidden while
                // none is owned.
                ArtifactInventoryView view = root.AddComponent<ArtifactInventoryView>();
                view.ItemDetail = Scenes.Child(root, "ItemDetail");
                view.equipBtn = Under<UIButton>(view.ItemDetail, "equipBtn");
                view.levelUpBtn = Under<UIButton>(view.ItemDetail, "levelUpBtn");
                view.maxLevelBtn = Under<UIButton>(view.ItemDetail, "maxLevelBtn");
                view.levelLabel = Under<UILabel>(view.ItemDetail, "levelLabel");
                view.goldLabel = Under<UILabel>(view.ItemDetail, "goldLabel");
                view.lvUpCountLabel = Under<UILabel>(view.ItemDetail, "lvUpCountLabel");
                view.itemNameLabel = Under<UILabel>(view.ItemDetail, "itemNameLabel");
                view.effectLabel = Under<UILabel>(view.ItemDetail, "effectLabel");
                view.effectScriptLabel = Under<UILabel>(view.ItemDetail, "effectScriptLabel");
            });
            Add(Scene + "Artifact/UIArtifactLevelUpComplete", typeof(ArtifactLevelUpCompletePopUp));
            Add(Scene + "Artifact/UIArtifactLevelUpPopUp", typeof(ArtifactLevelUpPopUp));
            Add(Scene + "Artifact/UIArtifactSlotOpen", typeof(ArtifactSlotOpenPopup));
            Add(Scene + "Artifact/UIPanelArtifact", typeof(ArtifactInvenSlot), typeof(UIButton));
            Register(Scene + "Artifact/UIPanelArtifactView", root =>
            {
                // Three slots. Each slot's name and level, and its effect with the copies gauge, sit
                // on the two backgrounds it shows only for an equipped artifact; the empty and
                // closed texts are on the equip and open buttons; the max-level mark starts hidden.
                ArtifactInfoView view = root.AddComponent<ArtifactInfoView>();
                Scenes.SizeArray(view, "artifactSlotList", 3);
                foreach (ArtifactSlotView slot in view.artifactSlotList)
                {
                    GameObject go = slot.gameObject;
                    slot.NameLevelSprite = Scenes.Child(go, "NameLevelSprite");
                    slot.itemNameLabel = Under<UILabel>(slot.NameLevelSprite, "itemNameLabel");
                    slot.levelLabel = Under<UILabel>(slot.NameLevelSprite, "levelLabel");
                    slot.DesBgSprite = Scenes.Child(go, "DesBgSprite");
                    slot.itemEffectLabel = Under<UILabel>(slot.DesBgSprite, "itemEffectLabel");
                    slot.itemScriptLabel = Under<UILabel>(slot.DesBgSprite, "itemScriptLabel");
                    slot.countSlider = Under<UISlider>(slot.DesBgSprite, "countSlider");
                    slot.lvUpCountLabel = Under<UILabel>(slot.DesBgSprite, "lvUpCountLabel");
                    slot.equipArtifactButton = Under<UIButton>(go, "equipArtifactButton");
                    slot.equipScriptLabel = Under<UILabel>(slot.equipArtifactButton.gameObject, "equipScriptLabel");
                    slot.openSlotButton = Under<UIButton>(go, "openSlotButton");
                    slot.openScriptLabel = Under<UILabel>(slot.openSlotButton.gameObject, "openScriptLabel");
                    slot.lvUpMaxButton = Scenes.Hidden<UIButton>(go, "lvUpMaxButton");
                }
            });
            Register(Scene + "CharInfo/UICharInfo", root =>
            {
                // A max-level button shows only in place of its upgrade button, at the last level.
                CharInfoView view = root.AddComponent<CharInfoView>();
                view.hpMaxLvButton = Scenes.Hidden<UIButton>(root, "hpMaxLvButton");
                view.spdMaxLvButton = Scenes.Hidden<UIButton>(root, "spdMaxLvButton");
                view.saleBonusMaxLvButton = Scenes.Hidden<UIButton>(root, "saleBonusMaxLvButton");
                view.potionMaxLvButton = Scenes.Hidden<UIButton>(root, "potionMaxLvButton");
            });
            Add(Scene + "CharInfo/UIUpgradeComplete", typeof(CharLvUpCompletePopUp));

            Add(Scene + "Common/UIBasicAlertPopup", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UIBasicPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UICommonAlertPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UICommonPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UINickName_ArletPopUp", typeof(UIPanel), typeof(CommonAlertPopUp));
            Add(Scene + "Common/UIKeyRewardPopup", typeof(UIPanel), typeof(KeyRewardEffect));
            Add(Scene + "Common/UILevelUpPopUp", typeof(CharLevelPopUpView));
            Register(Scene + "Common/UILoadingPopup", root =>
            {
                root.AddComponent<UIPanel>();
                NoCloseButton(root.AddComponent<UILoadingPopup>());
            });
            Register(Scene + "Common/UINetworkAlertPopup", root =>
            {
                // Blocking: its reset button is the only way on.
                root.AddComponent<UIPanel>();
                NetworkAlertPopUp popup = root.AddComponent<NetworkAlertPopUp>();
                NoCloseButton(popup);
                popup.anotherButton = Scenes.Hidden<UIButton>(root, "anotherButton");
            });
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
            Register(Scene + "Forge/UIForgeCraftSuccessPopUp", root =>
            {
                CompletePopUpView view = root.AddComponent<CompletePopUpView>();
                view.craftItemGrid = GridInScrollView(root, "craftItemGrid");
            });
            Register(Scene + "Forge/UIForgeItemInfoPopUp", root =>
            {
                ItemDetailPopup view = root.AddComponent<ItemDetailPopup>();
                view.craftItemGrid = GridInScrollView(root, "craftItemGrid");
            });
            Register(Scene + "Forge/UIForgeNew", root =>
            {
                // Each tab's first child is its selected mark; each of the three material slots is
                // an icon button with its "have/need" label.
                ForgeNewView view = root.AddComponent<ForgeNewView>();
                view.goodsButton = Tab(root, "goodsButton");
                view.weaponButton = Tab(root, "weaponButton");
                view.armorButton = Tab(root, "armorButton");
                view.accessoryButton = Tab(root, "accessoryButton");
                Scenes.SizeArray(view, "materialList", 3, typeof(UISprite), typeof(UIButton));
                // Four recipes a row (the view scrolls to a recipe's row).
                view.gridView = Scenes.Child(root, "gridView", typeof(UIGrid)).GetComponent<UIGrid>();
                view.gridView.maxPerLine = 4;
                view.gridView.cellWidth = view.gridView.cellHeight = 130f;
                foreach (GameObject slot in view.materialList) Scenes.Child(slot, "countLabel", typeof(UILabel));
            });
            Add(Scene + "Forge/UIItemCreatePopup", typeof(CreateItemView));

            // A stage hero: the cart meets it by its tag when their boxes touch.
            foreach (string hero in new[] { "IGArcherHero", "IGKnightHero", "IGMagicianHero" })
                Register(Scene + "InDungeon/" + hero, root =>
                {
                    root.AddComponent<Hero>();
                    root.AddComponent<HeroControl>();
                    root.AddComponent<BoxCollider2D>();
                    root.tag = "Hero";
                });
            Register(Scene + "InDungeon/IGCart", Cart);
            Add(Scene + "InDungeon/IGEFFont", typeof(EFFont));
            Add(Scene + "InDungeon/IGEffectEvade");
            Add(Scene + "InDungeon/IGEffectHPUp");
            Add(Scene + "InDungeon/IGEffectInvincibleEndBlue");
            Add(Scene + "InDungeon/IGEffectInvincibleLoopBlue");
            Add(Scene + "InDungeon/IGEffectRevive");
            Add(Scene + "InDungeon/IGEffectSPDUp");
            Register(Scene + "InDungeon/IGFollowMonster", root =>
            {
                // The tomb's boss: its sprite on a child; the cart knows it by its tag when their
                // boxes touch.
                root.AddComponent<FollowMonster>();
                root.AddComponent<BoxCollider2D>();
                root.tag = "BossMonster";
                Scenes.Child(root, "body", typeof(SpriteRenderer));
            });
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
                // Its test-loop button shows only in that mode; its ways out are its three
                // buttons and the back key, no close button.
                SummaryPopUpControl summary = root.AddComponent<SummaryPopUpControl>();
                summary.btnTestLoop = Scenes.Hidden<UIButton>(root, "btnTestLoop");
                NoCloseButton(summary);
            });
            Register(Scene + "InDungeon/UISummaryResultRewardSlot", root => ItemSlot(root, typeof(StageSelectRewardSlot)));
            Register(Scene + "InDungeon/UITutorial", root =>
            {
                // A page for each of the four guide texts; the last page's text sits on that page.
                TutorialView view = root.AddComponent<TutorialView>();
                Scenes.SizeArray(view, "showObject", 4);
                view.labelLastDesc = Under<UILabel>(view.showObject[3], "labelLastDesc");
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
            Register(Scene + "Quest/UIPanelQuestPoPUpNew", root =>
            {
                // The sub-quest steps: segments on a bar and the step labels, under the object shown
                // for sub-quests.
                QuestNewPopup popup = root.AddComponent<QuestNewPopup>();
                Inside(popup, "stepObject", "stepLabel", "finalRewardCountLabel");
                popup.progressStep = ProgressSteps(popup.stepObject);
            });
            Add(Scene + "Quest/UIQuestRenewNoticePopUp", typeof(QuestRenewNoticePopup));
            Add(Scene + "Quest/UIQuestReward_CompletePopUp", typeof(QuestCompletePopup));
            Add(Scene + "Quest/UISpriteQuestSlotBox", typeof(UIWidget), typeof(QuestSlotBox));
            Register(Scene + "Quest/UISpriteSubQuestSummaryBox", root =>
            {
                // A visitor comes in from the left edge, left of where it wanders, and walks back
                // there when it leaves.
                SubQuestSummaryBoxView visitor = root.AddComponent<SubQuestSummaryBoxView>();
                visitor.startPosition = new Vector3(-600, 0, 0);
                visitor.speed = 300;
            });
            Register(Scene + "Quest/UISubQuest_RewardFinalPopUp", root =>
            {
                root.AddComponent<SubQuestRewardFinalPopup>().progressStep = ProgressSteps(root);
            });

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
            // Its ways out are its two buttons and the back key, no close button.
            Register(Scene + "TombRob/UITombResultPopUp", root => NoCloseButton(root.AddComponent<TombResultPopUp>()));
            Add(Scene + "TombRob/UITombScroll", typeof(TombMapview));
            Add(Scene + "TombRob/UITombStageEnterPopUp", typeof(TombEnterPopup));
            Add(Scene + "TombRob/UITombWarn");

            Register(Scene + "Town/UIGameAlarmSetPopUp", root =>
            {
                // The night row (shown in Korean only) holds its toggle and mark.
                AlarmSetPopupView view = root.AddComponent<AlarmSetPopupView>();
                view.objectNight = Scenes.Child(root, "objectNight");
                view.buttonNight = Scenes.Child(view.objectNight, "buttonNight", typeof(UIButton)).GetComponent<UIButton>();
                view.spriteNight = Scenes.Child(view.objectNight, "spriteNight", typeof(UISprite)).GetComponent<UISprite>();
            });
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
                // The places sit in the visitors' grid, where the view looks for the visitors.
                QuestSummaryView summary = Scenes.Child(root, "QuestSummaryView", typeof(QuestSummaryView)).GetComponent<QuestSummaryView>();
                summary.gridSubQuest = Scenes.Child(summary.gameObject, "gridSubQuest");
                summary.subQuestPostion = new Transform[4];
                for (int i = 0; i < 4; i++) summary.subQuestPostion[i] = Scenes.Child(summary.gridSubQuest, "subQuestPostion[" + i + "]").transform;
            });
            Add(Scene + "Town/UITreasureBox_open", typeof(CloseDurationPopup));
            Register(Scene + "UIToolTipBox", root =>
            {
                // The text on its box.
                root.AddComponent<DescriptionTooltip>();
                Scenes.Child(root, "box", typeof(UISprite));
            });

            Register(Scene + "WorldMap/UIAttendancePopup", root =>
            {
                // Seven days; each check mark animates on its day.
                DailyRewardView view = root.AddComponent<DailyRewardView>();
                Scenes.SizeArray(view, "rewardCheckSprite", 7, typeof(UISprite), typeof(Animation));
            });
            Register(Scene + "WorldMap/UIDungeonEnterPopUp", root =>
            {
                // Its detail panel is instantiated on enable; the field holds none before that.
                root.AddComponent<DungeonHeroView>().detailView = Scenes.Hidden<DungeonHeroDetailView>(root, "detailView");
            });
            Add(Scene + "WorldMap/UIDungeonHeroSlot", typeof(DungeonHeroSlot));
            Register(Scene + "WorldMap/UIDungeonSlot", root =>
            {
                // Three floors a dungeon; the navigation has a mark for each of the four dungeons.
                DungeonSlot slot = root.AddComponent<DungeonSlot>();
                Scenes.SizeArray(slot, "stageList", 3);
                // A stage's start button shows with its open look only.
                foreach (StageHeroSlot stage in slot.stageList)
                {
                    stage.openUI = Scenes.Child(stage.gameObject, "openUI");
                    stage.gameEnterBtn = Scenes.Child(stage.openUI, "gameEnterBtn", typeof(UIButton)).GetComponent<UIButton>();
                }
                DungeonNavi navi = Scenes.Child(root, "navi", typeof(DungeonNavi)).GetComponent<DungeonNavi>();
                slot.navi = navi;
                Scenes.SizeArray(navi, "spriteOn", 4);
                Scenes.SizeArray(navi, "spriteLock", 4);
                Scenes.SizeArray(navi, "btnCenter", 4);
            });
            Register(Scene + "WorldMap/UIHeroUpgrade", HeroUpgrade);
            Add(Scene + "WorldMap/UIHeroUpgradeCompletePopUp", typeof(HeroUpgradeComplete));
            Register(Scene + "WorldMap/UIHeroUpgradePopUp", HeroUpgrade);
            Add(Scene + "WorldMap/UIInventoryMaxPopup", typeof(InventoryMaxPopup));
            Add(Scene + "WorldMap/UIRewardItemSlot", typeof(RewardItemSlot));
            Register(Scene + "WorldMap/UIRewardSlot", root => ItemSlot(root, typeof(RewardSlot)));
            Register(Scene + "WorldMap/UIStageRewardSlot", root => ItemSlot(root, typeof(RewardSlot)));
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

        // The cart (the stage's prefab, the boss raid's scene object): its animation control and the
        // Rigidbody2D that takes its contacts on the root, its skinned body on a child, and the box
        // monsters hit on the child that the invincibility turns off, on the Monster layer the
        // cart's hit check asks for.
        public static void Cart(GameObject root)
        {
            root.AddComponent<CartControl>();
            Cart cart = root.AddComponent<Cart>();
            root.tag = "Player";
            root.AddComponent<Rigidbody2D>();
            Scenes.Child(root, "body", typeof(SkinnedMeshRenderer));
            Scenes.Child(root, "MonsterCollider", typeof(BoxCollider2D)).layer = LayerMask.NameToLayer("Monster");
            // Its stop-point mark (a placeholder would be one without sprites).
            typeof(Cart).GetField("m_StopPointEff", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(cart, Scenes.StopPointMark(root, "m_StopPointEff"));
        }

        // An item icon: one button for tap (the item's detail) and hold (its tooltip).
        static void ItemSlot(GameObject root, Type view)
        {
            root.AddComponent<UIWidget>();
            UIButtonEx button = root.AddComponent<UIButtonEx>();
            root.AddComponent(view);
            root.AddComponent<ItemToolTip>().button = button;
        }

        // A stage hero's detail panel: the star cost label sits in the cost box that hides at the
        // max level.
        static void HeroUpgrade(GameObject root)
        {
            DungeonHeroDetailView view = root.AddComponent<DungeonHeroDetailView>();
            GameObject cost = Scenes.Child(root, "lvUpStar");
            view.lvUpStarLabel = Scenes.Child(cost, "lvUpStarLabel", typeof(UILabel)).GetComponent<UILabel>();
        }

        // A grid that sits in a scroll view, as the code resets the grid's parent.
        static UIGrid GridInScrollView(GameObject root, string name)
        {
            GameObject scroll = Scenes.Child(root, "scrollView", typeof(UIScrollView));
            return Scenes.Child(scroll, name, typeof(UIGrid)).GetComponent<UIGrid>();
        }

        // A tab button with its selected mark as first child.
        static UIButton Tab(GameObject root, string name)
        {
            GameObject tab = Scenes.Child(root, name, typeof(UIButton));
            Scenes.Child(tab, "selected", typeof(UISprite));
            return tab.GetComponent<UIButton>();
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

        // A progress bar of five step segments, hidden until a step is done; each segment's width
        // is a share of the bar's.
        static GameObject[] ProgressSteps(GameObject parent)
        {
            GameObject bar = Scenes.Child(parent, "progressBar", typeof(UISprite));
            bar.GetComponent<UISprite>().width = 400;
            GameObject[] steps = new GameObject[5];
            for (int i = 0; i < steps.Length; i++)
            {
                steps[i] = Scenes.Child(bar, "progressStep[" + i + "]", typeof(UISprite));
                steps[i].SetActive(false);
            }
            return steps;
        }

        // A view that has no close button: the field's object is there but hidden.
        public static void NoCloseButton(MonoPopupBehaviour view)
        {
            view.closeButton = Scenes.Hidden<UIButton>(view.gameObject, "closeButton");
        }

        // A child carrying T.
        static T Under<T>(GameObject parent, string name) where T : Component
        {
            return Scenes.Child(parent, name, typeof(T)).GetComponent<T>();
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
