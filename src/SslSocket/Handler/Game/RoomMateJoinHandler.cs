/*
 * Parses a notice that another player joined the room, logs it, and passes it to
 * MathBattleGameCollectData.HandleOtherPlayerJoin.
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
    /// Message happen when other user to success join room
    /// </summary>
    [EventMessageHandler( MessageType = NotifyType.N_GAME_JOIN_ROOM)]
    public class RoomMateJoinHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            RoomMateJoinResponse joinResponse = SocketCommon.ParseObjectSocket<RoomMateJoinResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_JOIN_ROOM}", joinResponse);

            HandlePlayerJoinRoom(joinResponse);
            return await Task.FromResult(true);
        }

        private void HandlePlayerJoinRoom(RoomMateJoinResponse roomMateJoin)
        {
            // Called directly inside Handle, not through UnityMainThread as RoomMateLeaveHandler
            // does, and without checking the game type the way RoomInfoHandler does.
            MathBattleGameCollectData.Instance.HandleOtherPlayerJoin(roomMateJoin);
        }
    }
}
