/*
 * Handles removal from a game room: it logs the event to both loggers and, on the Unity main
 * thread, shows a notice whose callback hands control back to the current game's confirm step.
 */
using GameDataEditor;
using SslSocket.Common;
using SslSocket.RequestDTO;
using Cysharp.Threading.Tasks;
using UnityEngine;
using System.Threading.Tasks;
using Brirovel.Room;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when user to be kick from room
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_BE_KICK)]
    public class KickPlayerHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            CustomLogger.LogSocket($"{NotifyType.N_GAME_BE_KICK}", null);
            CustomLogger.LogErrorOfOther($"NEWSOCKET --- {NotifyType.N_GAME_BE_KICK}: ");

            // The method group is passed directly, so HandleKickPlayerNotReady itself runs as the
            // action.
            UnityMainThread.Instance.StartAnAction(HandleKickPlayerNotReady);
            return await Task.FromResult(true);
        }

        private void HandleKickPlayerNotReady()
        {
            Notice.Instance.Show("Thông báo", "Bạn được mời ra khỏi phòng chơi.",
                                    "", "Về sảnh", null, () =>
                                    {
                                        // The game type is read when the callback runs, not when
                                        // the kick arrived. TypingGame and MathBattleGame both go
                                        // to MathBattleGame.OnClickConfirm(false), SailingGame
                                        // goes to SailingGame.OnClickConfirm, and any other type
                                        // does nothing.
                                        switch (RoomData.Instance.GameType)
                                        {
                                            case GameType.TypingGame:
                                            case GameType.MathBattleGame:
                                                MathBattleGame.Instance.OnClickConfirm(false);
                                                break;
                                            case GameType.SailingGame:
                                                SailingGame.Instance.OnClickConfirm();
                                                break;
                                        }
                                    }, true, true);
        }
    }
}
