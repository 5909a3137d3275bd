/*
 * Keeps the client's link to the user socket server, turns its incoming messages into chat,
 * friend, game and lobby updates, and builds the outgoing requests. One static TCP socket, opened
 * by ConnectToUserSocketServer, is shared by the receive loop and the static senders; CloseSocket
 * tears it down and sets it to null. ReceiveData reads one framed string at a time, parses it into
 * a SocketMessage and dispatches by MessageGroup to ReceiveChatData, ReceiveGameData,
 * ReceiveFriendData or ReceiveConnectData. Those methods parse the inner action and post any work
 * on scene objects to the main thread through UnityMainThread. Outgoing requests wrap a payload in
 * SocketRequestMessage with an action type, then in SocketMessage with a group, before
 * SocketUtils.SendSocketData writes them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using _1.Game.Scripts.Common;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.ClientSocket.AddFriend;
using Brirovel.ClientSocket.MathBattle;
using EduGame;
using Brirovel.Room;
using Newtonsoft.Json;
using PlayFab;
using SslSocket;
using SslSocket.RequestDTO;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Brirovel.ClientSocket
{
    /// <summary>
    /// Singleton access point for the user socket. The instance methods are the receive-side
    /// handlers, while connection state and all senders are static, so the senders work without an
    /// instance.
    /// </summary>
    public class UserSocketClient : Singleton<UserSocketClient>
    {
        /// <summary>
        /// The one TCP socket to the user server, shared by the receive loop, CloseSocket and every
        /// sender. It is null before connecting and after CloseSocket, and being null is also what
        /// ends the receive loop.
        /// </summary>
        private static Socket _clientSocket;
        private static MainSocketClient _clientSslSocket;
        /// <summary>
        /// Set by CloseSocket just before shutdown, so that exceptions the receive loop hits from
        /// that shutdown are not reported as errors.
        /// </summary>
        private static bool _isCloseByClient = false;

        /// <summary>
        /// Takes a user name but keeps nothing from it; all connection state lives in the static
        /// fields.
        /// </summary>
        public UserSocketClient(string userName)
        {
        }

        /// <summary>
        /// Opens a fresh IPv4 TCP socket and connects to the configured host and port, blocking the
        /// caller for up to 15000 ms. Returns true only if the socket reports Connected afterwards,
        /// so a timeout and a refused connection both give false.
        /// </summary>
        public bool ConnectToUserSocketServer()
        {
            try
            {
                // Assigned before connecting, so _clientSocket is non-null even when the connect
                // fails; ReceiveData still stops because it also checks Connected.
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream,
                    ProtocolType.Tcp);
                try
                {
                    // The result of WaitOne is not used; Connected is checked instead, which is
                    // false both when the wait times out and when the attempt completed with an
                    // error.
                    _clientSocket
                        .BeginConnect(Constants.TCP_SOCKET_BASE, Constants.TCP_SOCKET_PORT, null, null)
                        .AsyncWaitHandle.WaitOne(15000, true);

                    CustomLogger.LogErrorOfOther($"Is UserSocket Connected: {_clientSocket.Connected}");
                    return _clientSocket.Connected;
                }
                catch (Exception err)
                {
                    Debug.LogError("Err trying to connect to user socket server: " + err.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // The outer handler covers failures while creating the socket itself; connect
                // errors land in the inner handler above.
                Debug.LogError("Connect error: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Receive loop that runs until the socket is set to null or disconnected, reading one
        /// message per pass through SocketUtils.ReceivedData, so it blocks its caller's thread
        /// between messages. An empty or unparsable message is skipped. A message with group NAN or
        /// no Data posts an error popup and ends the loop. An exception is reported, unless the
        /// client closed the socket, and the loop tries again.
        /// </summary>
        private void ReceiveData()
        {
            while (_clientSocket != null && _clientSocket.Connected)
                try
                {
                    var receiveData = SocketUtils.ReceivedData(_clientSocket);
                    // An empty string is skipped, and the loop reads again.
                    if (!string.IsNullOrEmpty(receiveData))
                    {
                        SocketMessage messageObj = null;
                        try
                        {
                            // If the JSON can't be parsed, the raw text is logged and messageObj
                            // stays null, so the message is dropped without stopping the loop.
                            messageObj = JsonConvert.DeserializeObject<SocketMessage>(receiveData);
                        }
                        catch (Exception)
                        {
                            Debug.LogError(receiveData);
                        }


                        if (messageObj != null)
                        {
                            var messageEnum = messageObj.MessageGroup;
                            var socketData = messageObj.Data;

                            // A message with no usable group or payload is treated as a broken
                            // connection. The popup is posted to the main thread and break leaves
                            // the loop, so this call reads no further messages.
                            if (messageEnum == MessageGroup.NAN || socketData == null)
                            {
                                UnityMainThread.Instance.StartExceptionAction(() =>
                                {
                                    UnityMainThread.Instance.ShowErrorPopup("Không thể kết nối đến máy chủ USERSOCKET TYPE 0");
                                });
                                break;
                            }

                            // Groups other than the four below are ignored. Each handler parses
                            // the inner payload again with its own action enum.
                            switch (messageObj.MessageGroup)
                            {
                                case MessageGroup.CHAT:
                                    ReceiveChatData(messageObj);
                                    break;
                                case MessageGroup.GAME:
                                    ReceiveGameData(messageObj);
                                    break;
                                case MessageGroup.FRIEND:
                                    ReceiveFriendData(messageObj);
                                    break;
                                case MessageGroup.CONNECT:
                                    ReceiveConnectData(messageObj);
                                    break;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    //Debug error if socket not close by client
                    if (!_isCloseByClient)
                    {
                        // Exceptions don't end the loop; if the socket is still connected, the
                        // next pass reads again. Logging and the remote report run on the main
                        // thread. After CloseSocket, _isCloseByClient suppresses them, and the
                        // null socket ends the loop.
                        UnityMainThread.Instance.StartAnAction(() =>
                        {
                            Debug.LogError("User Socket Receive Data Error: " + ex.Message);
                            API.LogKibana("USERSOCKET Exception",JsonConvert.SerializeObject(ex));

                        });
                    }
                }
        }

        #region Data processing

        /// <summary>
        /// Parses the CHAT payload as SocketRequestMessage&lt;UserChatAction&gt; and routes on its
        /// ActionType. The DTO for each chat kind is parsed inside the main-thread action, so a
        /// parse error there happens on the main thread, not in the receive loop.
        /// </summary>
        private void ReceiveChatData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserChatAction>>(socketMessage.Data.ToString());

            CustomLogger.LogErrorOfOther("messageResponse.ActionType = " + messageResponse.ActionType.ToString());
            // Any recognized action counts as proof that the link is alive and refreshes the ping
            // watchdog. The game and friend handlers do the same with their own enums, while
            // ReceiveConnectData does it only for PING.
            if (messageResponse.ActionType != UserChatAction.NOT_FOUND)
            {
                PingChecker.Instance.NotifyConnected();
            }

            switch (messageResponse.ActionType)
            {
                case UserChatAction.GLOBAL_CHAT:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET GLOBAL_CHAT receive data from socket: " +
                                                 $"{UserChatAction.GLOBAL_CHAT} " + messageResponse?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var globalChatReceiveDto =
                            JsonConvert.DeserializeObject<GlobalChatReceiveDTO>(messageResponse.Data.ToString());
                        // Messages without a sender are dropped. Only messages from another player
                        // bump the global unread counter, but the event is raised for the player's
                        // own messages too.
                        if (globalChatReceiveDto != null && !string.IsNullOrEmpty(globalChatReceiveDto.Sender))
                        {
                            if (!globalChatReceiveDto.Sender.IsMine())
                            {
                                Chat.ChatData.Instance.NumberNotifyGlobal++;
                            }

                            EventManager.Instance.Notify(EventName.ReceiveChatGlobal, globalChatReceiveDto);
                        }
                    });
                    break;
                }
                case UserChatAction.FRIEND_CHAT:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET PRIVATE_CHAT receive data from socket: " +
                                                 "PRIVATE_CHAT " + messageResponse?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var privateChatResDto =
                            JsonConvert.DeserializeObject<PrivateChatReceiveDTO>(messageResponse.Data.ToString());
                        if (privateChatResDto != null && !string.IsNullOrEmpty(privateChatResDto.Sender))
                        {
                            // Unlike global and room chat, a private message whose sender is the
                            // player raises no event at all.
                            if (!privateChatResDto.Sender.IsMine())
                                EventManager.Instance.Notify(EventName.ReceiveChatPrivate, privateChatResDto);
                        }
                    });
                    break;
                }
                case UserChatAction.ROOM_CHAT:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET CHAT_IN_GAME receive data from socket: " +
                                                 "CHAT_IN_GAME " + messageResponse?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var chatInGameResDto =
                            JsonConvert.DeserializeObject<ChatInRoomReceiveDTO>(messageResponse.Data.ToString());
                        if (chatInGameResDto != null && !string.IsNullOrEmpty(chatInGameResDto.Sender))
                        {
                            // Same rule as global chat, but it counts into the room unread
                            // counter.
                            if (!chatInGameResDto.Sender.IsMine())
                            {
                                Chat.ChatData.Instance.NumberNotifyRoom++;
                            }

                            EventManager.Instance.Notify(EventName.ReceiveChatRoom, chatInGameResDto);
                        }
                    });
                    break;
                }
                case UserChatAction.TEAM_CHAT:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET READY_TEAM receive data from socket: " +
                                                 "CHAT_IN_TEAM " +
                                                 messageResponse?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                    });
                    break;
                }
                case UserChatAction.FRIEND_CHAT_FAILED:
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the FRIEND payload and forwards each friend action to the matching
        /// AddFriendMainHandle method on the main thread. Each forward checks that the handle
        /// exists at the moment the action runs; when it doesn't, the message has no effect.
        /// </summary>
        private void ReceiveFriendData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserFriendAction>>(socketMessage.Data.ToString());

            CustomLogger.LogErrorOfOther("messageResponse.ActionType = " + messageResponse.ActionType.ToString());
            if (messageResponse.ActionType != UserFriendAction.NOT_FOUND)
            {
                PingChecker.Instance.NotifyConnected();
            }

            // Unlisted actions, including NOT_FOUND, do nothing beyond the log line above.
            switch (messageResponse.ActionType)
            {
                case UserFriendAction.NEW_FRIEND_REQUEST:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET NEW_FRIEND_REQUEST receive data from socket: " +
                                                 $"{UserFriendAction.NEW_FRIEND_REQUEST}" + socketMessage?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriendMainHandle.Instance)
                        {
                            AddFriendMainHandle.Instance.HandleNewfriendRqEvent(messageResponse);
                        }
                    });
                    break;
                }
                case UserFriendAction.ACCEPT_FRIEND_REQUEST:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET READY_TEAM receive data from socket: " +
                                                 $"{UserFriendAction.ACCEPT_FRIEND_REQUEST}" + socketMessage?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriendMainHandle.Instance)
                        {
                            AddFriendMainHandle.Instance.HandleAcceptAddFriendRqEvent(messageResponse);

                        }
                    });
                    break;
                }
                case UserFriendAction.UN_FRIEND:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET READY_TEAM receive data from socket: " +
                                                 $"{UserFriendAction.UN_FRIEND} " + socketMessage?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriendMainHandle.Instance)
                        {
                            AddFriendMainHandle.Instance.HandleUnfriendEvent(messageResponse);

                        }
                    });
                    break;
                }
                case UserFriendAction.DECLINE_FRIEND_REQUEST:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET READY_TEAM receive data from socket: " +
                                                 $"{UserFriendAction.DECLINE_FRIEND_REQUEST} " +
                                                 socketMessage?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriendMainHandle.Instance)
                        {
                            AddFriendMainHandle.Instance.HandleDeclineAddFriendRqEvent(messageResponse);

                        }
                    });
                    break;
                }
                case UserFriendAction.CANCEL_FRIEND_REQUEST:
                {
                    CustomLogger.LogErrorOfOther($"USERSOCKET READY_TEAM receive data from socket: " +
                                                 $"{UserFriendAction.CANCEL_FRIEND_REQUEST} " +
                                                 socketMessage?.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        if (AddFriendMainHandle.Instance)
                        {
                            AddFriendMainHandle.Instance.HandleCancelAddFriendRqEvent(messageResponse);

                        }
                    });
                    break;
                }
            }
        }

        /// <summary>
        /// Parses the GAME payload. Only the friend-list reply, room invites and join rejections
        /// are handled here; other recognized actions only refresh the ping watchdog.
        /// </summary>
        private void ReceiveGameData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserGameAction>>(socketMessage.Data.ToString());
            CustomLogger.LogErrorOfOther($"USERSOCKET -----type------- " + messageResponse.ActionType.ToString());

            if (messageResponse.ActionType != UserGameAction.NOT_FOUND)
            {
                PingChecker.Instance.NotifyConnected();
            }

            switch (messageResponse.ActionType)
            {
                case UserGameAction.REQUEST_LIST_FRIEND:
                {
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        // The friend-list reply goes to whichever game owns the current room.
                        // TypingGame shares the MathBattleGame handler, and other game types drop
                        // the reply.
                        switch (Singleton<RoomData>.Instance.GameType)
                        {
                            case GameType.SailingGame:
                            {
                                SailingGame.Instance.HandleGetListFriendResponse(messageResponse);

                                break;
                            }
                            case GameType.TypingGame:
                            case GameType.MathBattleGame:
                                MathBattleGame.Instance.HandleGetListFriendResponse(messageResponse);
                                break;
                        }
                    });
                    CustomLogger.LogErrorOfOther("REQUEST_FRIEND");
                    break;
                }
                case UserGameAction.INVITE_JOIN_ROOM:
                {
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        // HandleInviteRoomResponse is async void, so this posted action only
                        // starts it; the method may still be waiting for the lobby after the
                        // action returns.
                        HandleInviteRoomResponse(messageResponse);
                    });
                    CustomLogger.LogErrorOfOther("INVITED_JOIN_ROOM");
                    break;
                }
                case UserGameAction.REJECT_JOIN_ROOM:
                {
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        HandleRejectJoinRoom(messageResponse);
                    });
                    CustomLogger.LogErrorOfOther("REJECT_JOIN_ROOM");
                    break;
                }
            }
        }

        #region data connect

        /// <summary>
        /// Parses the CONNECT payload and routes lobby, presence and session messages. Most cases
        /// parse their DTO and touch shared state inside the main-thread action. NEW_PLAYER parses
        /// on the receive thread first, so a bad payload there throws into the exception handler of
        /// ReceiveData.
        /// </summary>
        private void ReceiveConnectData(SocketMessage socketMessage)
        {
            var messageResponse =
                JsonConvert.DeserializeObject<SocketRequestMessage<UserConnectAction>>(socketMessage.Data.ToString());
            // PING is the only connect action that refreshes the ping watchdog. It has no case
            // below, so it does nothing else.
            if (messageResponse.ActionType == UserConnectAction.PING)
            {
                CustomLogger.LogErrorOfOther("PING success");
                PingChecker.Instance.NotifyConnected();
            }

            switch (messageResponse.ActionType)
            {
                case UserConnectAction.JOIN_MAIN_SCREEN:
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var playersData =
                            JsonConvert.DeserializeObject<JoinMainScreenRespone>(messageResponse.Data.ToString());

                        CustomLogger.LogErrorOfOther("USERSOCKET JOIN_MAIN_SCREEN receive data from socket "
                                                     + playersData.ListUserInMap.Count + " data: " +
                                                     messageResponse.Data.ToString());
                        // HandlePlayersJoinMainScreen posts its merge through StartAnAction again
                        // rather than running it inline, so IsReceivedSocket is set right after
                        // the merge is posted, not after it has run.
                        HandlePlayersJoinMainScreen(playersData);
                        Login.Instance.IsReceivedSocket = true;
                    });
                    break;
                case UserConnectAction.LEAVE_MAIN_SCREEN:
                    CustomLogger.LogErrorOfOther("USERSOCKET LEAVE_MAIN_SCREEN receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var playerLeaveData =
                            JsonConvert.DeserializeObject<SslSocket.ResponseDTO.LeaveMainScreenResponse>(
                                messageResponse.Data.ToString());
                        // Only the user name from the leave message is used.
                        HandlePlayerLeaveMainScreen(playerLeaveData.UserName);
                    });
                    break;
                case UserConnectAction.UPDATE_EQUIPMENT:
                    CustomLogger.LogErrorOfOther("USERSOCKET UPDATE_EQUIPMENT receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var item = JsonConvert.DeserializeObject<UpdateCharacterEquipment>(messageResponse.Data
                            .ToString());

                        HandleUpdateSkin(item);
                    });
                    break;
                case UserConnectAction.UPDATE_USER_INFO:
                    CustomLogger.LogErrorOfOther("USERSOCKET UPDATE_USER_INFO receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        var dataUpdateUserInfo =
                            JsonConvert.DeserializeObject<UpdateCharacterInfoDTO>(messageResponse.Data.ToString());
                        HandleUpdateCharacterInfo(dataUpdateUserInfo);

                        // The lobby, if one is open, gets the full DTO, while the map list
                        // receives only the level.
                        if (LobbyRoomManager.Instance)
                        {
                            LobbyRoomManager.Instance.UpdateCharacterInfo(dataUpdateUserInfo);
                        }
                    });
                    break;
                case UserConnectAction.NEW_PLAYER:
                    var newData =
                        JsonConvert.DeserializeObject<UserInMap>(messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        CustomLogger.LogErrorOfOther("USERSOCKET NEW_PLAYER: " +
                                                     newData.PlayerName);
                        // A player without a name is not added, and nobody is added when SyncData
                        // has no instance.
                        if (newData.PlayerName != null && Singleton<SyncData>.Instance)
                        {
                            Singleton<SyncData>.Instance.AddPlayer(newData);
                        }
                    });
                    break;
                case UserConnectAction.RECONNECT:
                    CustomLogger.LogErrorOfOther("USERSOCKET RECONNECT receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() => { HandleReconnect(messageResponse); });
                    break;
                case UserConnectAction.ANOTHER_LOGIN:
                    CustomLogger.LogErrorOfOther("USERSOCKET ANOTHER_LOGIN receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() => { HandleAnotherLogin(messageResponse); });
                    break;
                case UserConnectAction.OUT_ROOM_GAME:
                    CustomLogger.LogErrorOfOther("USERSOCKET OUT_ROOM_GAME receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() => { HandleOutRoomGame(messageResponse); });
                    break;
                case UserConnectAction.NOT_READY:
                    CustomLogger.LogErrorOfOther("USERSOCKET NOT_READY receive data from socket " +
                                                 messageResponse.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() => { HandleKickPlayerNotReady(messageResponse); });
                    break;
            }
        }

        #endregion data connect

        #endregion Data processing

        #region Handle socket close

        /// <summary>
        /// Static, so any code can drop the user connection. The flag is set first so the resulting
        /// exception in the receive loop is not reported. Shutdown, Close and Dispose run in that
        /// order, and any exception from them is only logged.
        /// </summary>
        public static void CloseSocket()
        {
            try
            {
                if (_clientSocket != null)
                {
                    _isCloseByClient = true;
                    _clientSocket.Shutdown(SocketShutdown.Both);
                    _clientSocket.Close();
                    _clientSocket.Dispose();
                    CustomLogger.LogErrorOfOther("Close Usersocket socket!");
                }
            }
            catch (Exception e)
            {
                CustomLogger.LogErrorOfOther(e.Message);
            }

            // This line is outside the try, so the field is cleared even when Shutdown throws, for
            // example on a socket that never connected. That ends the receive loop, and the
            // senders then get a null socket.
            _clientSocket = null;
        }

        #endregion

        #region HandleDataFromServer

        /// <summary>
        /// Does not open a socket. It only sets PingChecker.IsStopPing to false on the main thread;
        /// ConnectToUserSocketServer does the connecting.
        /// </summary>
        public void Connect()
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                PingChecker.Instance.IsStopPing = false;
            });
        }

        /// <summary>
        /// Waits, polling every 100 ms, while the main scene is loading and no LobbyRoomManager
        /// exists yet. If the main scene is not running by then, the invite is answered at once
        /// with isAccept and isDecline both false; otherwise it becomes a notice for the player.
        /// Example: status IS_LOADING_MAIN_SCENE with no lobby keeps waiting, and once the lobby
        /// exists, any status other than IS_RUNNING_MAIN_SCENE sends the automatic answer.
        /// </summary>
        public async void HandleInviteRoomResponse(SocketRequestMessage<UserGameAction> messageObj)
        {
            // The loop exits as soon as either condition fails. It never waits when the scene
            // isn't loading, and it stops waiting once the lobby appears, even if loading hasn't
            // finished.
            while (Config.Instance.SceneStatus == SceneStatus.IS_LOADING_MAIN_SCENE &&
                   !LobbyRoomManager.Instance)
            {
                // The await gives up control between checks instead of blocking the thread the
                // method runs on.
                await Task.Delay(100);
            }

            CustomLogger.LogEDG("EDG HandleInviteRoomResponse data: " + messageObj.Data.ToString());
            var data = JsonConvert.DeserializeObject<InviteRoomResponse>(messageObj.Data.ToString());
            if (Config.Instance.SceneStatus != SceneStatus.IS_RUNNING_MAIN_SCENE)
            {
                // The reply names this player as receiver, using the display name and id from
                // Config, and names the inviter's id as sender.
                SendResultInviteRoomRequest(data.RoomId, false, data.UserIdSend,
                    Config.Instance.UserInfo.displayName,
                    Config.Instance.UserData.data.id, false);
            }
            else
            {
                Notice.Instance.AddInviteNotice(data);
            }
        }

        /// <summary>
        /// Merges the server's list of players on the map into SyncData.ListPlayerInMap, keyed by
        /// PlayerName, but only when no LobbyRoomManager exists. New names are appended, and known
        /// names have their entry replaced in place, so order is kept. Example: A and B merged with
        /// B2 (named like B) and C gives A, B2, C. Nothing is removed, and a name that appears
        /// twice in the incoming list ends with its later entry.
        /// </summary>
        public void HandlePlayersJoinMainScreen(JoinMainScreenRespone playersData)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (!LobbyRoomManager.Instance)
                {
                    // Builds a log line of the names already present before merging.
                    var text = "Users in map joinscreen: ";
                    foreach (var VARIABLE in Singleton<SyncData>.Instance.ListPlayerInMap)
                    {
                        text += " --- " + VARIABLE.PlayerName;
                    }

                    CustomLogger.LogErrorOfOther(text);

                    foreach (var user in playersData.ListUserInMap)
                    {
                        // Name comparison here is exact and case-sensitive, unlike
                        // HandleUpdateSkin, which ignores case.
                        bool check = (Singleton<SyncData>.Instance.ListPlayerInMap.Select(x => x.PlayerName)
                            .Contains(user.PlayerName));
                        if (!check)
                        {
                            Singleton<SyncData>.Instance.ListPlayerInMap.Add(user);
                        }
                        else
                        {
                            var userInSync =
                                Singleton<SyncData>.Instance.ListPlayerInMap.FirstOrDefault(x =>
                                    x.PlayerName.Equals(user.PlayerName));
                            if (userInSync != null)
                            {
                                // Replacing by index swaps in the server's object, so fields held
                                // only by the old entry are not carried over.
                                var index = Singleton<SyncData>.Instance.ListPlayerInMap.IndexOf(userInSync);
                                Singleton<SyncData>.Instance.ListPlayerInMap[index] = user;
                            }
                        }
                    }
                }
            });
        }


        /// <summary>
        /// Logs immediately, then on the main thread removes the player from SyncData and, if the
        /// lobby is open, from the lobby as well.
        /// </summary>
        public void HandlePlayerLeaveMainScreen(string playerName)
        {
            CustomLogger.LogErrorOfOther($"EDG Player: {playerName} leave game");

            UnityMainThread.Instance.StartAnAction(() =>
            {
                Singleton<SyncData>.Instance.RemovePlayer(playerName);

                if (LobbyRoomManager.Instance)
                {
                    LobbyRoomManager.Instance.DeletePlayer(playerName);
                }
            });
        }

        /// <summary>
        /// The payload is a plain number giving the rejection reason. For the full, not-open and
        /// cannot-join reasons, a loading overlay with a 5-second timeout is shown and the room
        /// list for the current game type is requested again. Every reason, including those three,
        /// is then shown to the player through MessageCodeGame.ShowNoty.
        /// </summary>
        private void HandleRejectJoinRoom(SocketRequestMessage<UserGameAction> messageObj)
        {
            try
            {
                // Convert.ToInt32 throws FormatException when the text is not a number, which is
                // handled below; other exceptions from it are not caught here.
                var reason = (MessageCodeGameEnum)Convert.ToInt32(messageObj.Data.ToString());
                switch (reason)
                {
                    case MessageCodeGameEnum.FULL_ROOM:
                    case MessageCodeGameEnum.ROOM_NOT_OPEN:
                    case MessageCodeGameEnum.CANNOT_JOIN_ROOM:
                    {
                        LoadingManager.Instance.Show(true, timeOut: 5);
                        RoomData.Instance.GetRoomsGame(RoomData.Instance.GameType);
                    }
                        break;
                }

                MessageCodeGame.ShowNoty(reason);
            }
            catch (FormatException)
            {
                Debug.LogError("Input string is not a sequence of digits.");
            }
        }


        private async void HandleReconnect(SocketRequestMessage<UserConnectAction> messageObj)
        {
        }

        /// <summary>
        /// Hides the loading overlay first, then shows the server's message in a notice with a
        /// single close button and no callbacks.
        /// </summary>
        public void HandleQuickJoinResponse(SocketRequestMessage<UserGameAction> messageObj)
        {
            LoadingManager.Instance.Hide();
            var dataInforRoom =
                JsonConvert.DeserializeObject<QuickJoinRoomResponse>(messageObj.Data.ToString());

            Notice.Instance.Show("Thông báo", dataInforRoom.Message, "", "Đóng", null, null);
        }

        /// <summary>
        /// Closes every socket through UnityMainThread.CloseAllSockets, then shows a notice. Its
        /// button deletes the saved UserData key from PlayerPrefs and then returns to login. The
        /// payload is only logged.
        /// </summary>
        private void HandleAnotherLogin(SocketRequestMessage<UserConnectAction> messageObj)
        {
            CustomLogger.LogEDG("EDG HandleAnotherLogin data: " + messageObj.Data.ToString());
            UnityMainThread.CloseAllSockets(500);
            Notice.Instance.Show("Thông báo",
                "Đã có người khác truy cập vào tài khoản,vui lòng đăng xuất và sử dụng tài khoản khác",
                "",
                "Thoát", null, () =>
                {
                    PlayerPrefs.DeleteKey("UserData");
                    UnityMainThread.Instance.ReturnToLogin();
                });
        }

        /// <summary>
        /// Closes the game socket that belongs to the current game type, with TypingGame sharing
        /// the MathBattle client, then shows a notice whose button runs that game's confirm
        /// handler. Other game types close nothing, and their button does nothing. The payload is
        /// only logged.
        /// </summary>
        private void HandleKickPlayerNotReady(SocketRequestMessage<UserConnectAction> messageObj)
        {
            CustomLogger.LogEDG("EDG HandleKickPlayerNotReady data: " + messageObj.Data.ToString());
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    // The game socket is closed right away, before the player confirms the notice.
                    MathBattleSocketClient.CloseSocket();
                    break;
                case GameType.SailingGame:
                    SailingSocketClient.CloseSocket();
                    break;
            }

            Notice.Instance.Show("Thông báo", "Bạn được mời ra khỏi phòng do chưa sẵn sàng.",
                "",
                "Về sảnh", null, () =>
                {
                    // The game type is read again when the button is pressed, so a change made
                    // between showing the notice and pressing the button picks the handler for the
                    // new type.
                    switch (RoomData.Instance.GameType)
                    {

                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            MathBattleGame.Instance.OnClickConfirm(true);
                            break;
                        case GameType.SailingGame:
                            SailingGame.Instance.OnClickConfirm();
                            break;
                    }
                });
        }

        /// <summary>
        /// Same steps as HandleKickPlayerNotReady with a different notice text: close the current
        /// game's socket, then let the confirm button call that game's OnClickConfirm.
        /// </summary>
        private void HandleOutRoomGame(SocketRequestMessage<UserConnectAction> messageObj)
        {
            CustomLogger.LogEDG("EDG HandleOutRoomGame data: " + messageObj.Data.ToString());
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    MathBattleSocketClient.CloseSocket();
                    break;
                case GameType.SailingGame:
                    SailingSocketClient.CloseSocket();
                    break;
            }

            Notice.Instance.Show("Thông báo", "Bạn đã mất kết nối tới trò chơi",
                "",
                "Về sảnh", null, () =>
                {
                    switch (RoomData.Instance.GameType)
                    {

                        case GameType.TypingGame:
                        case GameType.MathBattleGame:
                            MathBattleGame.Instance.OnClickConfirm(true);
                            break;
                        case GameType.SailingGame:
                            SailingGame.Instance.OnClickConfirm();
                            break;
                    }
                });
        }

        /// <summary>
        /// Copies the new equipment to every map entry whose name matches DisplayName, and the loop
        /// doesn't stop at the first match. Example: DisplayName "abc" updates an entry named
        /// "ABC". An empty list is skipped by the count check.
        /// </summary>
        private void HandleUpdateSkin(UpdateCharacterEquipment data)
        {
            var item = data;
            if (Singleton<SyncData>.Instance.ListPlayerInMap.Count != 0)
            {
                for (var i = 0; i < Singleton<SyncData>.Instance.ListPlayerInMap.Count; i++)
                {
                    // ToUpper on both sides makes the match case-insensitive; a null name on
                    // either side throws here.
                    if (Singleton<SyncData>.Instance.ListPlayerInMap[i].PlayerName.ToUpper()
                            .Equals(item.DisplayName.ToUpper()))
                    {
                        Singleton<SyncData>.Instance.ListPlayerInMap[i].CharacterEquipments = item.CharacterEquipments;
                    }
                }
            }
        }

        /// <summary>
        /// Matches map entries by UserId and copies only Level from the DTO; its name and equipment
        /// fields are not applied here.
        /// </summary>
        private void HandleUpdateCharacterInfo(UpdateCharacterInfoDTO data)
        {
            if (Singleton<SyncData>.Instance.ListPlayerInMap.Count != 0)
            {
                for (var i = 0; i < Singleton<SyncData>.Instance.ListPlayerInMap.Count; i++)
                {
                    if (Singleton<SyncData>.Instance.ListPlayerInMap[i].UserId
                            .Equals(data.UserId))
                    {
                        Singleton<SyncData>.Instance.ListPlayerInMap[i].Level =
                            data.Level;
                    }
                }
            }
        }

        #endregion HandleDataFromServer

        #region Send data to server

        /// <summary>
        /// Builds a LOGIN request for the CONNECT group from Config, SkinManager and the given
        /// position.
        /// </summary>
        public static void SendLoginRequest(double posX, double posY, double posZ)
        {
            // CharacterIndex is read from PlayerPrefs under the user name as key, so it is 0 when
            // nothing is stored there, the default of PlayerPrefs.GetInt. The map id is sent as
            // text.
            var loginRequest = new LoginRequest
            {
                access_token = Singleton<Config>.Instance.UserData.data.access_token,
                CharacterIndex = PlayerPrefs.GetInt(Singleton<Config>.Instance.UserData.data.userName),
                Level = Singleton<Config>.Instance.UserInfo.level,
                MapId = Config._instance.MapId.ToString(),
                CharacterEquipments = Singleton<SkinManager>.Instance.SkinUsers,
                PlayerPositionX = posX,
                PlayerPositionY = posY,
                PlayerPositionZ = posZ,
                DisplayName = Singleton<Config>.Instance.UserInfo.displayName
            };

            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.LOGIN,
                Data = loginRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
        }


        /// <summary>
        /// Like the other senders, wraps the action in SocketRequestMessage, then in a CONNECT
        /// SocketMessage, and writes it through SocketUtils.SendSocketData on the shared socket.
        /// Here Data is left unset.
        /// </summary>
        public static void SendApplicationQuit()
        {
            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.APPLICATION_QUIT,
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            // Sending happens before the log line, so the log only appears if SendSocketData
            // returned without throwing; the other senders share this order.
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SEND SendApplicationQuit" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Sends the player's id, display name, level and current skins from Config and
        /// SkinManager. The same DTO type is what ReceiveConnectData parses for incoming
        /// UPDATE_USER_INFO.
        /// </summary>
        public static void SendUpdateUserInfo()
        {
            var userUpdateRequest = new UpdateCharacterInfoDTO
            {
                UserId = Singleton<Config>.Instance.UserInfo.id,
                PlayerName = Singleton<Config>.Instance.UserInfo.displayName,
                Level = Singleton<Config>.Instance.UserInfo.level,
                CharacterEquipments = Singleton<SkinManager>.Instance.SkinUsers,
            };

            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.UPDATE_USER_INFO,
                Data = userUpdateRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SEND SendUpdateUserInfo" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// The request object has no fields set, so only the action type carries meaning.
        /// </summary>
        public static void SendJoinMainScreen()
        {
            var joinScreen = new JoinMainScreenRequest
            {
            };
            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.JOIN_MAIN_SCREEN,
                Data = joinScreen
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SEND SendJoinMainScreen" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Sends the leave message first, then stores where the player stood. SpawnerPlace gets the
        /// current position, PlayerPositionSave is given the same position, and then
        /// SavePlayerPosition is called, in that order. Nothing is stored when MyPlayer is null.
        /// </summary>
        public static void SendLeaveMainScreen()
        {
            var leaveRequest = new LeaveMainScreenRequest
            {
            };
            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.LEAVE_MAIN_SCREEN,
                Data = leaveRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);

            #region handle position

            if (Config.Instance.MyPlayer != null)
            {
                Config.Instance.SpawnerPlace = Config.Instance.MyPlayer.gameObject.transform.position;
                PlayerPositionSave.Instance.GetPlayerPosition(Config.Instance.MyPlayer.gameObject
                    .transform.position);
                PlayerPositionSave.Instance.SavePlayerPosition();
            }

            #endregion

            CustomLogger.LogEDG("EDG SEND SendLeaveMainScreen" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Reads the user id from Config.Instance.UserData and the display name and skins from
        /// their singletons. On the receiving side, HandleUpdateSkin matches entries by
        /// DisplayName, not by UserId.
        /// </summary>
        public static void SendCharacterEquipmentRequest()
        {
            var equipmentRequest = new UpdateCharacterEquipment
            {
                UserId = Config.Instance.UserData.data.id,
                DisplayName = Singleton<Config>.Instance.UserInfo.displayName,
                CharacterEquipments = Singleton<SkinManager>.Instance.SkinUsers
            };
            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.UPDATE_EQUIPMENT,
                Data = equipmentRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SEND SendCharacterEquipmentRequest" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Sends a PING on the CONNECT group without logging. An incoming PING is what
        /// ReceiveConnectData uses to call NotifyConnected.
        /// </summary>
        public static void SendPing()
        {
            var data = new SocketRequestMessage<UserConnectAction>
            {
                ActionType = UserConnectAction.PING,
                Data = ""
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CONNECT,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
        }

        /// <summary>
        /// Sends only the room id and password from the room info.
        /// </summary>
        public static void SendJoinRoomRequest(EduGame.APIDataType.RoomInfo roomInfo)
        {
            var joinRoom = new JoinRoomRequest
            {
                RoomId = roomInfo.roomId,
                Password = roomInfo.password
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.REQUEST_JOIN_ROOM,
                Data = joinRoom
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send Join Room " + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Maps the current game type to its name and sends it as RegionId; for example,
        /// GameType.SailingGame gives "SailingGame". Any other game type logs an error and returns
        /// before anything is sent.
        /// </summary>
        public static void SendQuickJoinRoomRequest()
        {
            var typeGame = "";
            switch (Singleton<RoomData>.Instance.GameType)
            {
                case GameType.TypingGame:
                    typeGame = "TypingGame";
                    break;
                case GameType.MathBattleGame:
                    typeGame = "MathBattleGame";
                    break;
                case GameType.SailingGame:
                    typeGame = "SailingGame";
                    break;
                default:
                    Debug.LogError("Wrong GameType" + Singleton<RoomData>.Instance.GameType);
                    return;
            }

            var joinRoom = new QuickJoinRequest
            {
                UserId = Singleton<Config>.Instance.UserInfo.id,
                RegionId = typeGame
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.QUICK_JOIN,
                Data = joinRoom
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send Quick Join Room" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Room and region ids come from RoomOptionParam, and the user id comes from
        /// Config.Instance.UserInfo.
        /// </summary>
        public static void SendLeaveRoomRequest()
        {
            var leaveRoom = new LeaveRoomRequest
            {
                UserId = Singleton<Config>.Instance.UserInfo.id,
                RoomId = RoomOptionParam.Instance.roomId,
                RegionId = RoomOptionParam.Instance.regionId
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.MEMBER_LEFT_ROOM,
                Data = leaveRoom
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send Leave Room" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// The team id is the boat's Index as text, so Index 2 gives "2". The user id comes from
        /// Config.Instance.UserData.
        /// </summary>
        public static void SendJoinTeamRequest(SailingBoat sailingBoat, string roomId)
        {
            var joinSailingTeamRequest = new JoinTeamRequest
            {
                TeamId = sailingBoat.Index.ToString(),
                UserId = Singleton<Config>.Instance.UserData.data.id,
                RoomId = roomId
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.REQUEST_JOIN_TEAM,
                Data = joinSailingTeamRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send Join Team Sailing: " + toSend.Data.ToString());
        }

        /// <summary>
        /// Answers a room invite. HandleInviteRoomResponse calls this with isAccept and isDecline
        /// both false when the player is outside the running main scene.
        /// </summary>
        public static void SendResultInviteRoomRequest(string roomId, bool isAccept, string senderId ,string displayName,string receiverId, bool isDecline)
        {
            var resultReq = new ResultInviteRoomRequest
            {
                RoomId = roomId,
                IsAccept = isAccept,
                SenderId = senderId,
                ReceiverDisplayName = displayName,
                ReceiverId = receiverId,
                IsDecline = isDecline
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.JOIN_ROOM_RESPONSE,
                Data = resultReq
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SendResultInviteRoomRequest" + toSend.Data.ToString());
        }

        /// <summary>
        /// Generic chat sender: the caller picks the chat action and payload, and the payload is
        /// passed through unchanged inside a CHAT message. Nothing is logged.
        /// </summary>
        public static void SendChatContents(UserChatAction type, object data)
        {
            var chatContent = new SocketRequestMessage<UserChatAction>()
            {
                ActionType = type,
                Data = data,
            };

            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.CHAT,
                Data = chatContent
            };

            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
        }

        /// <summary>
        /// Mirror of SendJoinTeamRequest with action MEMBER_LEFT_TEAM, building the team id from
        /// the boat's Index the same way.
        /// </summary>
        public static void SendLeaveTeamRequest(SailingBoat sailingBoat, string roomId)
        {
            var leaveTeamRequest = new LeaveTeamRequest
            {
                TeamId = sailingBoat.Index.ToString(),
                UserId = Singleton<Config>.Instance.UserData.data.id,
                RoomId = roomId
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.MEMBER_LEFT_TEAM,
                Data = leaveTeamRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send Leave Team Sailing" + toSend.Data.ToString());
        }

        /// <summary>
        /// Sends INVITE_CAPTAIN naming the invited user, team and room; it logs through
        /// Debug.LogError rather than CustomLogger.
        /// </summary>
        public static void SendSwapCaptainData(string userId, string teamId, string roomId)
        {
            var inviteCaptainRq = new InviteCaptainTeamRequest
            {
                UserIdWasInvited = userId,
                TeamId = teamId,
                RoomId = roomId
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.INVITE_CAPTAIN,
                Data = inviteCaptainRq
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            Debug.LogError("Send SendSwapCaptainData" + toSend.Data.ToString());
        }

        /// <summary>
        /// Sends INVITE_JOIN_TEAM with the given user as receiver.
        /// </summary>
        public static void SendInviteTeamData(string userId, string teamId, string roomId)
        {
            var inviteRq = new InviteTeamRequest
            {
                ReceiverId = userId,
                TeamId = teamId,
                RoomId = roomId
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.INVITE_JOIN_TEAM,
                Data = inviteRq
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            Debug.LogError("Send SendInviteTeamData" + toSend.Data.ToString());
        }

        /// <summary>
        /// Wraps the single receiver in a one-element list, because InviteRoomRequest takes a list
        /// of receivers. Unlike most senders, this one logs before sending.
        /// </summary>
        public static void SendInviteRoom(string userId, string userName, string roomId)
        {
            var inviteRq = new InviteRoomRequest()
            {
                roomId = roomId,
                listUserIdReceiver = new()
                {
                    new UserDto()
                    {
                        UserId = userId,
                        DisplayName = userName
                    },
                }
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.INVITE_JOIN_ROOM,
                Data = inviteRq
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            CustomLogger.LogErrorOfOther("SendInviteRoom " + toSend.Data.ToString());
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
        }

        /// <summary>
        /// Marks this player ready for the given team and room, taking the user id from
        /// Config.Instance.UserData.
        /// </summary>
        public static void SendTeamReadyRequest(string teamId, string roomId)
        {
            var request = new ChangeStatusTeamRequest
            {
                TeamId = teamId,
                RoomId = roomId,
                UserId = Singleton<Config>.Instance.UserData.data.id
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.READY_PLAY_GAME,
                Data = request
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SendTeamReadyRequest" + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// The given user id goes into RequestID, and the ready list is passed as is.
        /// </summary>
        public static void SendStartGameRequest(string userId, string roomId, List<string> listUserIdReady)
        {
            var startGameRequest = new StartGameRequest
            {
                RoomId = roomId,
                RequestID = userId,
                ListUserIdReady = listUserIdReady
            };

            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.START_GAME,
                Data = startGameRequest
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG Send SendStartGameRequest " + JsonConvert.SerializeObject(toSend));
        }

        /// <summary>
        /// Sends REQUEST_LIST_FRIEND with null Data. ReceiveGameData routes a REQUEST_LIST_FRIEND
        /// message to the current game's HandleGetListFriendResponse.
        /// </summary>
        public static void SendGetListFriend()
        {
            var data = new SocketRequestMessage<UserGameAction>
            {
                ActionType = UserGameAction.REQUEST_LIST_FRIEND,
                Data = null,
            };
            var toSend = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = data
            };
            SocketUtils.SendSocketData(_clientSocket, 1, toSend);
            CustomLogger.LogEDG("EDG SendGetListFriend" + toSend.ToString());
        }

        #endregion

        #region Utils socket

        /// <summary>
        /// Reads one framed message: a 4-byte length, a 1-byte type, then the body. When the type
        /// byte is '{', it is the first character of a JSON body; length counts it, only length - 1
        /// more bytes are read, and the result is (true, JSON text, 0). Otherwise length counts
        /// only the body after the type byte, and the result is (false, text, type byte). A length
        /// above 100000 or below 0 gives (false, "", 0) without reading further.
        /// </summary>
        private Tuple<bool, string, byte> NewReceiveData(Socket socket)
        {
            #region Define data types

            // Header field sizes: the length is an Int32 of 4 bytes, and the type is a single
            // byte.
            const int intSize = sizeof(Int32);
            const int byteSize = sizeof(Byte);
            const int boolSize = sizeof(Boolean);

            #endregion

            #region Read Lenght data

            byte[] length = new byte[intSize];
            // BitConverter decodes the length in the machine's own byte order.
            socket.Receive(length, length.Length, 0);

            #endregion

            #region Read data type str or other

            //if length data > 100000 => false
            if (BitConverter.ToInt32(length, 0) > 100000 || BitConverter.ToInt32(length, 0) < 0)
            {
                return new Tuple<bool, string, byte>(false, "", 0);
            }

            byte[] typeData = new byte[byteSize];
            socket.Receive(typeData, byteSize, 0);

            #endregion

            #region Read Socket data

            // The single byte is decoded as UTF-8, so only the byte value of '{' takes the JSON
            // branch.
            if (Encoding.UTF8.GetString(typeData) == "{")
            {
                #region Json Data

                // Example: length 10 with type byte '{' reads 9 more bytes, and the returned
                // string is '{' followed by those 9 bytes.
                byte[] data = new byte[BitConverter.ToInt32(length, 0) - 1];
                var dataSize = BitConverter.ToInt32(length, 0) - 1;
                // Receiving data lost
                int dataLeft = dataSize;
                // Receive may return fewer bytes than asked, so the loop keeps reading at the next
                // free offset (dataSize - dataLeft) until the whole body is in. Example: a 9-byte
                // body that arrives as 4 then 5 bytes is written at offsets 0 and 4.
                while (dataLeft > 0)
                {
                    // If the peer closes, Receive returns 0 and the read ends with a SocketException.
                    int curDataSize = socket.Receive(data, dataSize - dataLeft, dataLeft, 0);
                    if (curDataSize == 0)
                    {
                        socket.Close();
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    dataLeft -= curDataSize;
                }

                // The type byte is put back in front, so the returned JSON starts with its opening
                // brace.
                string realData = Encoding.UTF8.GetString(typeData) + Encoding.UTF8.GetString(data);
                return new Tuple<bool, string, byte>(true, realData, 0);

                #endregion
            }
            else
            {
                #region Other Type Data

                // Here the whole length is body, because the type byte is not counted in it.
                // Example: length 5 with type byte 1 reads 5 bytes and returns (false, those bytes
                // as text, 1).
                byte[] data = new byte[BitConverter.ToInt32(length, 0)];
                var dataSize = BitConverter.ToInt32(length, 0);
                // Receiving data lost
                int dataLeft = dataSize;
                // Same partial-read loop as the JSON branch. A Receive of 0 bytes closes the
                // socket and throws a ConnectionReset SocketException.
                while (dataLeft > 0)
                {
                    int curDataSize = socket.Receive(data, dataSize - dataLeft, dataLeft, 0);
                    if (curDataSize == 0)
                    {
                        socket.Close();
                        throw new SocketException((int)SocketError.ConnectionReset);
                    }
                    dataLeft -= curDataSize;
                }

                string realData = Encoding.UTF8.GetString(data);
                return new Tuple<bool, string, byte>(false, realData, typeData[0]);

                #endregion
            }

            #endregion
        }

        /// <summary>
        /// Reads one framed message without a type byte: a 4-byte length, then exactly that many
        /// bytes decoded as UTF-8. A length above 100000 or below 0 returns an empty string without
        /// reading the body. Example: length 300 reads 300 bytes across as many Receive calls as it
        /// takes.
        /// </summary>
        public static string ReceivedDataNotIncludeType(Socket socket)
        {
            #region Read lenght of data

            byte[] length = new byte[4];
            socket.Receive(length, length.Length, 0);

            #endregion

            #region Read data

            if (BitConverter.ToInt32(length, 0) > 100000 || BitConverter.ToInt32(length, 0) < 0)
            {
                return "";
            }

            byte[] data = new byte[BitConverter.ToInt32(length, 0)];
            var dataSize = BitConverter.ToInt32(length, 0);
            // Receiving data lost
            int dataLeft = dataSize;
            // A Receive that returns 0 means the peer closed. The socket is closed and a
            // ConnectionReset SocketException is thrown, which keeps a closed connection distinct
            // from a short message.
            while (dataLeft > 0)
            {
                int curDataSize = socket.Receive(data, dataSize - dataLeft, dataLeft, 0);
                if (curDataSize == 0)
                {
                    socket.Close();
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                dataLeft -= curDataSize;
            }

            #endregion

            return Encoding.UTF8.GetString(data);
        }

        #endregion
    }
}
