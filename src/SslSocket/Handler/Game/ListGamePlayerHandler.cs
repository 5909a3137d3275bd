/*
 * Parses the room's player list, logs it, and passes it straight to
 * MathBattleGame.HandleRenderListPlayer.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when server respone a result of list game player request
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_LIST_PLAYER)]
    public class ListGamePlayerHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            GamePlayersReponse gamePlayerReponse = SocketCommon.ParseObjectSocket<GamePlayersReponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_LIST_PLAYER}", gamePlayerReponse);

            // Called inline in Handle rather than through UnityMainThread, and without a null
            // check on MathBattleGame.Instance; it finishes before Handle returns, so MainHandle's
            // after-hook follows it.
            MathBattleGame.Instance.HandleRenderListPlayer(gamePlayerReponse);
            return await Task.FromResult(true);
        }
    }
}
