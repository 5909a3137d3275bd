using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using System.Threading.Tasks;
using UnityEngine;
using SslSocket.SocketService;

namespace SslSocket.Handler.Connect
{
    /// <summary>
    /// Message happen when user has been inactive in the game for an extended period of time
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_RECONNECT_PRACTICING)]
    public class ReconnectPracticeHandler : BaseHandler
    {
        /// <summary>
        /// No popup; the client leaves practice quietly once the server reports inactivity.
        /// </summary>
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            CustomLogger.LogSocket($"{NotifyType.N_GAME_RECONNECT_PRACTICING}",null);
            HandleReconnect();
            return await Task.FromResult(true);
        }

        private void HandleReconnect()
        {
            // The leave request is sent from the main thread.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                SocketMainService.SendLeavePracticeRequest();
            });
        }
    }
}
