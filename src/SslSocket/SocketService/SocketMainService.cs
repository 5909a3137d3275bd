/*
 * Holds the single static main-server connection, the shared SSL certificate and the session
 * values sent with requests. ConnectToUserSocketServer replaces any earlier client and polls for
 * the TCP connection. MainSocketClient's handshake later sets IsHandshakedMain and, after a drop,
 * calls SendReconnect with SecretKey. Room and practice requests record themselves in LastAction
 * so that SendLastAction can send the most recent one again. Join, quick join and practice entry
 * also save the player's position through UnityMainThread. All senders except SendEndConnect
 * expect _clientSocket to be assigned.
 */
using EduGame;
using EduGame.APIDataType;
using Brirovel;
using Brirovel.Common;
using Brirovel.Manager;
using Brirovel.Network;
using Brirovel.Room;
using NetCoreServer;
using Newtonsoft.Json;
using SslSocket.RequestDTO;
using System;
using System.Threading.Tasks;
using UnityEngine;
using Object = UnityEngine.Object;
using System.Net.Sockets;

namespace SslSocket.SocketService
{
    /// <summary>
    /// Main user socket service
    /// </summary>
    public class SocketMainService : Singleton<SocketMainService>
    {
        /// <summary>
        /// Replaced on each connect and set to null by CloseSocket.
        /// </summary>
        private static MainSocketClient _clientSocket;

        /// <summary>
        /// Written true by MainSocketClient.OnHandshaked from the socket side.
        /// </summary>
        public static bool IsHandshakedMain { get; set; }
        /// <summary>
        /// Supplies the SslContext for both the main connection and the game connection, so it must
        /// be assigned before either one connects.
        /// </summary>
        public static SslCertificateAsset Certificate;

        //secret key của user trong map để gửi mỗi lần gọi event trên socket
        public static string SecretKey;

        /// <summary>
        /// Holds the most recent room or practice send; the identify, reconnect, chat and
        /// end-connect calls leave it unchanged.
        /// </summary>
        public static Action LastAction;

        public static async Task<bool> ConnectToUserSocketServer()
        {
            //Close previous socket
            try
            {
                if (_clientSocket != null)
                {
                    // Stopping first sets the old client's Stop flag, so its reconnect logic does
                    // not run alongside the new client.
                    _clientSocket.DisconnectAndStop();
                    CustomLogger.LogErrorOfOther("NEW SOCKET MAIN CLOSE WHEN CONNECT");
                }
            }
            catch (Exception ex)
            {
                CustomLogger.LogErrorOfOther("NEW SOCKET MAIN CLOSE WHEN CONNECT EXCEPTION: " + ex.Message);
            }
            try
            {
                // Certificate must be set before connecting, or this throws inside the try and the
                // method returns false.
                // A new connection waits for its own handshake: a reconnect's handshake also set the flag, and nothing
                // cleared it, so the next login sent its identify before the handshake and it was lost.
                IsHandshakedMain = false;
                _clientSocket = new MainSocketClient(Certificate.GetContext(), Constants.TCP_SOCKET_BASE, Constants.TCP_SOCKET_PORT);
                _clientSocket.ConnectAsync();

                int countConnect = 0;
                while (!_clientSocket.IsConnected)
                {
                    // Same budget as the game connection: eleven 500 ms waits, then false, with
                    // the client left assigned.
                    if (countConnect++ > 10)
                    {
                        return false;
                    }
                    await Task.Delay(500);
                }

                CustomLogger.LogErrorOfOther("Connect SOCKET:" + _clientSocket.IsConnected);
                return _clientSocket.IsConnected;
            }
            catch (Exception e)
            {
                CustomLogger.LogErrorOfOther("Connect error: " + e.Message);
                return false;
            }
        }

