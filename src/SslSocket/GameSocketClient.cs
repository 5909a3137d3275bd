/*
 * Specialises the framed SSL client for the connection to a game server. After a successful
 * handshake it hides the loading screen and sends the game authentication request through
 * UnityMainThread. Each disconnect pauses for a second and retries unless the client is stopped.
 * Consecutive disconnects are counted in _countDisconnect, which OnConnected resets. When that
 * count reaches 15 during a math battle or typing game, the room options are reset, the player
 * goes back to the main game and the client is stopped.
 */
using NetCoreServer;
using SslSocket.RequestDTO;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;

namespace SslSocket
{
    /// <summary>
    /// Game Socket Client
    /// </summary>
    public class GameSocketClient : BaseSocketClient
    {
        public HttpClient client = new System.Net.Http.HttpClient();
        /// <summary>
        /// Counts disconnects since the last successful connect; OnConnected sets it back to 0.
        /// </summary>
        private int _countDisconnect = 0;
        public GameSocketClient(SslContext context, IPEndPoint endpoint) : base(context, endpoint) { }
        public GameSocketClient(SslContext context, IPAddress address, int port) : base(context, address, port) { }
        public GameSocketClient(SslContext context, string address, int port) : base(context, address, port) { }

        /// <summary>
        /// Hides the base method rather than overriding it, so calls made through a
        /// GameSocketClient reference skip the base class's log line.
        /// </summary>
        public void DisconnectAndStop()
        {
            Stop = true;
            DisconnectAsync();
        }

        protected override void OnConnected()
        {
            CustomLogger.LogErrorOfOther("Connected Socket Game");

            _countDisconnect = 0;
        }

        protected override void OnHandshaked()
        {
            CustomLogger.LogErrorOfOther("Handshaked Socket Game");

            // The UI and authentication calls are handed to UnityMainThread.StartAnAction rather
            // than run directly in this socket callback.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                LoadingManager.Instance.Hide();
                SocketService.SocketGameService.SendAuthenRequest();
            });
        }

        public override bool Disconnect()
        {
            base.Disconnect();
            CustomLogger.LogErrorOfOther("Disconnect Socket Game ------");
            CustomLogger.LogErrorOfOther(Environment.StackTrace);
            return true;
        }



        protected override void OnDisconnected()
        {
            CustomLogger.LogErrorOfOther("Disconnected Socket Game");
            // Because the check uses equality, it fires once, on the sixteenth disconnect in a row
            // (the counter is 0 on the first). For other game types, nothing here ends the
            // retries.
            if (_countDisconnect == 15)
            {
                if (RoomData.Instance.GameType == Brirovel.Room.GameType.MathBattleGame || RoomData.Instance.GameType == Brirovel.Room.GameType.TypingGame)
                {
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        MathBattleGameCollectData.Instance.Connect = Brirovel.Common.Enum.EnumStatus.NONE;
                        {
                            Brirovel.Room.RoomOptionParam.Instance.ResetRoomOptions();
                            Brirovel.Room.RoomManager.Instance.GoBackToMainGame();
                            DisconnectAndStop();
                        }
                    });
                }
            }
            System.Threading.Thread.Sleep(1000);
            // The counter is raised after the check, so the first disconnect sees 0.
            _countDisconnect++;
            if (!Stop)
            {
                ConnectAsync();
            }
        }

        protected override void OnError(SocketError error)
        {
        }
    }
}
