/*
 * Holds the single static game-server connection and the requests sent over it.
 * ConnectToSocketGame stops any previous client and builds a GameSocketClient with the SSL context
 * from SocketMainService.Certificate. It then polls until the TCP connection is up or about 5.5
 * seconds have passed. The handshake then makes GameSocketClient call SendAuthenRequest, which
 * reads the static GameId, so GameId has to be set before that point. CloseSocket stops the client
 * and clears the reference, after which the send methods need a new connect first.
 */
using EduGame;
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
using Brirovel.Game;
using Object = UnityEngine.Object;
using System.Net.Sockets;

namespace SslSocket.SocketService
{
    public class SocketGameService : Singleton<SocketGameService>
    {
        /// <summary>
        /// Shared by all the static methods; the send methods expect it to be assigned.
        /// </summary>
        private static GameSocketClient _clientSocketGame;
        public static string GameId;
        public static async Task<bool> ConnectToSocketGame(string host, int port)
        {
            try
            {
                if (_clientSocketGame != null)
                {
                    // DisconnectAndStop sets Stop first, so the old client does not reconnect
                    // alongside the new one.
                    _clientSocketGame.DisconnectAndStop();
                    UnityEngine.Debug.LogError("NEW SOCKET GAME CLOSE WHEN CONNECT");
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError("NEW SOCKET GAME CLOSE WHEN CONNECT EXCEPTION: " + ex.Message);
            }
            try
            {
                _clientSocketGame = new GameSocketClient(SocketMainService.Certificate.GetContext(), host, port);
                _clientSocketGame.ConnectAsync();
                int countConnect = 0;
                while (!_clientSocketGame.IsConnected)
                {
                    // Because this is a post-increment, the checks at counts 0 to 10 each wait 500
                    // ms, and the twelfth check, at 11, gives up, about 5.5 seconds in all. On
                    // this path the new client is neither stopped nor cleared.
                    if (countConnect++ > 10)
                    {
                        return false;
                    }
                    await Task.Delay(500);
                }
                CustomLogger.LogErrorOfOther("Connect SOCKET GAME:" + _clientSocketGame.IsConnected);
                // IsConnected turns true once the TCP connection opens; the TLS handshake and
                // authentication come later through OnHandshaked.
                return _clientSocketGame.IsConnected;
            }
            catch (Exception e)
            {
                CustomLogger.LogErrorOfOther("Connect SOCKET GAME error: " + e.Message);
                return false;
            }
        }

        public static void CloseSocket()
        {
            try
            {
                if (_clientSocketGame != null)
                {
                    _clientSocketGame.DisconnectAndStop();
                    CustomLogger.LogErrorOfOther("Close Game Socket!");
                }
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.Message);
            }
            // Cleared even if stopping threw, so the next ConnectToSocketGame starts from a fresh
            // client.
            _clientSocketGame = null;
        }

        public static void SendAuthenRequest()
        {
            // Shows the loading overlay with a callback that opens a notice, whose confirm action
            // calls MathBattleGame.OnClickConfirm(true) when that instance exists.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                LoadingManager.Instance.Show(true, () =>
                {
                    Notice.Instance.Show("Thông báo", "Gặp lỗi kết nối tới máy chủ!", "", "Về sảnh", null, () =>
                    {
                        if (MathBattleGame.Instance != null)
                        {
                            MathBattleGame.Instance.OnClickConfirm(true);
                        }
                    }, true, true);
                }, null, 30);
            });

            // GameId is the static field, read at the moment of sending.
            var authenRequest = new GameAuthenRequest()
            {
                UserId = Config.Instance.UserInfo.id,
                GameId = GameId
            };
            _clientSocketGame.Send(MessageType.R_GAME_AUTHEN, authenRequest);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_GAME_AUTHEN " + JsonConvert.SerializeObject(authenRequest));
        }

        public static void SendAnswerQuestionRequest(string questionId, string answer)
        {
            var identifyRequest = new AnswerQuestionRequest()
            {
                QuestionId = questionId,
                Answer = answer
            };
            // Like the authentication request, this throws if CloseSocket has already cleared the
            // client.
            _clientSocketGame.Send(MessageType.R_ANSWER_QUESTION, identifyRequest);
            CustomLogger.LogErrorOfOther("NEWSOCKET -- SEND R_ANSWER_QUESTION " + JsonConvert.SerializeObject(identifyRequest));
        }
    }
}
