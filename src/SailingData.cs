/*
 * Keeps the sailing room's client-side state in one shared instance and applies server messages to
 * it. Create and join handlers fill the room options, chat room id, boat count, seats per boat,
 * player list and boat list, then load the SailingGame scene once. Leave messages replace the
 * player list, while team changes and captain swaps edit entries matched by user name, ignoring
 * case. Readiness messages edit ListSailingBoat. When the server sends a game socket address, the
 * class connects to it, and a successful connect starts the countdown and lets the key player
 * request the first question.
 */
using Brirovel.ClientSocket;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UserInfo = Brirovel.Common.DTO.UserInfo;

public class SailingData : Singleton<SailingData>
{
    #region FIELD

    /// <summary>
    /// Host and port of the game socket, filled by HandleConnectSailingSocket just before the
    /// connect call.
    /// </summary>
    private int SAILING_PORT;
    private string SAILING_URL;

    /// <summary>
    /// Owner name taken from join responses; a leave response replaces it only when it names a new
    /// owner.
    /// </summary>
    public string RoomOwner;

    #endregion FIELD
    #region PROPERTY

    public int NumberBoat { get; set; }
    public int NumberSlotInBoat { get; set; }
    public bool IsCreateRoom { get; set; }
    public bool IsJoinRoom { get; set; }
    /// <summary>
    /// Guards the SailingGame scene load so the create and join handlers trigger it at most once;
    /// this class never resets it.
    /// </summary>
    public bool IsCalledLoadScene { get; set; }
    public EnumStatus Connect { get; set; }
    public List<SailingGamePlayer> ListSailingPlayer { get; set; }
    public List<SailingGameBoat> ListSailingBoat { get; set; }

    /// <summary>
    /// Identity of the local player; it is set only when this client creates the room.
    /// </summary>
    public SailingKeyPlayer KeyPlayer { get; set; }

    #endregion PROPERTY

    #region METHOD

    public void HandleCreateRoom(EduGame.APIDataType.RoomInfo roomData)
    {
        RoomOptionParam.Instance.roomId = roomData.roomId;
        RoomOptionParam.Instance.roomName = roomData.roomName;
        RoomOptionParam.Instance.roomPass = roomData.password;

        Singleton<RoomData>.Instance.GameType = GameType.SailingGame;

        RoomOptionParam.Instance.isRoomOwner = true;

        Chat.ChatData.Instance.RoomId = roomData.roomId;

        // configJson must parse into the sailing config, whose Team and PlayersPerTeam become the
        // boat count and the seats per boat.
        var configJson = JsonConvert.DeserializeObject<EduGame.APIDataType.ConfigJsonSailingGame>(roomData.configJson);
        NumberBoat = configJson.Team;
        NumberSlotInBoat = configJson.PlayersPerTeam;

        IsCreateRoom = true;

        // CharacterIndex is read from PlayerPrefs under the user's name, which yields 0 when
        // nothing was saved under that key.
        SailingKeyPlayer key = new SailingKeyPlayer()
        {
            UserID = Config.Instance.UserData.data.id,
            DisplayName = Config.Instance.UserInfo.displayName,
            CharacterIndex = PlayerPrefs.GetInt(Config.Instance.UserData.data.userName)
        };

        KeyPlayer = key;

        if (!IsCalledLoadScene)
        {
            IsCalledLoadScene = true;
            SceneBase.Instance.LoadScene("SailingGame", LoadSceneMode.Single, true, true);
        }

        // Sent on every call, whether or not the scene load above ran.
        UserSocketClient.SendLeaveMainScreen();
    }

    public void HandleJoinRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleJoinRoomResponse data: " + messageObj.Data.ToString());

        // The payload's string form is parsed into the shared JoinRoomResponse type, and its
        // Status decides between the two branches below.
        var joinRoomResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.JoinRoomResponse>(messageObj.Data.ToString());

