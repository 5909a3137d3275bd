/*
 * Parses the end-of-game scoreboard, logs it, and on the Unity main thread hides the loading
 * screen and passes the scoreboard to MathBattleGame if an instance exists.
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
    /// Message happen when a game is ended
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_END)]
    public class EndGameHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            ScoreBoardResponse endGameResponse = SocketCommon.ParseObjectSocket<ScoreBoardResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_END}", endGameResponse);

            HandleEndGame(endGameResponse);
            return await Task.FromResult(true);
        }

        private void HandleEndGame(ScoreBoardResponse endGameResponse)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Called before the null check, so Hide runs even when no MathBattleGame instance
                // is present and the scoreboard is not passed anywhere.
                LoadingManager.Instance.Hide();
                if (MathBattleGame.Instance != null)
                {
                    MathBattleGame.Instance.HandleEndGameResponse(endGameResponse);
                }
            });
        }
    }
}
