/*
 * Parses an ErrorMessage from the notification, logs it, and on the Unity main thread picks a
 * reaction by error.Code: a message notice, a reconnect request, an end-game error, a
 * room-password reset, or a return to login after an authentication failure.
 */
using Cysharp.Threading.Tasks;
using GameDataEditor;
using Brirovel.Room;
using SslSocket.Common;
using SslSocket.Enum;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler.Friend
{
    /// <summary>
    /// Message from server, notify some error
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_ERROR)]
    public class ErrorHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            ErrorMessage error = SocketCommon.ParseObjectSocket<ErrorMessage>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_ERROR}", error);

            ShowPopup(error);
            return await Task.FromResult(true);
        }

        private void ShowPopup(ErrorMessage error)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Only UNKNOWN shows error.Message; the other cases show the code's name or their
                // own text. For example, JOIN_ROOM_WRONG_PASSWORD sets
                // RoomOptionParam.Instance.roomId to an empty string, then passes the name
                // JOIN_ROOM_WRONG_PASSWORD to Notice.Instance.Show.
                switch (error.Code)
                {
                    case ErrorCode.UNKNOWN:
                        Notice.Instance.Show("Thông báo", error.Message, "",
                            "Đóng", null, null, true, true);
                        break;
                    case ErrorCode.USER_MUST_LOGIN_BEFORE:
                        HandlerRequireIdentify();
                        break;
                    case ErrorCode.END_GAME_ERROR:
                        MathBattleGameCollectData.Instance.ShowEndGameError(ErrorCode.END_GAME_ERROR.ToString());
                        break;
                    case ErrorCode.JOIN_ROOM_WRONG_PASSWORD:
                        RoomOptionParam.Instance.roomId = string.Empty;
                        Notice.Instance.Show(error.Code.ToString());
                        break;
                    case ErrorCode.USER_AUTHEN_FAIL:
                        HandlerAuthenFail();
                        break;
                    default:
                        Notice.Instance.Show(error.Code.ToString());
                        break;
                }
            });
        }

        private void HandlerRequireIdentify()
        {
            // Calls API.GetConnect for the current Config map id and sets IsRequireAuthen on
            // SocketDataManager; no notice is shown for this code.
            API.GetConnect(Config.Instance.MapId);
            SocketDataManager.Instance.IsRequireAuthen = true;
        }

        private void HandlerAuthenFail()
        {
            // The notice text comes from the localization lookup keyed by the enum name, not from
            // the server's message.
            var content = Config.Instance.GetLocalizeText(ErrorCode.USER_AUTHEN_FAIL.ToString());

            Notice.Instance.Show("Thông báo", content, "",
                "Đóng", null, () =>
                {
                    // The callback goes through Login.Instance.ReturnLogin when a Login instance
                    // exists, and falls back to UnityMainThread.ReturnToLogin otherwise.
                    if (Login.Instance != null)
                    {
                        Login.Instance.ReturnLogin();
                    }
                    else
                    {
                        UnityMainThread.Instance.ReturnToLogin();
                    }
                }, true, true);
        }
    }
}