        if (joinRoomResponse.Status == EnumStatus.SUCCESS)
        {
            Connect = EnumStatus.SUCCESS;

            CustomLogger.LogEDG("EDG JOIN " + joinRoomResponse.RoomInfo.RoomName + "ROOM SUCCESS");

            var roomInfo = joinRoomResponse.RoomInfo;

            List<SailingGamePlayer> userInfos = new List<SailingGamePlayer>(roomInfo.listUsers.Count);
            List<SailingGameBoat> teamInfos = new List<SailingGameBoat>(roomInfo.ListTeamInfos.Count);

            NumberBoat = roomInfo.ListTeamInfos.Count;
            // Seats per boat are read from the first team only, so the response must hold at least
            // one team; an empty team list throws here.
            NumberSlotInBoat = roomInfo.ListTeamInfos[0].MaxPlayerInTeam;

            IsJoinRoom = true;

            RoomOptionParam.Instance.roomId = roomInfo.RoomId;
            RoomOptionParam.Instance.roomName = roomInfo.RoomName;
            RoomOptionParam.Instance.roomPass = roomInfo.Password;

            Singleton<RoomData>.Instance.GameType = roomInfo.GameType;

            RoomOptionParam.Instance.regionId = roomInfo.RegionId;

            RoomOwner = roomInfo.RoomOwner;

            Chat.ChatData.Instance.RoomId = roomInfo.RoomId;

            // Each user is copied field by field into a new SailingGamePlayer, so later updates
            // edit game-side objects rather than the parsed response.
            for (int i = 0; i < roomInfo.listUsers.Count; i++)
            {
                UserInfo data = roomInfo.listUsers[i];

                SailingGamePlayer newInfo = new SailingGamePlayer();
                newInfo.CharacterIndex = data.CharacterIndex;
                newInfo.UserName = data.UserName;
                newInfo.UserId = data.UserId;
                newInfo.TeamId = data.TeamId;
                newInfo.PositionIndex = data.PositionIndex;
                newInfo.IsReady = data.IsReady;
                newInfo.IsCaptain = data.IsCaptain;

                userInfos.Add(newInfo);
            }

            // The player and boat lists are replaced wholesale, so any earlier local edits are
            // dropped in favour of the server snapshot.
            ListSailingPlayer = new List<SailingGamePlayer>(userInfos);

            for (int i = 0; i < roomInfo.ListTeamInfos.Count; i++)
            {
                var teamInfo = roomInfo.ListTeamInfos[i];

                SailingGameBoat newBoat = new SailingGameBoat();
                newBoat.TeamIndex = teamInfo.TeamIndex;
                newBoat.TeamStatus = teamInfo.TeamStatus;

                teamInfos.Add(newBoat);
            }

            ListSailingBoat = new List<SailingGameBoat>(teamInfos);

            // The scene load and the leave-main-screen message both happen only on the first
            // successful join that reaches here.
            if (!IsCalledLoadScene)
            {
                IsCalledLoadScene = true;
                SceneBase.Instance.LoadScene("SailingGame", LoadSceneMode.Single, true, true);

                UserSocketClient.SendLeaveMainScreen();
            }
        }
        else
        {
            // On failure the room state is left untouched, and the failure code is turned into a
            // notice text.
            Connect = EnumStatus.FAILED;

            var content = HandleMessageCode(joinRoomResponse.Message);
            Notice.Instance.Show("Thông báo", content, "", "Đóng", null, null, true, true);
        }
    }

    /// <summary>
    /// Applies the same room snapshot as a successful own join when another user joins. It does not
    /// check Status, change Connect or load a scene; instead it asks an already open SailingGame to
    /// rebuild.
    /// </summary>
    public void HandleOtherJoinRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleOtherJoinRoomResponse data: " + messageObj.Data.ToString());

        var joinRoomResponse = JsonConvert.DeserializeObject<Brirovel.Common.DTO.JoinRoomResponse>(messageObj.Data.ToString());

        var roomInfo = joinRoomResponse.RoomInfo;

        List<SailingGamePlayer> userInfos = new List<SailingGamePlayer>(roomInfo.listUsers.Count);
        List<SailingGameBoat> teamInfos = new List<SailingGameBoat>(roomInfo.ListTeamInfos.Count);

        NumberBoat = roomInfo.ListTeamInfos.Count;
        NumberSlotInBoat = roomInfo.ListTeamInfos[0].MaxPlayerInTeam;

        IsJoinRoom = true;

        RoomOptionParam.Instance.roomId = roomInfo.RoomId;
        RoomOptionParam.Instance.roomName = roomInfo.RoomName;
        RoomOptionParam.Instance.roomPass = roomInfo.Password;

        Singleton<RoomData>.Instance.GameType = roomInfo.GameType;

        RoomOptionParam.Instance.regionId = roomInfo.RegionId;

        RoomOwner = roomInfo.RoomOwner;

        Chat.ChatData.Instance.RoomId = roomInfo.RoomId;

        for (int i = 0; i < roomInfo.listUsers.Count; i++)
        {
            UserInfo data = roomInfo.listUsers[i];

            SailingGamePlayer newInfo = new SailingGamePlayer();
            newInfo.CharacterIndex = data.CharacterIndex;
            newInfo.UserName = data.UserName;
            newInfo.UserId = data.UserId;
            newInfo.TeamId = data.TeamId;
            newInfo.PositionIndex = data.PositionIndex;
            newInfo.IsReady = data.IsReady;
            newInfo.IsCaptain = data.IsCaptain;

            userInfos.Add(newInfo);
        }

        ListSailingPlayer = new List<SailingGamePlayer>(userInfos);

        for (int i = 0; i < roomInfo.ListTeamInfos.Count; i++)
        {
            var teamInfo = roomInfo.ListTeamInfos[i];

            SailingGameBoat newBoat = new SailingGameBoat();
            newBoat.TeamIndex = teamInfo.TeamIndex;
            newBoat.TeamStatus = teamInfo.TeamStatus;

            teamInfos.Add(newBoat);
        }

        ListSailingBoat = new List<SailingGameBoat>(teamInfos);

        // Unity's object test is false before the game scene creates its instance or after it is
        // destroyed, so the refresh is skipped in those cases.
        if (SailingGame.Instance)
        {
            SailingGame.Instance.OnLoadGame();
        }
    }

    public void HandleLeaveRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleLeaveRoomResponse data: " + messageObj.Data.ToString());

        var leaveRoom = JsonConvert.DeserializeObject<LeaveRoomSailingResponse>(messageObj.Data.ToString());

        // An empty RoomOwnerName means the owner did not change; the name must not be null,
        // because Equals is called on it.
        if (!leaveRoom.RoomOwnerName.Equals(""))
        {
            RoomOwner = leaveRoom.RoomOwnerName;
        }

        // Unlike the team handlers, this one swaps in the server's whole user list instead of
        // editing matching entries.
        UpdatePlayers(leaveRoom);
    }

    public void HandleJoinTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleJoinTeamResponse data: " + messageObj.Data.ToString());

        var joinTeamResponse =
            JsonConvert.DeserializeObject<JoinTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(joinTeamResponse);
    }

    public void HandleLeaveTeamResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleLeaveTeamResponse data: " + messageObj.Data.ToString());

        var leaveTeamResponse =
            JsonConvert.DeserializeObject<LeaveTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(leaveTeamResponse);
    }

    public void HandleSwapCaptain(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleSwapCaptain data: " + messageObj.Data.ToString());

        var swapCaptainResponse =
            JsonConvert.DeserializeObject<InviteCaptainTeamResponse>(messageObj.Data.ToString());

        UpdatePlayers(swapCaptainResponse);
    }

    public void HandleChangeReadyResponse(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleChangeReadyResponse data: " + messageObj.Data.ToString());

        var changeReadyResponse = JsonConvert.DeserializeObject<ChangeStatusTeamResponse>(messageObj.Data.ToString());

        // Readiness changes only the matching boat's TeamStatus; player entries stay as they are.
        UpdateTeams(changeReadyResponse.TeamId, changeReadyResponse.IsReady);
    }

    public void HandleConnectSailingSocket(SocketRequestMessage<UserGameAction> messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleConnectSailingSocket data: " + messageObj.Data.ToString());
        var startGameRespone = JsonConvert.DeserializeObject<SslSocket.ResponseDTO.StartGameRespone>(messageObj.Data.ToString());

        SAILING_PORT = startGameRespone.Port;
        SAILING_URL = startGameRespone.Host;
        // SailingGame is switched into its preparing state before the connection attempt is made.
        SailingGame.Instance.SetPreparePlay(true);

        // If the connect call returns true, a SailingSocketClient is constructed with the display
        // name. A false result shows a lost-connection notice instead.
        if (SailingSocketClient.Instance.ConnectToSailingSocketServer(SAILING_PORT, SAILING_URL))
        {
            new SailingSocketClient(Config.Instance.UserInfo.displayName);
        }
        else
        {
            Notice.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "", "Đóng", null, null, true, true);
        }
    }

    public void HandleConnectSuccess(SocketMessage messageObj)
    {
        CustomLogger.LogEDG("EDG SailingData HandleConnectSuccess data: " + messageObj.Data.ToString());
        var connectPlayGameSocketResponseDTO = JsonConvert.DeserializeObject<Brirovel.Common.DTO.ConnectPlayGameSocketResponseDTO>(messageObj.Data.ToString());

        CustomLogger.LogErrorOfOther("SAILINGSOCKET CONNECT: " + connectPlayGameSocketResponseDTO.Status.ToString());
        if (connectPlayGameSocketResponseDTO.Status == EnumStatus.SUCCESS)
        {
            // The countdown starts on every client whose connect succeeded.
            SailingGame.Instance.StartCountdown();

            var keyPlayer = SailingGame.Instance.GetKeyPlayer();
            // Only the client whose display name matches the key player's PlayerName, ignoring
            // case, requests the first question.
            if (Config.Instance.UserInfo.displayName.ToUpper().Equals(keyPlayer.PlayerName.ToUpper()))
            {
                CustomLogger.LogEDG("EDG Send FirstQuestion");
                SailingSocketClient.SendRequestQuestion();
            }
        }
        else
        {
            Notice.Instance.Show("THÔNG BÁO", "Bạn đã mất kết nối với trò chơi", "", "Đóng", null, null, true, true);
        }
    }

    #endregion METHOD

    #region Support Method

    /// <summary>
    /// The server's list is assigned as is, so ListSailingPlayer becomes that deserialized list
    /// itself.
    /// </summary>
    private void UpdatePlayers(LeaveRoomSailingResponse leaveRoom)
    {
        ListSailingPlayer = leaveRoom.listUsers;
    }

    /// <summary>
    /// Matches by user name, ignoring case. A player moved into a real team at position 0 becomes
    /// captain; for example, TeamId "2" with position 0 sets IsCaptain. Any other move leaves
    /// IsCaptain as it was.
    /// </summary>
    private void UpdatePlayers(JoinTeamResponse joinTeamResponse)
    {
        for (int i = 0; i < ListSailingPlayer.Count; i++)
        {
            var player = ListSailingPlayer[i];
            if (player.UserName.ToUpper().Equals(joinTeamResponse.UserName.ToUpper()))
            {
                player.TeamId = joinTeamResponse.TeamId;
                player.PositionIndex = joinTeamResponse.PositionIndex;
                if (!player.TeamId.Equals("-1") && player.PositionIndex == 0)
                {
                    player.IsCaptain = true;
                }
            }
        }
    }

    /// <summary>
    /// TeamId "-1" marks a player with no team. The leaver is reset to it and loses captaincy, and
    /// the player named CaptainName is placed at position 0 of TeamId as captain. Both checks run
    /// for each player, so if the two names match, the captain step runs last and wins.
    /// </summary>
    private void UpdatePlayers(LeaveTeamResponse leaveTeamResponse)
    {
        for (int i = 0; i < ListSailingPlayer.Count; i++)
        {
            var player = ListSailingPlayer[i];

            if (player.UserName.ToUpper().Equals(leaveTeamResponse.UserName.ToUpper()))
            {
                player.TeamId = "-1";
                player.PositionIndex = leaveTeamResponse.PositionIndex;
                player.IsCaptain = false;
            }

            if (player.UserName.ToUpper().Equals(leaveTeamResponse.CaptainName.ToUpper()))
            {
                player.TeamId = leaveTeamResponse.TeamId;
                player.PositionIndex = 0;
                player.IsCaptain = true;
            }
        }
    }

    /// <summary>
    /// Copies the team, position and captain flag from every entry of listUserInTeam whose name
    /// matches, ignoring case; players who are not listed are untouched.
    /// </summary>
    private void UpdatePlayers(InviteCaptainTeamResponse swapCaptainResponse)
    {
        for (int i = 0; i < ListSailingPlayer.Count; i++)
        {
            var player = ListSailingPlayer[i];

            for (int j = 0; j < swapCaptainResponse.listUserInTeam.Count; j++)
            {
                var playerInTeam = swapCaptainResponse.listUserInTeam[j];
                if (player.UserName.ToUpper().Equals(playerInTeam.UserName.ToUpper()))
                {
                    player.TeamId = playerInTeam.TeamId;
                    player.PositionIndex = playerInTeam.PositionIndex;
                    player.IsCaptain = playerInTeam.IsCaptain;
                }
            }
        }
    }

    /// <summary>
    /// Sets the status on every boat whose TeamIndex equals teamId; an id that matches no boat
    /// changes nothing.
    /// </summary>
    private void UpdateTeams(string teamId, bool isReady)
    {
        for (int i = 0; i < ListSailingBoat.Count; i++)
        {
            var boat = ListSailingBoat[i];
            if (boat.TeamIndex.Equals(teamId))
            {
                TeamStatus status = ConvertBoolToTeamStatus(isReady);
                boat.TeamStatus = status;
            }
        }
    }

    TeamStatus ConvertBoolToTeamStatus(bool isReady)
    {
        return isReady ? TeamStatus.READY : TeamStatus.NOT_READY;
    }

    /// <summary>
    /// Turns a join failure code into display text; any code without its own case falls back to the
    /// NONE text.
    /// </summary>
    public string HandleMessageCode(MessageCode messageCode)
    {
        switch (messageCode)
        {
            case MessageCode.NONE:
                return SailingConfig.NONE;
            case MessageCode.FULL_ROOM:
                return SailingConfig.FULL_ROOM;
            case MessageCode.WRONG_PASSWORD:
                return SailingConfig.WRONG_PASSWORD;
            case MessageCode.ROOM_NOT_OPEN:
                return SailingConfig.ROOM_NOT_OPEN;
            case MessageCode.FULL_TEAM:
                return SailingConfig.FULL_TEAM;
            default:
                return SailingConfig.NONE;
        }
    }

    #endregion Support Method

    /// <summary>
    /// Local player identity captured when this client creates a room, holding the user id, display
    /// name and saved character choice.
    /// </summary>
    public class SailingKeyPlayer
    {
        public string UserID;
        public string DisplayName;
        public int CharacterIndex;
    }
}
