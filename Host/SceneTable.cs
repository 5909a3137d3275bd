// The scene table that the Host registers in place of Unity's scenes: each scene's name and its root components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static partial class SceneTable
{
    // The Login scene's lists: one map item for each of the servers' maps and the "random" one; the character
    // creation's four part changers (head, upper body, lower body, foot) and its sixteen starter items.
    static readonly string[] MapIds = { "map-1", "map-2" };

    static void LoginContent(UnityEngine.SceneManagement.Scene scene)
    {
        var maps = Place<MapItem>(Live<MapSelection>(), "mapItems", MapIds.Length + 1);
        for (int i = 0; i < maps.Count; i++)
        {
            // The random item shows the first map's population until it picks one.
            Set(maps[i], "mapId", MapIds[i % MapIds.Length]);
            Set(maps[i], "indexMap", i % MapIds.Length);
            Set(maps[i], "isRandom", i == MapIds.Length);
        }
        // The screens that open later start hidden, and the password starts masked.
        var login = Live<Login>();
        Hide(login, "loginSelectCharater", "mapSelection", "objLoadingSocket", "popupNotice", "continuePanel");
        ((Toggle)Field(login, "tgPass")).isOn = true;
        ((InputField)Field(login, "ipfPassword")).contentType = InputField.ContentType.Password;
        var character = Live<LoginSelectCharacter>();
        Place<PartChange>(character, "shopPartChanges", 4);
        Place<LoginSelectItem>(character, "selectItems", 16);
        foreach (Common.ListImage art in Object.FindObjectsOfType(typeof(Common.ListImage), true)) ItemArt(art);
        foreach (PartChange part in Object.FindObjectsOfType(typeof(PartChange), true)) ModelArt(part);
        // The system notices' two lists: category tabs and notices.
        var notices = Live<LoginNamespace.Notice.NoticeMaintenance>();
        Prefab<LoginNamespace.Notice.ButtonItem>(Field(notices, "enhanceBtnCategory"), "cellViewPrefab");
        Prefab<LoginNamespace.Notice.NoticeItem>(Field(notices, "enhance"), "cellViewPrefab");
        // The register form's message marks its three fields (user name, password, confirmation) with error art.
        foreach (NoticeRegisterResult notice in Object.FindObjectsOfType(typeof(NoticeRegisterResult), true))
        {
            Place<Image>(notice, "bgIpfs", 3);
            Assets<Sprite>(notice, "bgIpfErrors", 3);
            Assets<Sprite>(notice, "bgIpfNormals", 3);
        }
    }

    static Component Live<T>() => (Component)Object.FindObjectsOfType(typeof(T), true)[0];

    // Objects of the scene that start hidden, named by the owner's fields (a GameObject or a component's object).
    static void Hide(object owner, params string[] fields)
    {
        foreach (var field in fields) ((Field(owner, field) as Component)?.gameObject ?? (GameObject)Field(owner, field)).SetActive(false);
    }

    static List<T> Place<T>(Component owner, string field, int count) where T : Component
    {
        var list = (List<T>)Field(owner, field);
        for (int i = 0; i < count; i++) list.Add((T)Engine.Place(typeof(T), owner));
        return list;
    }

    // A prefab of the scene: an inactive child holding T, that the code instantiates.
    static void Prefab<T>(object owner, string field) where T : Component
    {
        var prefab = Engine.Place(typeof(T), (Component)owner);
        prefab.gameObject.SetActive(false);
        Set(owner, field, prefab);
    }

    // The item sprites: a group of blank sprites for each item type, each as long as the items' indexes go.
    static void ItemArt(Common.ListImage art)
    {
        for (int type = 0; type < 8; type++)
        {
            var group = new Common.SpriteGroup();
            for (int i = 0; i < 128; i++) group.img.Add((Sprite)Activator.CreateInstance(typeof(Sprite), true));
            art.ImgShopItems.Add(group);
        }
    }

    // The character's clothes: a blank mesh and no materials for each item index.
    static void ModelArt(PartChange part)
    {
        var options = (List<MaterialOption>)Field(part, "materialOptions");
        for (int i = 0; i < 128; i++) options.Add(new MaterialOption { mesh = new Mesh(), materials = new List<Material>() });
    }

    // Blank art in place of the scene's sprites.
    static void Assets<T>(Component owner, string field, int count) where T : Object
    {
        var list = (List<T>)Field(owner, field);
        for (int i = 0; i < count; i++) list.Add((T)Activator.CreateInstance(typeof(T), true));
    }

    static FieldInfo FieldInfo(object owner, string name) => owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    static object Field(object owner, string name) => FieldInfo(owner, name).GetValue(owner);
    static void Set(object owner, string name, object value) => FieldInfo(owner, name).SetValue(owner, value);

    // A screen that the HUD opens over the world, as a scene of its own: its root holds the movement lock and the cursor
    // (UIRequestCursor) while it is open.
    static void Screen(string name, Action<UnityEngine.SceneManagement.Scene> content, params Type[] roots) =>
        Engine.RegisterScene(name, scene =>
        {
            content?.Invoke(scene);
            Array.Find(scene.GetRootGameObjects(), go => go.GetComponent(roots[0]) != null).AddComponent<UIRequestCursor>();
        }, roots);

    public static void Register()
    {
        // UnityMainThread keeps itself across loads; a later copy destroys itself.
        Type mainThread = typeof(UnityMainThread);

        // The first scene. Config comes first, so that its Start (the certificate, the avatar art) runs before Login's;
        // Notice holds the popup's panel and buttons; LoginGoogle wires the Google button in its own Start.
        Engine.RegisterScene("Login", LoginContent, mainThread, typeof(Config), typeof(Login), typeof(Assets.SimpleGoogleSignIn.LoginGoogle),
            typeof(Notice));
        // The world: MapManager loads the map in Awake, LobbyRoomManager spawns the players, NPCSpawn places the NPCs,
        // PlayerPositionSave.Instance is read on map change, logout and kick. UnityMainThread is here too, for the
        // socket threads, should the scene be loaded without Login before it.
        Engine.RegisterScene("MainGame", MainGameContent, mainThread, typeof(MainGame), typeof(MapManager), typeof(EduGame.LobbyRoomManager),
            typeof(NPCSpawn), typeof(PlayerPositionSave));
        // The HUD: the quest list and the mini chat run their own Start and reach nothing through UIGlobal's fields.
        Engine.RegisterScene("UIGlobal", s => { UIGlobalContent(s); ChatMiniContent(); }, typeof(UIGlobal), typeof(QuestMini), typeof(UIChatMini));
        Screen("Shop", ShopContent, typeof(Shop.UIShop));
        Screen("Inventory", InventoryContent, typeof(UIInventory));
        Screen("Friend", FriendContent, typeof(UIFriend));
        Screen("Chat", ChatContent, typeof(UIChat));
        Screen("Setting", null, typeof(Setting));
        // The popups of the rewards that the servers push (login gift, level up) are Resources prefabs.
        RewardPopupsContent();
        Screen("Quest", QuestContent, typeof(DailyQuest), typeof(QuestAchievement.QuestDescribe));
        // QuestDescribe is the rows' description tooltip, which the achievements tab hides.
        Screen("Profile", ProfileContent, typeof(UIProfile));
        // FortuneWheel and FortuneWheelConfig are reached through their Instance only; PopupWheelSpin wires its own button.
        Screen("DailyBenefit", DailyBenefitContent, typeof(UIDailyBenefit), typeof(FortuneWheel), typeof(FortuneWheelConfig),
            typeof(PopupWheelSpin));
        Screen("Ranking", RankingContent, typeof(Ranking.PopupRanking));
        // CloseLibrary wires the close button in its own OnEnable.
        Screen("Library", LibraryContent, typeof(Library.LibraryControl), typeof(Library.CloseLibrary));
        Engine.RegisterScene("RoomUI", RoomUIContent, typeof(RoomUI));
        Engine.RegisterScene("TypingGame", TypingContent, typeof(TypingGame));
        // ViewerControlUI wires the viewer's exit button in its own Start.
        Engine.RegisterScene("MathBattleGame", MathBattleGameContent, typeof(MathBattleGame), typeof(ViewerControlUI));
        Engine.RegisterScene("SailingGame", typeof(SailingGame));
        Engine.RegisterScene("SendGift", SendGiftContent, typeof(SendGiftManager));
        Engine.RegisterScene("ReceiveGift", typeof(ReceiveGiftPopupManager));
    }
}
