/*
 * Connects a TCP client to the sailing match server and exchanges game messages with it. The
 * socket, the close flag and the player name are static, so every instance shares them. The
 * expected order is ConnectToSailingSocketServer, then the name constructor to start the receive
 * thread, then the Send methods, and finally CloseSocket. Received REJECT_RECONNECT and
 * START_SUCCESSFULL actions are passed to the main thread; other actions are only logged.
 */
using System;
using System.Net.Sockets;
using Brirovel.Common;
using Brirovel.Room;
using Newtonsoft.Json;
using UnityEngine;

namespace Brirovel.ClientSocket
{
    /// <summary>
    /// Legacy TCP client of the sailing match server, in the style of MathBattleSocketClient: one
    /// shared static socket, a blocking connect, a receive thread started by the constructor.
    /// </summary>
    public class SailingSocketClient : Singleton<SailingSocketClient>
    {
        private static Socket _clientSocket;
        private static bool _isCloseByClient;
        private static string _userName;

        // Used when the component is created through Instance.
        public SailingSocketClient()
        {
        }

        /// <summary>
        /// Made once connected: remembers the player's display name and starts reading.
        /// </summary>
        public SailingSocketClient(string userName)
        {
            _userName = userName;
            // Reset so that errors on this connection are logged again after an earlier
            // CloseSocket.
            _isCloseByClient = false;
            SocketUtils.StartNewThread(ReceiveData, true);
        }

        /// <summary>
        /// Blocks for up to 15 seconds; a timeout gives false.
        /// </summary>
        public bool ConnectToSailingSocketServer(int port, string host)
        {
            try
            {
                _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                // The wait result is ignored; Connected alone decides, so a timeout simply leaves
                // it false.
                _clientSocket.BeginConnect(host, port, null, null).AsyncWaitHandle.WaitOne(15000, true);
                CustomLogger.LogErrorOfOther("Is SAILINGSOCKET Connected: " + _clientSocket.Connected);
                return _clientSocket.Connected;
            }
            catch (Exception ex)
            {
                Debug.LogError("Connect SAILINGSOCKET error: " + ex.Message);
                return false;
            }
        }

        private static void ReceiveData()
        {
            while (_clientSocket != null && _clientSocket.Connected)
            {
                try
                {
                    // Two parses: the outer GameSocketMessage, then the text of its inner Data as
                    // a MessageData.
                    var message = JsonConvert.DeserializeObject<GameSocketMessage>(SocketUtils.ReceivedData(_clientSocket));
                    var messageData = JsonConvert.DeserializeObject<MessageData>(message.Data.Data.ToString());
                    CustomLogger.LogErrorOfOther("SAILINGSOCKET -----type------- " + messageData.ActionType);

                    if (messageData.ActionType == GameAction.REJECT_RECONNECT)
                    {
                        UnityMainThread.Instance.StartExceptionAction(() =>
                        {
                            UnityMainThread.Instance.ShowErrorPopup("Mất kết nối tới máy chủ SAILINGSOCKET");
                        });
                        // Ends the loop, so this thread reads no further messages.
                        break;
                    }

                    if (messageData.ActionType == GameAction.START_SUCCESSFULL)
                    {
                        // The payload is wrapped again in a GAME-group SocketMessage, the shape
                        // HandleConnectSuccess takes.
                        var socketMessage = new SocketMessage { MessageGroup = MessageGroup.GAME, Data = messageData.Data };
                        UnityMainThread.Instance.StartAnAction(() => SailingData.Instance.HandleConnectSuccess(socketMessage));
                    }
                }
                catch (Exception e)
                {
                    // After CloseSocket the blocked read fails, and the flag keeps that expected
                    // error out of the log. Errors on a socket that is still open are logged and
                    // the loop continues.
                    if (!_isCloseByClient)
                    {
                        Debug.LogError("SAILINGSOCKET Exception: " + e.Message);
                    }
                }
            }
        }

        public static void CloseSocket()
        {
            try
            {
                if (_clientSocket != null)
                {
                    // Set before Shutdown so the receive thread's failure is already marked as
                    // client-caused.
                    _isCloseByClient = true;
                    _clientSocket.Shutdown(SocketShutdown.Both);
                    _clientSocket.Close();
                    _clientSocket.Dispose();
                    CustomLogger.LogErrorOfOther("Close Sailing socket!");
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }

            // Cleared even when closing threw, which makes the receive loop's condition false.
            _clientSocket = null;
        }

        public static void SendRequestQuestion()
        {
            // Sends the name stored by the name constructor; it is null if that constructor never
            // ran.
            Send(new SocketRequestMessage<GameAction>
            {
                ActionType = GameAction.REQUEST_QUESTION,
                Data = _userName
            });
        }

        public static void SendAnswerRequest(string questionId, string answer, string teamId, string displayName)
        {
            Send(new SocketRequestMessage<GameAction>
            {
                ActionType = GameAction.ANSWER_QUESTION,
                Data = new { QuestionId = questionId, Answer = answer, TeamId = teamId, DisplayName = displayName }
            });
        }

        // Same nesting as the math battle answer: action, tagged with the game type, in the GAME group.
        private static void Send(SocketRequestMessage<GameAction> request)
        {
            var message = new SocketMessage
            {
                MessageGroup = MessageGroup.GAME,
                Data = new SocketRequestGameType<GameType> { GameType = GameType.SailingGame, Data = request }
            };
            SocketUtils.SendSocketData(_clientSocket, 1, message);
            CustomLogger.LogEDG("EDG Send Sailing " + JsonConvert.SerializeObject(message));
        }
    }
}
