// The scene table that the Host registers in place of Unity's scenes: each scene's name and its root components.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class SceneTable
{
    // The Login scene's lists: one map item for each of the servers' maps and the "random" one; the character
    // creation's four part changers (head, upper body, lower body, foot) and its sixteen starter items.
    static readonly string[] MapIds = { "map-1", "map-2" };

    static void LoginContent(UnityEngine.SceneManagement.Scene scene)
    {
        var maps = Place<MapItem>(Live<MapSelection>(), "mapItems", MapIds.Length + 1);
        for (int i = 0; i < maps.Count; i++)
        {
            Set(maps[i], i < MapIds.Length ? "mapId" : "isRandom", i < MapIds.Length ? MapIds[i] : (object)true);
            Set(maps[i], "indexMap", i);
        }
        var character = Live<LoginSelectCharacter>();
        Place<PartChange>(character, "shopPartChanges", 4);
        Place<LoginSelectItem>(character, "selectItems", 16);
    }

    static Component Live<T>() => (Component)Object.FindObjectsOfType(typeof(T), true)[0];

    static List<T> Place<T>(Component owner, string field, int count) where T : Component
    {
        var list = (List<T>)Field(owner, field);
        for (int i = 0; i < count; i++) list.Add((T)Engine.Place(typeof(T), owner));
        return list;
    }

    static FieldInfo FieldInfo(object owner, string name) => owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
    static object Field(object owner, string name) => FieldInfo(owner, name).GetValue(owner);
    static void Set(object owner, string name, object value) => FieldInfo(owner, name).SetValue(owner, value);

    public static void Register()
    {
        // UnityMainThread keeps itself across loads; a later copy destroys itself.
        Type mainThread = typeof(UnityMainThread);

        // The first scene. LoginGoogle wires the Google button in its own Start; nothing references it.
        Engine.RegisterScene("Login", LoginContent, mainThread, typeof(Login), typeof(Assets.SimpleGoogleSignIn.LoginGoogle),
            typeof(Notice));
        // The world: MapManager loads the map in Awake, LobbyRoomManager spawns the players, NPCSpawn places the NPCs,
        // PlayerPositionSave.Instance is read on map change, logout and kick. UnityMainThread is here too, for the
        // socket threads, should the scene be loaded without Login before it.
        Engine.RegisterScene("MainGame", mainThread, typeof(MainGame), typeof(MapManager), typeof(EduGame.LobbyRoomManager),
            typeof(NPCSpawn), typeof(PlayerPositionSave));
        // The HUD: the quest list and the mini chat run their own Start and reach nothing through UIGlobal's fields.
        Engine.RegisterScene("UIGlobal", typeof(UIGlobal), typeof(QuestMini), typeof(UIChatMini));
        Engine.RegisterScene("Shop", typeof(Shop.UIShop));
        Engine.RegisterScene("Inventory", typeof(UIInventory));
        Engine.RegisterScene("Friend", typeof(UIFriend));
        Engine.RegisterScene("Chat", typeof(UIChat));
        Engine.RegisterScene("Setting", typeof(Setting));
        Engine.RegisterScene("Quest", typeof(DailyQuest));
        Engine.RegisterScene("Profile", typeof(UIProfile));
        // FortuneWheel and FortuneWheelConfig are reached through their Instance only; PopupWheelSpin wires its own button.
        Engine.RegisterScene("DailyBenefit", typeof(UIDailyBenefit), typeof(FortuneWheel), typeof(FortuneWheelConfig),
            typeof(PopupWheelSpin));
        Engine.RegisterScene("Ranking", typeof(Ranking.PopupRanking));
        // CloseLibrary wires the close button in its own OnEnable.
        Engine.RegisterScene("Library", typeof(Library.LibraryControl), typeof(Library.CloseLibrary));
        Engine.RegisterScene("RoomUI", typeof(RoomUI));
        Engine.RegisterScene("TypingGame", typeof(TypingGame));
        // ViewerControlUI wires the viewer's exit button in its own Start.
        Engine.RegisterScene("MathBattleGame", typeof(MathBattleGame), typeof(ViewerControlUI));
        Engine.RegisterScene("SailingGame", typeof(SailingGame));
        Engine.RegisterScene("SendGift", typeof(SendGiftManager));
        Engine.RegisterScene("ReceiveGift", typeof(ReceiveGiftPopupManager));
    }
}
