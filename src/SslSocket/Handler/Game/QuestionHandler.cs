/*
 * Parses a new question as a SingleQuestionResponse, logs it, and hands it to
 * MathBattleGame.HandleNewBalloon on the Unity main thread.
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
    /// Message happen when server send a new question
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_QUESTION)]
    public class QuestionHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            SingleQuestionResponse questionResponse = SocketCommon.ParseObjectSocket<SingleQuestionResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_QUESTION}", questionResponse);

            HandleQuestion(questionResponse);
            return await Task.FromResult(true);
        }

        private void HandleQuestion(SingleQuestionResponse questionData)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // There is no null check on MathBattleGame.Instance, so the game must be loaded
                // when the action runs; Handle returns true without waiting for it.
                MathBattleGame.Instance.HandleNewBalloon(questionData);
            });
        }
    }
}
