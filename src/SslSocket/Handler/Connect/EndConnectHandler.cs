/*
 * Reacts to the server's end-connect notice by logging it and calling DisconnectAndStop on the
 * session that delivered the message, then returning true.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using System.Threading.Tasks;

namespace SslSocket.Handler.Connect
{
    /// <summary>
    /// Server message, user need to end connect from socket
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_COMMON_END_CONNECT)]
    public class EndConnectHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            CustomLogger.LogSocket($"{NotifyType.N_COMMON_END_CONNECT}", null);
            HandleEndConnect(session);
            return await Task.FromResult(true);
        }

        private void HandleEndConnect(BaseSocketClient session)
        {
            // Acts on the session passed in, directly inside Handle, without going through
            // UnityMainThread.
            session.DisconnectAndStop();
        }
    }
}
