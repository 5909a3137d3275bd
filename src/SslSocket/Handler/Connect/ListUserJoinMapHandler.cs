using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;

namespace SslSocket.Handler.Connect
{
    /// <summary>
    /// Response from server contain list user join map request
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_COMMON_LIST_USER_IN_MAP)]
    public class ListUserJoinMapHandler : BaseHandler
    {
        /// <summary>
        /// Acknowledges the message and ignores its payload.
        /// </summary>
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            return await Task.FromResult(true);
        }
    }
}
