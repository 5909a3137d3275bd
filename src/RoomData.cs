/*
 * Singleton that caches the room list for the current game type and routes room API responses.
 * GetRoomsGame clears the cached rooms and requests a page from the API. HandleGetRooms passes
 * fetched rooms to RoomUI for math battle and typing games, then hides the loading screen.
 * HandleCreateRoom parses the create-room response and, on an empty or error reply, shows a notice
 * and clears the stored room password. Otherwise it passes the room info to the data singleton for
 * the current game type.
 */
using System.Collections.Generic;
using Duck.Http.Service;
using EduGame;
using EduGame.APIDataType;
using Brirovel.Common.Enum;
using Brirovel.Room;
using Newtonsoft.Json;
using UnityEngine;

public class RoomData : Singleton<RoomData>
{
    public Dictionary<string, RoomGame> ListRoomGame { get; set; } = new Dictionary<string, RoomGame>();
    public RoomMode Mode { get; set; }
    public bool IsCreateRoomPermisson { get; set; }
    public bool IsOpenListRoom { get; set; }
    /// <summary>
    /// This is the current game type. HandleCreateRoom and HandleGetRooms branch on it, and
    /// RoomCreateTicket maps it to a region id.
    /// </summary>
    public GameType GameType;
    
    // Get data room
    private const int _litmit = 100;
    /// <summary>
    /// The offset is not changed in this class, so every request asks for the same first page of up
    /// to 100 rooms.
    /// </summary>
    private int _offset = 0;
    public void GetRoomsGame(GameType gameType)
    {
        // Recreates the dictionary if it was set to null through the public setter, then empties
        // it before the new request.
        ListRoomGame ??= new Dictionary<string, RoomGame>();
        ListRoomGame.Clear();
        API.GetListRoomData(gameType, _litmit, _offset);
    }
    
    /// <summary>
    /// A missing id is logged and answered with a new empty RoomGame rather than null, so callers
    /// cannot use null to detect an unknown room.
    /// </summary>
    public RoomGame GetRoomGame(string roomId)
    {
        ListRoomGame.TryGetValue(roomId, out var value);
        if (value != null)
        {
            return value;
        }
        Debug.LogError("GET ROOM "+roomId+" NULL");
        return new RoomGame();
    }
    
    public void HandleCreateRoom(string res)
    {
        // An empty response counts as failure: a notice is shown, the saved room password is
        // cleared, and the waiting panel is hidden for the three known game types.
        if (string.IsNullOrEmpty(res))
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng");

            RoomOptionParam.Instance.roomPass = "";

            if (Singleton<RoomData>.Instance.GameType == GameType.SailingGame)
            {
                LobbyRoomManager.Instance.HideWaitingPanel();
                return;
            }

            if (Singleton<RoomData>.Instance.GameType == GameType.MathBattleGame || Singleton<RoomData>.Instance.GameType == GameType.TypingGame)
            {
                LobbyRoomManager.Instance.HideWaitingPanel();
            }

            return;
        }

        // Not-found, unauthorized and server-error codes are treated like an empty response. Any
        // other code goes on to the per-game handler.
        var dataAPI = JsonConvert.DeserializeObject<DataAPI<RoomInfo>>(res);
        if (dataAPI.code == Constants.ERROR_NOT_FOUND_CODE
            || dataAPI.code == Constants.ERROR_UNAUTHORIZED_CODE
            || dataAPI.code == Constants.SERVER_ERROR)
        {
            Singleton<Notice>.Instance.Show("Thông báo", "Không tạo được phòng", "", "Đóng");

            RoomOptionParam.Instance.roomPass = "";
            
            LobbyRoomManager.Instance.HideWaitingPanel();
            return;
        }

        // Typing games are also handed to the math battle data handler. Other game types get no
        // further handling.
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.SailingGame:
                Singleton<SailingData>.Instance.HandleCreateRoom(dataAPI.data);
                break;
            case GameType.MathBattleGame:
                Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoomResponse(dataAPI.data);
                break;
            case GameType.TypingGame:
                Singleton<MathBattleGameCollectData>.Instance.HandleCreateRoomResponse(dataAPI.data);
                break;
        }
    }
    
    public void HandleGetRooms(Dictionary<string, RoomGame> roomGames)
    {
        switch (Singleton<RoomData>.Instance.GameType)
        {
            case GameType.MathBattleGame:
                RoomUI.Instance.UpdateRoomList(roomGames); // Hiển thị trên giao diện
                break;
            case GameType.TypingGame:
                RoomUI.Instance.UpdateRoomList(roomGames); // Hiển thị trên giao diện
                break;
        }
        // The loading screen is hidden for every game type, including those not shown in RoomUI.
        Singleton<LoadingManager>.Instance.Hide();
    }
}
