/*
 * Specialises the framed SSL client for the main user connection, adding a keep-alive ping and
 * bounded reconnection. After each handshake, a ten-minute System.Timers.Timer sends R_Hello. If a
 * disconnect came before that handshake, a reconnect request is sent, and
 * SocketMainService.IsHandshakedMain is set. Status changes are reported to SocketConnectManager
 * through UnityMainThread. After a disconnect it retries up to five times, then calls
 * API.GetConnect with the configured map id instead.
 */
using System;
using System.Net;
using System.Net.Sockets;
using NetCoreServer;
using SslSocket.RequestDTO;
using Timer = System.Timers.Timer;

namespace SslSocket
{
    /// <summary>
    /// Main user socket client
    /// </summary>
    public class MainSocketClient : BaseSocketClient
    {
        /// <summary>
        /// AutoReset is left at its default, so once started the timer fires every 600000 ms until
        /// it is stopped.
        /// </summary>
        public Timer timer { get; set; }
        /// <summary>
        /// Set by OnDisconnected and cleared by OnHandshaked after it sends the reconnect request,
        /// so only a handshake that follows a drop sends one.
        /// </summary>
        private bool _isDisconnect = false;

        public MainSocketClient(SslContext context, IPEndPoint endpoint) : base(context, endpoint) { CreatePingTimer(); }
        public MainSocketClient(SslContext context, IPAddress address, int port) : base(context, address, port) { CreatePingTimer(); }
        /// <summary>
        /// Each constructor creates the ping timer that OnHandshaked uses.
        /// </summary>
        public MainSocketClient(SslContext context, string address, int port) : base(context, address, port)
        {
            CreatePingTimer();
        }

        private void CreatePingTimer()
        {
            //ping interval 10p
            timer = new Timer(600000);
            timer.Elapsed += PingProcess;
        }
        /// <summary>
        /// Counts reconnect attempts since the last successful connect; OnConnected and
        /// DisconnectAndStop reset it.
        /// </summary>
        private int _countConnect = 0;

        public void DisconnectAndStop()
        {
            Stop = true;
            _countConnect = 0;
            DisconnectAsync();
        }
        protected override void OnConnecting()
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                SocketConnectManager.Instance.Connecting();
            });

            // Keeps the base class's reset of the pending receive buffer.
            base.OnConnecting();
        }
        protected override void OnConnected()
        {
            CustomLogger.LogErrorOfOther("Connected socket Main" + DateTime.UtcNow.ToString("MM/dd/yyyy hh:mm:ss.fffffff tt"));
            UnityMainThread.Instance.StartAnAction(() =>
            {
                SocketConnectManager.Instance.SetStatus("Connected");
                // This reset runs inside the main-thread action, not in the socket callback
                // itself.
                _countConnect = 0;
            });
        }

        void PingProcess(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Raised by the timer on a thread-pool thread; the ping goes through the same framed
            // Send as any other message.
            Send(MessageType.R_Hello, null);
        }

        protected override void OnHandshaked()
        {
            CustomLogger.LogErrorOfOther("Handshaked socket Main");

            UnityMainThread.Instance.StartAnAction(() =>
            {
                SocketConnectManager.Instance.SetStatus("Connected");

                if (_isDisconnect)
                {
                    SocketService.SocketMainService.SendReconnect();
                    _isDisconnect = false;
                }
            });
            SocketService.SocketMainService.IsHandshakedMain = true;
            // Enabled = true and Start() have the same effect; together they just make sure the
            // ping timer is running.
            timer.Enabled = true;
            timer.Start();
        }
        protected override void OnDisconnected()
        {
            CustomLogger.LogErrorOfOther("Disconnected socket Main");
            CustomLogger.LogErrorOfOther(System.Environment.StackTrace);
            _isDisconnect = true;
            UnityMainThread.Instance.StartAnAction(() =>
            {
                SocketConnectManager.Instance.SetStatus("Disconnected");
            });
            System.Threading.Thread.Sleep(1000);
            if (!Stop)
            {
                CustomLogger.LogErrorOfOther("_countConnect : " + _countConnect);
                // Example: disconnects that find the count at 0 to 4 each call ConnectAsync,
                // giving five retries. On the next disconnect the count is 5, so API.GetConnect
                // runs instead and no ConnectAsync is issued here.
                if (_countConnect < 5)
                {
                    ConnectAsync();
                    _countConnect++;
                }
                else
                {
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        API.GetConnect(Singleton<Config>.Instance.MapId);
                    });
                }
            }
        }

        public override bool Disconnect()
        {
            base.Disconnect();

            return true;
        }



        protected override void OnError(SocketError error)
        {
            // Unlike the base class, socket errors are logged here.
            UnityEngine.Debug.LogError("SOCKET MAIN ERROR: " + error);
        }
    }
}
