/*
 * Logs that a player left the map and does nothing else; the cached UserInGames entry is not
 * removed here. Handle returns true right after logging.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_COMMON_LEAVE_MAP)]
    public class UserLeaveMapHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            LeaveMainScreenResponse leaveMap = SocketCommon.ParseObjectSocket<LeaveMainScreenResponse>(message.Data);
            CustomLogger.LogSocket("N_COMMON_LEAVE_MAP", leaveMap);
            HandleChangeLeaveMap(leaveMap);
            return await Task.FromResult<bool>(true);
        }

        private void HandleChangeLeaveMap(LeaveMainScreenResponse user)
        {
            // Uses UserName, while other handlers log DisplayName.
            CustomLogger.LogErrorOfOther("EDG Player: " + user.UserName + " leave map");
        }
    }
}
