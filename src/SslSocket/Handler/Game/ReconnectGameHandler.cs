/*
 * Parses the game state sent after a reconnect, logs it, and on the Unity main thread shows the
 * loading screen and routes the state by game type.
 */
using Cysharp.Threading.Tasks;
using GameDataEditor;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;
using UnityEngine;
using Brirovel.Room;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when user success reconnect in game
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_RECONNECT)]
    public class ReconnectGameHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            StartGameRespone startGameResponse = SocketCommon.ParseObjectSocket<StartGameRespone>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_RECONNECT}", startGameResponse);

            UnityMainThread.Instance.StartAnAction(() =>
            {
                // HandleReconnect runs entirely inside the action, so LoadingManager and the
                // collect-data singleton are touched only there.
                HandleReconnect(startGameResponse);
            });
            return await Task.FromResult(true);
        }


        private void HandleReconnect(StartGameRespone startGameResponse)
        {
            // Shown before the switch, whatever the game type.
            LoadingManager.Instance.Show();
            // TypingGame and MathBattleGame go to MathBattleGameCollectData.HandleReconnectGame;
            // for SailingGame and any other type only the Show call runs.
            switch (startGameResponse.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    MathBattleGameCollectData.Instance.HandleReconnectGame(startGameResponse);
                    break;
                case GameType.SailingGame:
                    break;
            }
        }
    }
}
