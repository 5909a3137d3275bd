/*
 * Parses the server's verdict on an answer as a SingleAnswerQuestionResponse, logs it, and hands
 * it to MathBattleGame.HandleShootBalloon on the Unity main thread.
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
    /// Message happen when server check a answer request to be right or wrong
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_ANSWER_QUESTION)]
    public class AnswerQuestionHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            SingleAnswerQuestionResponse answerResponse = SocketCommon.ParseObjectSocket<SingleAnswerQuestionResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_ANSWER_QUESTION}", answerResponse);

            // Handle itself does not touch the game; all game work happens inside the action.
            HandleAnswerQuestion(answerResponse);
            return await Task.FromResult(true);
        }

        private void HandleAnswerQuestion(SingleAnswerQuestionResponse answerData)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // MathBattleGame.Instance is used without a null check here, unlike
                // EndGameHandler, so the game object must exist when the action runs.
                MathBattleGame.Instance.HandleShootBalloon(answerData);
            });
        }
    }
}
