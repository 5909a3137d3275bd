/*
 * Parses the game-start data as a StartGameRespone, logs it, and passes it to
 * MathBattleGame.HandleConnectMathBattleSocket.
 */
using Cysharp.Threading.Tasks;
using Brirovel.Room;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when the game was success started
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_START_SUCCESS)]
    public class StartGameHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            StartGameRespone startGameResponse = SocketCommon.ParseObjectSocket<StartGameRespone>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_START_SUCCESS}", startGameResponse);

            // Called inline in Handle without UnityMainThread or a null check, so
            // MathBattleGame.Instance must already exist when the start notice arrives.
            MathBattleGame.Instance.HandleConnectMathBattleSocket(startGameResponse);
            return await Task.FromResult(true);
        }
    }
}
