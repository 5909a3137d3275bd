/*
 * Holds the shared lobby state for a math battle room: the player list, the owner's id, the game
 * server endpoint and flags that the game scene reads after loading. Socket response handlers
 * write room fields into RoomOptionParam, RoomData and ChatData, then either load the
 * MathBattleGame scene when no instance exists or queue RenderPlayer or UpdatePlayerStatus through
 * UnityMainThread. Player entries are built by fetching each profile from SocketDataManager, one
 * await at a time. Every handler that replaces, adds to or removes from ListMathBattlePlayer also
 * resets IsRenderPlayerDone to false. The reconnect flags are set before the scene load, so the
 * scene can tell a fresh join from a reconnect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using EduGame.APIDataType;
using Facebook.MiniJSON;
using Brirovel;
using Brirovel.BlockCommon;
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.Enum;
using Brirovel.MiniGame;
using Brirovel.Room;
using Newtonsoft.Json;
using PlayFab.MultiplayerModels;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;

public class MathBattleGameCollectData : Singleton<MathBattleGameCollectData>
{
    public bool IsRenderPlayerDone { get; set; }
    public int MathBattle_PORT { get; set; }
    public string MathBattle_URL { get; set; }
    public bool IsOverGame { get; set; }
    public bool IsCreateRoom { get; set; }
    public bool IsReconnect { get; set; }
    public bool IsReconnectRoom { get; set; }
    
    
    public EnumStatus Connect { get; set; }

    /// <summary>
    /// Stays null until a join, create or reconnect handler assigns it, so the ready, leave and
    /// owner handlers that walk it need one of those to have run first.
    /// </summary>
    public List<MathBattleGamePlayer> ListMathBattlePlayer { get; set; }

    /// <summary>
    /// Holds the room owner's user id. It is set on join and on create, by AddListMathBattlePlayer
    /// and by HandleChangeOwner, and MathBattleRanking compares it to mark the owner's row.
    /// </summary>
    public string KeyPlayerId { get; set; }
    public MathBattlePlayer MyMathBattlePlayer { get; set; }
    public MathBattleGameType MathBattleGameType { get; set; }
    public MathBattleGameOption GameOption { get; set; } = MathBattleGameOption.MULTIBALLOON;
    public bool IsOpenListRoom { get; set; }
  
    /// <summary>
    /// Marks IsCreateRoom and at once sends a join request for the room just created, passing the
    /// viewer flag from RoomOptionParam.
    /// </summary>
    public void HandleCreateRoomResponse(RoomInfo roomData)
    {
        IsCreateRoom = true;
        CustomLogger.LogErrorOfOther("CREATE ROOM ID:" + roomData.roomId);
        SslSocket.SocketService.SocketMainService.SendJoinRoomRequest(roomData, RoomOptionParam.Instance.IsViewer);
    }

    public void HandleJoinRoomResponse(SslSocket.ResponseDTO.RoomInfoResponse roomInfo)
    {
        CustomLogger.LogEDG("EDG JOIN " + roomInfo.RoomName + " ROOM SUCCESS, ROOM ID: " + roomInfo.RoomId);

        // The room id, name and password are copied into RoomOptionParam and the owner into
        // KeyPlayerId before the list is rebuilt.
        RoomOptionParam.Instance.roomId = roomInfo.RoomId;
        RoomOptionParam.Instance.roomName = roomInfo.RoomName;
        RoomOptionParam.Instance.roomPass = roomInfo.Password;
        KeyPlayerId = roomInfo.RoomOwnerId;
        Singleton<RoomData>.Instance.GameType = roomInfo.GameType;

        Singleton<Chat.ChatData>.Instance.RoomId = roomInfo.RoomId;
        
        // A fresh list is needed because AddListMathBattlePlayer only appends, so reusing the old
        // list would duplicate players.
        ListMathBattlePlayer = new List<MathBattleGamePlayer>();
        
        // This call is async void and is not awaited, so the list can still be filling while the
        // scene load below starts.
        AddListMathBattlePlayer(roomInfo.Users, roomInfo.RoomOwnerId);

        IsRenderPlayerDone = false;
        // When the game scene already exists, no scene is loaded and this method queues no render
        // of its own.
        if (MathBattleGame.Instance == null)
        {
            CustomLogger.LogErrorOfOther("Load scene mathbatlle join room");
            Singleton<SceneBase>.Instance.LoadScene("MathBattleGame");
        }
    }

    /// <summary>
    /// Awaits the joiner's profile. A user id already in the list only gets its viewer flag
    /// updated; a new id is appended as not ready and not owner.
    /// </summary>
    public async void HandleOtherPlayerJoin(SslSocket.ResponseDTO.RoomMateJoinResponse user)
    {
        UserInGame userInGame = await Singleton<SocketDataManager>.Instance.GetDataUser(user.UserId);
        if (userInGame != null)
        {
            // The id check keeps a rejoining user from being listed twice.
            if (ListMathBattlePlayer.Select(x => x.Id).Contains(user.UserId))
            {
                var matchBattlePlayer = ListMathBattlePlayer.FirstOrDefault(x => x.Id == user.UserId);
                if (matchBattlePlayer != null || matchBattlePlayer != null)
                {
                    matchBattlePlayer.IsViewer = user.IsViewer;
                }
            }
            else
            {
                MathBattleGamePlayer player = new MathBattleGamePlayer()
                {
                    Id = userInGame.Id,
                    DisplayName = userInGame.DisplayName,
                    Level = userInGame.Level,
                    CharacterEquipments = userInGame.CharacterEquipments,
                    IsViewer = user.IsViewer,
                    IsReady = false,
                    IsRoomOwner = false
                    
                };
                ListMathBattlePlayer.Add(player);
            }
        }

        else
            Debug.LogError(string.Format("USER ID {0} NOT HAS LIST USER {1}", user.UserId,
                JsonConvert.SerializeObject(Singleton<SocketDataManager>.Instance.UserInGames)));

        // The reset and the queued render happen even when the profile lookup failed and nothing
        // was added.
        IsRenderPlayerDone = false;
        
        // The scene instance is checked inside the queued action, so a scene that unloads before
        // the action runs is skipped.
        UnityMainThread.Instance.StartAnAction(() =>
        {
            if (MathBattleGame.Instance != null)
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            }
        });
    }

    /// <summary>
    /// Updates IsReady on every entry whose Id equals the sender's id, so each entry's Id must be
    /// non-null.
    /// </summary>
    public void HandleChangeReadyResponse(SslSocket.ResponseDTO.UserRoomResponse user)
    {
        foreach (var player in ListMathBattlePlayer)
        {
            if (player.Id.Equals(user.UserId))
                player.IsReady = user.IsReady;
        }

        // Uses Unity's object-to-bool conversion, so a destroyed scene object counts as absent.
        if (MathBattleGame.Instance)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                MathBattleGame.Instance.UpdatePlayerStatus(user.UserId, user.IsReady);
            });
        }
    }

    public void HandleOtherPlayerLeave(SslSocket.ResponseDTO.RoomMateLeaveResponse roomMateLeave)
    {
        // Once the game is over, leave notices are ignored and the list stays as it was at the end
        // of the match.
        if (Singleton<MathBattleGameCollectData>.Instance.IsOverGame) return;
        
        string userID = roomMateLeave.UserId;

        var player = ListMathBattlePlayer.FirstOrDefault(x => x.Id.Equals(userID));

        if (player != null)
            ListMathBattlePlayer.Remove(player);

        // A non-empty NewOwnerId means ownership moved with this leave, so the key flag and
        // KeyPlayerId are updated before the re-render.
        if (!string.IsNullOrEmpty(roomMateLeave.NewOwnerId))
            HandleChangeOwner(roomMateLeave.NewOwnerId);

        IsRenderPlayerDone = false;
        if (MathBattleGame.Instance != null)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            });
        }
    }

    /// <summary>
    /// Stores the game server host and port, the game id and the game type. With no scene loaded,
    /// it sets IsReconnect and loads the scene; otherwise it hides loading and reconnects the game
    /// socket in place.
    /// </summary>
    public void HandleReconnectGame(SslSocket.ResponseDTO.StartGameRespone startGameResponse)
    {
        MathBattle_PORT = startGameResponse.Port;
        MathBattle_URL = startGameResponse.Host;
        SslSocket.SocketService.SocketGameService.GameId = startGameResponse.GameId;
        Singleton<RoomData>.Instance.GameType = startGameResponse.GameType;

        if (MathBattleGame.Instance == null)
        {
            IsReconnect = true;
            Singleton<SceneBase>.Instance.LoadScene("MathBattleGame");
        }
        else
        {
            Singleton<LoadingManager>.Instance.Hide();
            MathBattleGame.Instance.HandleReConnectGameSocket();
        }
    }

    public void HandleReconnectRoom( SslSocket.ResponseDTO.RoomInfoResponse roomInfo)
    {
        // With no scene loaded, it sets both reconnect flags and reuses the join path, which loads
        // the scene.
        if (MathBattleGame.Instance == null)
        {
            IsReconnect = true;
            IsReconnectRoom = true;
            HandleJoinRoomResponse(roomInfo);
        }
        else
        {
            // With a scene loaded, it only rebuilds the list from the server's users and
            // re-renders.
            ListMathBattlePlayer = new List<MathBattleGamePlayer>();
            AddListMathBattlePlayer(roomInfo.Users, roomInfo.RoomOwnerId);
            IsRenderPlayerDone = false;

            UnityMainThread.Instance.StartAnAction(() =>
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            });
        }
    }
    /// <summary>
    /// KeyPlayerId changes only when the new owner's profile is already cached in UserInGames.
    /// </summary>
    public void HandleChangeOwner(string newOwnerId)
    {
        Singleton<SocketDataManager>.Instance.UserInGames.TryGetValue(newOwnerId, out var userInGame);
        if (userInGame != null)
        {
            KeyPlayerId = userInGame.Id;
        }

        if (ListMathBattlePlayer != null)
        {
            foreach (var player in ListMathBattlePlayer)
            {
                // Recomputes the flag on every entry, so only entries with the new owner's id keep
                // it.
                player.IsRoomOwner = player.Id.Equals(newOwnerId);
            }
        }
    }

    /// <summary>
    /// Awaits each user's profile in order and appends a player built from it. Users with no
    /// profile are logged and skipped. Because it is async void, callers cannot wait for it to
    /// finish, and each append goes to whatever list ListMathBattlePlayer holds at that moment.
    /// </summary>
    public async void AddListMathBattlePlayer(List<SslSocket.ResponseDTO.UserRoomResponse> listUser, string RoomOwnerId)
    {
        for (int i = 0; i < listUser.Count; i++)
        {
            UserInGame userInGame = await Singleton<SocketDataManager>.Instance.GetDataUser(listUser[i].UserId);
            if (userInGame != null)
            {
                MathBattleGamePlayer player = new MathBattleGamePlayer()
                {
                    Id = listUser[i].UserId,
                    DisplayName = userInGame.DisplayName,
                    Level = userInGame.Level,
                    CharacterEquipments = userInGame.CharacterEquipments,
                    IsReady = listUser[i].IsReady,
                    IsViewer = IsViewer(listUser[i].Role),
                    IsRoomOwner = RoomOwnerId.Equals(listUser[i].UserId)
                };

                // Example: with RoomOwnerId "u2" and users [u1, u2], only u2 gets IsRoomOwner true
                // and KeyPlayerId becomes "u2".
                if (RoomOwnerId.Equals(listUser[i].UserId))
                {
                    KeyPlayerId = player.Id;
                }

                ListMathBattlePlayer.Add(player);
            }
            else
            {
                Debug.LogError(string.Format("USER ID {0} NOT HAS LIST USER {1}", listUser[i].UserId,
                    JsonConvert.SerializeObject(Singleton<SocketDataManager>.Instance.UserInGames)));
            }
        }
    }

    /// <summary>
    /// The fixed default message is used unless a localize key is given. The confirm button calls
    /// OnClickConfirm(true) only if the scene still exists.
    /// </summary>
    public void ShowEndGameError(string localizeKey)
    {
        string message = "Có lỗi xảy ra";
        if (!string.IsNullOrEmpty(localizeKey))
        {
            message = Singleton<Config>.Instance.GetLocalizeText(localizeKey);
        }

        Singleton<Notice>.Instance.Show("Thông báo", message, "", "Về sảnh", null, () =>
        {
            if (MathBattleGame.Instance != null)
            {
                MathBattleGame.Instance.OnClickConfirm(true);
            }
        }, true, true);
    }

    public bool IsViewer(SslSocket.Enum.UserRoomRole role)
    {
        // Only the VIEWER role counts as a viewer; every other role is treated as a player.
        if (role == SslSocket.Enum.UserRoomRole.VIEWER)
            return true;
        return false;
    }
    
        /// <summary>
    /// Call when create room normal ok
    /// </summary>
    /// <param name="roomData"></param>
    public void HandleCreateRoom(RoomInfo roomData)
    {
        // Fills RoomOptionParam, marks the local user as owner, builds the creator's entry from
        // Config's user info and equipment, and makes KeyPlayerId the local id.
        RoomOptionParam.Instance.roomId = roomData.roomId;
        CustomLogger.LogErrorOfOther("ID Room:" + roomData.roomId);
        RoomOptionParam.Instance.roomName = roomData.roomName;
        RoomOptionParam.Instance.roomPass = roomData.password;
        Singleton<RoomData>.Instance.GameType = Singleton<RoomData>.Instance.GameType;
        RoomOptionParam.Instance.isRoomOwner = true;


        Singleton<Chat.ChatData>.Instance.RoomId = roomData.roomId;

        var config = JsonConvert.DeserializeObject<ConfigJsonMathBattleGame>(roomData.configJson);
        IsCreateRoom = true;

        MathBattleGamePlayer player = new MathBattleGamePlayer();
        player.Id = Singleton<Config>.Instance.UserInfo.id;
        player.DisplayName = Singleton<Config>.Instance.UserInfo.displayName;
        var myplayer = Singleton<Config>.Instance.MyPlayer;
        player.CharacterEquipments = myplayer.GetCharacterEquipments();

        player.IsRoomOwner = true;
        player.IsViewer = RoomOptionParam.Instance.IsViewer;
        KeyPlayerId = player.Id;
        
        CustomLogger.LogErrorOfOther("SceneStatus" + Singleton<Config>.Instance.SceneStatus.ToString());
        
        // Switches to the game scene only from IS_JOINED_MAIN_SCENE. The status is set to leaving
        // first, then the scene is loaded, then the leave-main-screen message is sent.
        if (Singleton<Config>.Instance.SceneStatus == SceneStatus.IS_JOINED_MAIN_SCENE)
        {
            Singleton<Config>.Instance.SceneStatus = SceneStatus.IS_LEAVING_MAIN_SCENE;

            Singleton<SceneBase>.Instance.LoadScene("MathBattleGame");
            UserSocketClient.SendLeaveMainScreen();
        }

        // The list is replaced with just the creator, regardless of the scene status check above.
        ListMathBattlePlayer = new List<MathBattleGamePlayer> {player};
        IsRenderPlayerDone = false;
    }

    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleLeaveRoomResponse data: " + messageObj.Data.ToString());

        // Parses the payload text as JSON and takes the player list from the server instead of
        // editing the local list.
        var roomInfo = JsonConvert.DeserializeObject<LeaveRoomMathBattleResponse>(messageObj.Data.ToString());

        if (roomInfo.RoomOwnerName.Equals(""))
        {
            ListMathBattlePlayer = roomInfo.listUsers;
            IsRenderPlayerDone = false;
            // Renders directly rather than through UnityMainThread.
            if (MathBattleGame.Instance != null)
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            }
        }
        else
        {
            ListMathBattlePlayer = roomInfo.listUsers;
            IsRenderPlayerDone = false;
            if (MathBattleGame.Instance != null)
            {
                MathBattleGame.Instance.RenderPlayer(ListMathBattlePlayer);
            }
        }
    }

    /// <summary>
    /// Maps a server message code to its MathBattleConfig text; codes not listed fall back to NONE.
    /// </summary>
    public string HandleMessageCode(MessageCode messageCode)
    {
        switch (messageCode)
        {
            case MessageCode.NONE:
                return MathBattleConfig.NONE;
            case MessageCode.FULL_ROOM:
                return MathBattleConfig.FULL_ROOM;
            case MessageCode.WRONG_PASSWORD:
                return MathBattleConfig.WRONG_PASSWORD;
            case MessageCode.ROOM_NOT_OPEN:
                return MathBattleConfig.ROOM_NOT_OPEN;
            case MessageCode.FULL_TEAM:
                return MathBattleConfig.FULL_TEAM;
            default:
                return MathBattleConfig.NONE;
        }
    }
}

/// <summary>
/// Extends UserInGame with the lobby state for each player: ready, viewer, owner and score.
/// </summary>
public class MathBattleGamePlayer : UserInGame
{
    public bool IsReady { get; set; }
    public bool IsViewer { get; set; } = false;
    public bool IsRoomOwner { get; set; }
    public int Score { get; set; }
}

/// <summary>
/// Target shape for the leave-room JSON payload, matched to the JSON by property name.
/// </summary>
public class LeaveRoomMathBattleResponse
{
    public List<MathBattleGamePlayer> listUsers { get; set; }
    public string RoomOwnerName { get; set; }
}
