/*
 * Parses a notice that another player left the room, logs it, and passes it to
 * MathBattleGameCollectData.HandleOtherPlayerLeave on the Unity main thread.
 */
using SslSocket.Common;
using SslSocket.RequestDTO;
using Cysharp.Threading.Tasks;
using UnityEngine;
using System.Threading.Tasks;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when user success leave room
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_LEAVE_ROOM)]
    public class RoomMateLeaveHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            RoomMateLeaveResponse leaveResponse = SocketCommon.ParseObjectSocket<RoomMateLeaveResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_LEAVE_ROOM}", leaveResponse);

            HandlePlayerLeaveRoom(leaveResponse);
            return await Task.FromResult(true);
        }
        

        private void HandlePlayerLeaveRoom(RoomMateLeaveResponse roomMateLeave)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Runs for every game type, since there is no switch on GameType as in
                // RoomInfoHandler, and Handle returns true without waiting for this action.
                MathBattleGameCollectData.Instance.HandleOtherPlayerLeave(roomMateLeave);
            });
            
        }
    }
}
