// Stand-in for the engine's player for this game: the scenes, built in code. Objects are named as the
// code finds them (GameObject.Find names, tags, FindObjectOfType); serialized fields are set only where
// the engine stand-in's placeholders can't make them right (prefab references, one object serving two
// fields, arrays that need a length, objects inactive at start).
using System;
using UnityEngine;

namespace Player
{
    public static class Scenes
    {
        public static void Register()
        {
            StandInHost.RegisterScene("TitleScene", BuildTitle);
            StandInHost.RegisterScene("TownScene", BuildTown);
            StandInHost.RegisterScene("Dungeon", BuildDungeon);
            // Scene scripts the code has but never loads by name; `--scene NAME` opens them.
            StandInHost.RegisterScene("BossRaidScene", BuildBossRaid);
            StandInHost.RegisterScene("InGameScene", BuildInGame);
        }

        // ---- helpers ----

        public static GameObject Child(GameObject parent, string name, params Type[] components)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // A child carrying T, inactive at start.
        public static T Hidden<T>(GameObject parent, string name) where T : Component
        {
            GameObject go = Child(parent, name, typeof(T));
            go.SetActive(false);
            return go.GetComponent<T>();
        }

        // The NGUI root with its UI camera; popups are parented to it.
        static GameObject UIRootObject()
        {
            GameObject root = Child(null, "UI Root", typeof(UIRoot));
            Child(root, "Camera", typeof(Camera), typeof(UICamera));
            return root;
        }

        static GameObject MainCamera(params Type[] components)
        {
            return MainCamera(null, components);
        }

        static GameObject MainCamera(GameObject parent, params Type[] components)
        {
            GameObject go = Child(parent, "Main Camera", typeof(Camera));
            go.tag = "MainCamera";
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        // Fills an array field with child objects carrying the element type (and any extra
        // components), one per slot, named field[i].
        public static void SizeArray(Component owner, string field, int length, params Type[] extra)
        {
            System.Reflection.FieldInfo f = owner.GetType().GetField(field,
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
            Type element = f.FieldType.GetElementType();
            Array array = Array.CreateInstance(element, length);
            for (int i = 0; i < length; i++)
            {
                GameObject go = Child(owner.gameObject, field + "[" + i + "]");
                foreach (Type t in extra) go.AddComponent(t);
                if (element == typeof(GameObject)) array.SetValue(go, i);
                else if (element == typeof(Transform)) array.SetValue(go.transform, i);
                else array.SetValue(go.GetComponent(element) ?? go.AddComponent(element), i);
            }
            f.SetValue(owner, array);
        }

        // The stop-point mark with its two (blank) sprites, blue and yellow.
        public static GameObject StopPointMark(GameObject parent, string name)
        {
            GameObject mark = Child(parent, name, typeof(TileEffectControl));
            mark.GetComponent<TileEffectControl>().DungeonStopPoint = new[] { new Sprite(), new Sprite() };
            return mark;
        }

        // ---- TitleScene ----

        static void BuildTitle()
        {
            Child(null, "NetTaskManager", typeof(NetTaskManager));
            GameObject ui = UIRootObject();

            // TitleView finds its DLCDownloader on its own object (the file downloader is a
            // placeholder child).
            GameObject titleObject = Child(ui, "TitleView", typeof(TitleView), typeof(DLCDownloader));
            TitleView title = titleObject.GetComponent<TitleView>();
            DLCDownloader downloader = titleObject.GetComponent<DLCDownloader>();

            // One update prompt serves both fields.
            GameObject update = Child(titleObject, "UpdateConfirm", typeof(UpdatePopUpView));
            title.UpdateConfirm = update;
            downloader.UpdateConfirm = update.GetComponent<UpdatePopUpView>();

            // The guest-login panel opens on the guest button.
            GameObject guest = Child(titleObject, "panelGuestLogin", typeof(GuestLoginVIew));
            guest.SetActive(false);
            title.panelGuestLogin = guest;

            // The black cover shows only when moving to the town.
            title.panelBlack = Child(titleObject, "panelBlack");
            title.panelBlack.SetActive(false);

            // The download labels sit on their progress bars and hide with them.
            title.downProgress = Child(titleObject, "downProgress", typeof(UIProgressBar)).GetComponent<UIProgressBar>();
            title.downLabel = Child(title.downProgress.gameObject, "downLabel", typeof(UILabel)).GetComponent<UILabel>();
            title.downProgressCount = Child(titleObject, "downProgressCount", typeof(UIProgressBar)).GetComponent<UIProgressBar>();
            title.downCountLabel = Child(title.downProgressCount.gameObject, "downCountLabel", typeof(UILabel)).GetComponent<UILabel>();

            // The title is no popup to close: its close button stays hidden.
            PrefabList.NoCloseButton(title);

            // A prefab, instantiated after the game login.
            title.sessionExpire = Resources.Load<GameObject>(PrefabList.SessionExpire);
        }

        // ---- TownScene ----

        static void BuildTown()
        {
            MainCamera();
            UIRootObject();
            Child(null, "TownInitializer", typeof(TownInitializer));
            // The lobby: its root takes the lobby bundle prefab; the merchant plays "bigidle".
            GameObject lobby = Child(null, "Lobby", typeof(LobbyView));
            LobbyView view = lobby.GetComponent<LobbyView>();
            view.root = Child(lobby, "root");
            view.merchant = Child(lobby, "merchant", typeof(Animation));
        }

        // ---- Dungeon ----

        // The stage camera shakes its root (CameraSetControl.DamageEffect) when the cart is hit.
        static GameObject StageCamera()
        {
            return MainCamera(Child(null, "CameraRoot", typeof(Animation)), typeof(CameraSetControl));
        }

        static void BuildDungeon()
        {
            GameObject world = StageWorld();
            StopPointMark(world, "Effect_objUi01");

            // Last: its Awake starts the round.
            Child(null, "DungeonScene", typeof(DungeonScene));
        }

        // The camera, the HP bar and the world a stage map is laid out in (StageManager, Cart).
        static GameObject StageWorld()
        {
            StageCamera();
            GameObject ui = UIRootObject();
            Child(ui, "HpBar", typeof(HpBar));

            GameObject world = Child(null, "World_Root");
            GameObject stage = Child(world, "Stage");
            Child(stage, "backtile");
            Child(stage, "walltile");
            Child(stage, "effecttile");
            Child(world, "Monsters");
            Child(world, "WayPoints").tag = "WayPointRoot";
            Child(world, "HeroWayPoints").tag = "HeroWayPointRoot";
            Child(world, "Heroes").tag = "HeroRoot";
            return world;
        }

        // ---- scene scripts never loaded by name ----

        static void BuildBossRaid()
        {
            // First: its Start puts the stage in raid mode before the cart's Start reads the mode.
            GameObject scene = Child(null, "BossRaidScene", typeof(BossRaidScene));
            SizeArray(scene.GetComponent<BossRaidScene>(), "bossEffect", 15);
            StageCamera();
            GameObject ui = UIRootObject();
            Child(ui, "HpBar", typeof(HpBar));
            GameObject world = Child(null, "World_Root");
            Child(world, "Monsters").tag = "MonsterRoot";
            Child(world, "HeroWayPoints").tag = "HeroWayPointRoot";
            Child(world, "Heroes").tag = "HeroRoot";
            PrefabList.Cart(Child(world, "Cart"));
            Child(world, "WayPoints").tag = "WayPointRoot";
        }

        static void BuildInGame()
        {
            StageWorld();
            Child(null, "InGameScene", typeof(InGameScene));
        }
    }
}
