// The scene table that the Host registers in place of Unity's scenes: each scene's name and its root components.
using System;
using UnityEngine;

public static class SceneTable
{
    public static void Register()
    {
        // UnityMainThread keeps itself across loads; a later copy destroys itself.
        Type mainThread = typeof(UnityMainThread);

        // The first scene. LoginGoogle wires the Google button in its own Start; nothing references it.
        Engine.RegisterScene("Login", mainThread, typeof(Login), typeof(Assets.SimpleGoogleSignIn.LoginGoogle));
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
