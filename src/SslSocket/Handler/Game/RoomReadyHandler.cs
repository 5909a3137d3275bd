/*
 * Parses a player's ready-state change as a UserRoomResponse, logs it, and passes it to
 * MathBattleGameCollectData.HandleChangeReadyResponse.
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
    /// Message happen when a user to be ready
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_READY_TO_PLAY)]
    public class RoomReadyHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            UserRoomResponse isReadyResponse = SocketCommon.ParseObjectSocket<UserRoomResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_READY_TO_PLAY}", isReadyResponse);

            // Runs inline in Handle, before it returns true, rather than through UnityMainThread,
            // and for any game type.
            MathBattleGameCollectData.Instance.HandleChangeReadyResponse(isReadyResponse);
            return await Task.FromResult(true);
        }
    }
}
