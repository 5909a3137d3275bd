/*
 * Keeps one static TCP socket to the math battle server. ConnectToMathBattleSocketServer opens it
 * and blocks for up to 15 seconds, and the constructor starts a background thread that reads JSON
 * messages while the socket stays connected. HandleSendAnswer wraps an answer in nested message
 * objects and writes it, and CloseSocket shuts the socket down. The socket and the close flag are
 * static, so all instances share them. The receive thread hands its work to the Unity main thread
 * before showing popups or calling the API.
 */
using DotNetPush;
using EduGame;
using Brirovel.Common;
using Brirovel.Common.DTO;
using Brirovel.DTO.MathBattle;
using Brirovel.Room;
using Brirovel.ServiceApi;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net.Sockets;
using UnityEngine;
using static Brirovel.Common.Utils;

public class MathBattleSocketClient : Singleton<MathBattleSocketClient>
{
    /// <summary>
    /// Set by CloseSocket so the receive loop can tell a deliberate close from a failure when
    /// deciding whether to report an exception.
    /// </summary>
    private static bool _isCloseByClient;
    private static Socket _clientSocket;
    public static Socket ClientSocket
    {
        get
        {
            return _clientSocket;
        }
    }

    public MathBattleSocketClient(string userName)
    {
        // Each method runs on its own thread. ReceiveData exits at once if the static socket is
        // null or not connected by then, so the connection must be made first.
        SocketUtils.StartNewThread(SendConnectRequest, true);
        SocketUtils.StartNewThread(ReceiveData, true);
    }

    public bool ConnectToMathBattleSocketServer(int portMathBattleSocket, string urlMathBattleSocket)
    {
        CustomLogger.LogErrorOfOther("Call connect to MathBattleSOCKET");
        try
        {
            _clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
            try
            {

                CustomLogger.LogEDG("EDG urlMathBattleSocket: " + urlMathBattleSocket);
                CustomLogger.LogEDG("EDG portMathBattleSocket: " + portMathBattleSocket.ToString());

                IAsyncResult connectionResult = _clientSocket.BeginConnect(urlMathBattleSocket, portMathBattleSocket, null, null);
                // WaitOne turns the asynchronous connect into a wait capped at 15000 ms. On
                // timeout, Connected is still false, so the method returns false.
                connectionResult.AsyncWaitHandle.WaitOne(15000, true);

                CustomLogger.LogErrorOfOther(String.Format("Is Socket MathBattleSOCKET Connected: {0}", _clientSocket.Connected));
                return _clientSocket.Connected;
            }
            catch (Exception ex)
            {
                Debug.LogError("Err trying to connect to MathBattleSOCKET: " + ex.Message);
                return false;
            }
        }
        catch (Exception ex)
        {
            Debug.LogError("Connect MathBattleSOCKET error: " + ex.Message);
            return false;
        }
    }

    private void ReceiveData()
    {
        CustomLogger.LogErrorOfOther("MathBattleSOCKET ReceiveData");

        while (_clientSocket != null && _clientSocket.Connected)
        {
            try
            {
                // Parses in two passes: the received text becomes a GameSocketMessage, then its
                // inner Data.Data is turned back into text with ToString and parsed again as
                // MessageData. A parse failure goes to the catch below, and the loop keeps
                // reading.
                MessageData messageData = JsonConvert.DeserializeObject<MessageData>(JsonConvert.DeserializeObject<GameSocketMessage>(SocketUtils.ReceivedData(_clientSocket)).Data.Data.ToString());

                GameAction type = messageData.ActionType;
                
                CustomLogger.LogErrorOfOther("MathBattleSOCKET -----type------- " + type);

                if (type == GameAction.REJECT_RECONNECT)
                {
                    UnityMainThread.Instance.StartExceptionAction(() =>
                    {
                        UnityMainThread.Instance.ShowErrorPopup("Mất kết nối tới máy chủ MathBattleSOCKET TYPE 0");
                    });
                    // Leaving the loop ends this receive thread.
                    break;
                }
                if (type == GameAction.START_SUCCESSFULL)
                {
                    CustomLogger.LogErrorOfOther("MathBattleSOCKET REJECT_RECONNECT receive data from socket: " + messageData.Data.ToString());
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                    });
                }
            }
            catch (Exception e)
            {
                Debug.LogError("Exception: ReceiveData()" + e.Message);
                // After CloseSocket, a failing read is expected and is only logged. Other
                // exceptions are also sent to the logging API from the main thread.
                if (!_isCloseByClient)
                {
                    Debug.LogError("MathBattleSOCKET Exception: " + e.StackTrace);
                    var reviceData = string.Format("DATE TIME: {0} LOG EX: {1} STACK TRACE: {2}", DateTime.UtcNow, JsonConvert.SerializeObject(e), Environment.StackTrace);
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        API.LogKibana("MathBattleSOCKET Exception", JsonConvert.SerializeObject(e));
                    });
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
                // The flag is set before shutdown so the exception this causes in the receive
                // thread is not reported.
                _isCloseByClient = true;
                _clientSocket.Shutdown(SocketShutdown.Both);
                _clientSocket.Close();
                _clientSocket.Dispose();
                CustomLogger.LogErrorOfOther("Close MathBattle socket!");
            }
        }
        catch (Exception e)
        {
            Debug.LogError(e.Message);
        }

        // Cleared even if shutdown threw, which also makes the receive loop's condition fail.
        _clientSocket = null;
    }

    private static void SendConnectRequest()
    {
    }

    /// <summary>
    /// Builds the envelope from the inside out: the answer payload, the ANSWER_QUESTION action, the
    /// room's current game type, then the GAME message group. It writes through the static socket,
    /// so a connection must already exist.
    /// </summary>
    public static void HandleSendAnswer(string questionId, string answer)
    {
        var data = new AnswerQuestion()
        {
            QuestionId = questionId,
            Answer = answer
        };

        SocketRequestMessage<GameAction> sendAnswerSocket = new()
        {
            ActionType = GameAction.ANSWER_QUESTION,
            Data = data
        };

        SocketRequestGameType<GameType> requestGameType = new()
        {
            GameType = Singleton<RoomData>.Instance.GameType,
            Data = sendAnswerSocket
        };

        SocketMessage message = new()
        {
            MessageGroup = MessageGroup.GAME,
            Data = requestGameType
        };

        SocketUtils.SendSocketData(_clientSocket, 1, message);
        CustomLogger.LogEDG("EDG Send AnswerQuestion" + JsonConvert.SerializeObject(message));
    }
}