        public static void CloseSocket()
        {
            try
            {
                if (_clientSocket != null)
                {
                    _clientSocket.DisconnectAndStop();
                    // Dispose follows the stop request; the reference below is cleared even if
                    // either call threw.
                    _clientSocket.Dispose();
                    CustomLogger.LogErrorOfOther("Close Main Socket!");
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
            }
            _clientSocket = null;
        }

        public static void SendIdentifyRequest()
        {
            var identifyRequest = new IdentifyRequest()
            {
                SecretKey = SecretKey,
                MapId = Config.Instance.MapId.ToString()
            };
            // Throws NullReferenceException if no client is assigned, for example after
            // CloseSocket.
            _clientSocket.Send(MessageType.R_COMMON_IDENTIFY_CONNECT, identifyRequest);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_COMMON_IDENTIFY_CONNECT MapId=" + identifyRequest.MapId);
        }

        public static void SendReconnect()
        {
            var data = new ReconnectRequest() { SecretKey = SecretKey };
            _clientSocket.Send(MessageType.R_COMMON_RECONNECT, data);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_COMMON_RECONNECT");
        }

        public static void SendJoinRoomRequest(RoomInfo roomGame, bool isViewer = false)
        {
            // The request is stored in SocketDataManager rather than passed along, so that
            // SendJoinRoom resends the same room id, password and viewer flag when it is replayed
            // through LastAction.
            Singleton<SocketDataManager>.Instance.JoinRoomRequest = new JoinRoomRequest()
            {
                RoomId = roomGame.roomId,
                Password = roomGame.password,
                IsViewer = isViewer
            };
            SendJoinRoom();
        }

        public static void SendJoinRoom()
        {
            _clientSocket.Send(MessageType.R_GAME_JOIN_ROOM, Singleton<SocketDataManager>.Instance.JoinRoomRequest);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_JOIN_ROOM " + JsonConvert.SerializeObject(Singleton<SocketDataManager>.Instance.JoinRoomRequest));
            // Set after the send, so a replay through SendLastAction registers SendJoinRoom again,
            // and SendLastAction then clears it.
            LastAction = SendJoinRoom;
            SavePositionPlayer();
        }

        public static void SendQuickJoinRequest()
        {
            // Reads the game type from RoomData at the moment of sending, so a replay picks up
            // whatever type is current then.
            QuickJoinRequest quickJoinRequest = new QuickJoinRequest()
            {
                GameType = RoomData.Instance.GameType
            };

            _clientSocket.Send(MessageType.R_GAME_QUICK_JOIN_ROOM, quickJoinRequest);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_QUICK_JOIN_ROOM " + JsonConvert.SerializeObject(quickJoinRequest));
            SavePositionPlayer();
            LastAction = SendQuickJoinRequest;
        }

        public static void SendReadyGameRequest()
        {
            _clientSocket.Send(MessageType.R_GAME_READY_TO_PLAY);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_READY_TO_PLAY");
            LastAction = SendReadyGameRequest;
        }

        public static void SendStartGameRequest()
        {
            _clientSocket.Send(MessageType.R_GAME_START);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_START");
            LastAction = SendStartGameRequest;
        }

        public static void SendLeaveRoomRequest()
        {
            _clientSocket.Send(MessageType.R_GAME_LEAVE_ROOM);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_LEAVE_ROOM");
            LastAction = SendLeaveRoomRequest;
        }
        public static void SendEnterPracticeRequest()
        {
            _clientSocket.Send(MessageType.R_PRACTICE_ENTER_ROOM);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_PRACTICE_ENTER_ROOM");
            SavePositionPlayer();
            LastAction = SendEnterPracticeRequest;
        }

        public static void SendLeavePracticeRequest()
        {
            _clientSocket.Send(MessageType.R_PRACTICE_LEAVE_ROOM);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_PRACTICE_LEAVE_ROOM");
            LastAction = SendLeavePracticeRequest;
        }

        public static void SendEndConnect()
        {
            // The only sender with a null check, so it can be called after CloseSocket and will
            // only log.
            if (_clientSocket != null)
            {
                _clientSocket.Send(MessageType.R_COMMON_END_CONNECT);
                CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_COMMON_END_CONNECT");
            }
            else
            {
                CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_COMMON_END_CONNECT NULL");
            }
        }

        public static void SendChatRequest(MessageType type, ChatInGameRequest chatData)
        {
            _clientSocket.Send(type, chatData);
            CustomLogger.LogErrorOfOther($"NEWSOCKET -- SEND {type} : {JsonConvert.SerializeObject(chatData)} ");
        }

        public static void SendLastAction()
        {
            // Throws if nothing is stored. Example: after SendReadyGameRequest, this sends
            // R_GAME_READY_TO_PLAY again; that call sets LastAction back to SendReadyGameRequest,
            // and the next line then sets it to null.
            LastAction();
            LastAction = null;
        }

        private static void SavePositionPlayer()
        {
            // The position is read inside the main-thread action, so it is taken after the request
            // has already been sent.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Nothing is saved when there is no local player.
                if (Config.Instance.MyPlayer != null)
                {
                    // The same position goes to Config.SpawnerPlace and to PlayerPositionSave,
                    // which then saves it.
                    Config.Instance.SpawnerPlace = Config.Instance.MyPlayer.gameObject.transform.position;
                    PlayerPositionSave.Instance.GetPlayerPosition(Config.Instance.MyPlayer.gameObject.transform.position);
                    PlayerPositionSave.Instance.SavePlayerPosition();
                }
            });
        }
    }
}
