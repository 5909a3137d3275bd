// The scene table's world scenes (MainGame, UIGlobal): the NPCs and the player's prefab, the mini-map's maps, areas
// and NPC list, as the scene files and prefabs would hold them.
using System.Collections.Generic;
using Invector.vCharacterController;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public static partial class SceneTable
{
    // The NPCs that NPCSpawn places, by the rank of the seeded list sorted by name: its field, the dialog it opens and
    // the name it shows. The sailing NPC is not in the scene (the race is not offered, and no dialog type is its).
    static readonly (string Npc, string Info, DialogType Dialog, string Name)[] WorldNpcs =
    {
        ("objTypingOnline", "soTypingOnline", DialogType.TYPING_ONLINE, "Gõ phím trực tuyến"),
        ("objTypingOffline", "soTypingOffline", DialogType.TYPING_OFFLINE, "Thầy Dương"),
        ("objRankTyping", "soRankTyping", DialogType.RANKING, "Bảng xếp hạng"),
        ("objLibrary", "soLibrary", DialogType.LIBRARY, "Thư viện"),
        ("objMathBattle", "soMathBattle", DialogType.MATH, "Đấu trường toán"),
    };

    // The NPCs' mini-map entries: assets that NPCSpawn (MainGame) fills and NpcInMap (UIGlobal) lists.
    static readonly Vector3 SquarePosition = new Vector3(0, 0, -4);

    static NpcInmapInfo NpcInfo(string name) => Resources.Load<NpcInmapInfo>("NpcInMap/" + name);

    static void MainGameContent(UnityEngine.SceneManagement.Scene scene)
    {
        var spawn = Live<NPCSpawn>();
        foreach (var (npcField, infoField, dialog, name) in WorldNpcs)
        {
            var npc = (Component)Field(spawn, npcField);
            var detail = Resources.Load<RoomDetail>("RoomDetail/" + dialog);
            detail.dialogType = dialog;
            detail.dialogAvatarName = name;
            detail.dialogContent = name + ": chào bạn!";
            Set(npc, "detail", detail);
            var trigger = npc.gameObject.AddComponent<BoxCollider>();
            trigger.isTrigger = true;
            trigger.center = new Vector3(0, 1, 0);
            trigger.size = new Vector3(2, 2, 2);
            var info = NpcInfo(infoField);
            info.nameNpc = name;
            Set(spawn, infoField, info);
        }
        var sailing = (Component)Field(spawn, "objSailingGame");
        sailing.gameObject.SetActive(false);
        Object.Destroy(sailing.gameObject);
        Set(spawn, "objSailingGame", null);
        // Each map's prefab: its spawn point (the reset position) on the square.
        foreach (var mapName in Config.MapNames)
            ((Transform)Field(Resources.Load<Map>("Map/" + mapName), "defaultPosition")).localPosition = SquarePosition;
        // The player's prefab: its controller, input, nav mesh walk and body.
        var player = Resources.Load<WorldPlayer>("WorldPlayer");
        player.GetComponent<vThirdPersonController>();
        player.GetComponent<vThirdPersonInput>();
        player.GetComponent<PlayerNavMesh>();
        player.GetComponent<NavMeshAgent>();
        var body = player.GetComponent<BoxCollider>();
        body.center = new Vector3(0, 0.9f, 0);
        body.size = new Vector3(0.6f, 1.8f, 0.6f);
        PlayerCamera(player);
    }

    static void UIGlobalContent(UnityEngine.SceneManagement.Scene scene)
    {
        // The three players' buttons of the stranger card.
        Place<Button>(Live<ProfileStranger>(), "lstBtnStranger", 3);
        StrangerContent();

        // The mini-map: each map's art, areas and camera bounds; its area list is the map panel's (the scene's one).
        var miniMap = Live<MiniMap>();
        var mapInfo = (MapInfo)Field(miniMap, "mapinfo");
        var spare = (Component)Field(miniMap, "areaInMap");
        Set(miniMap, "areaInMap", Field(mapInfo, "areaInMap"));
        spare.gameObject.SetActive(false);
        Object.Destroy(spare.gameObject);
        var maps = (List<GameObject>)Field(miniMap, "lstMapOb");
        var areas = (List<AreaInmapInfoMain>)Field(miniMap, "lstAreaInfo");
        foreach (var mapName in Config.MapNames)
        {
            var art = new GameObject(mapName);
            art.transform.SetParent(miniMap.transform, false);
            art.SetActive(false);
            maps.Add(art);
            var main = Resources.Load<AreaInmapInfoMain>("AreaInfoMain/" + mapName);
            main.LstAreaMapInfo = new List<AreaInMapInfo> { Area("Quảng trường", SquarePosition), Area("Bến cảng", new Vector3(-12, 0, 10)) };
            areas.Add(main);
            ((List<Vector2>)Field(miniMap, "lstPosCamZoomMin")).Add(new Vector2(-40, -40));
            ((List<Vector2>)Field(miniMap, "lstPosCamZoomMax")).Add(new Vector2(40, 40));
            ((List<Vector2>)Field(miniMap, "lstPosCamDfMin")).Add(new Vector2(-50, -50));
            ((List<Vector2>)Field(miniMap, "lstPosCamDfMax")).Add(new Vector2(50, 50));
        }
        // The area and NPC lists: closed and open art, their row prefabs, and the NPCs' entries.
        var areaList = (AreaInMap)Field(mapInfo, "areaInMap");
        var npcList = (NpcInMap)Field(mapInfo, "npcInMap");
        foreach (var list in new Component[] { areaList, npcList })
            foreach (var art in new[] { "lstImgTitle", "lstImgBg", "lstImgBgItem", "lstImgTitleItem" })
                Assets<Sprite>(list, art, 2);
        Set(areaList, "areaInMapUi", Engine.Place(typeof(AreaInMapUI), areaList));
        Set(npcList, "npcInMapUI", Engine.Place(typeof(NpcInMapUI), npcList));
        var npcs = (List<NpcInmapInfo>)Field(npcList, "lstNpcInfo");
        foreach (var npc in WorldNpcs) npcs.Add(NpcInfo(npc.Info));
        // The mini-map's button that walks to the ranking NPC.
        Set(Engine.Place(typeof(BtnMoveToNpcRanking), miniMap), "npcRanking", NpcInfo("soRankTyping"));
        QuestHudContent();
    }

    static AreaInMapInfo Area(string name, Vector3 position)
    {
        var area = Resources.Load<AreaInMapInfo>("AreaInMap/" + name);
        area.nameArea = name;
        area.posInMap = position;
        return area;
    }
}
