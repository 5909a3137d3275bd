/*
 * Handles a kick notice: on the Unity main thread it stops the session and shows a notice, passing
 * OnClickClose as the callback that clears saved login data and sends the user back to login.
 * Unlike OtherLoginHandler, SyncSocket is not closed here.
 */
using Cysharp.Threading.Tasks;
using System.Threading.Tasks;
using UnityEngine;
using Chat;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.Common;
using GameDataEditor;

namespace SslSocket.Handler.Error
{
    /// <summary>
    /// Message from server, notify some error
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_COMMON_BE_KICK)]
    public class KickHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            CustomLogger.LogSocket($"{NotifyType.N_COMMON_BE_KICK}", null);
            ShowPopup(session);
            return await Task.FromResult(true);
        }

        private void ShowPopup(BaseSocketClient session)
        {
            UnityMainThread.Instance.StartAnAction(() =>
                {
                    // DisconnectAndStop runs before Notice.Instance.Show inside the same action.
                    session.DisconnectAndStop();
                    Notice.Instance.Show("Thông báo", "Không kết nối được với server",
                        "", "Thoát", null, OnClickClose, closeOther: true, hide: true);
                });
        }

        /// <summary>
        /// Deletes the UserData key and calls ReturnToLogin before the guarded position save, and
        /// resets ChatData last whether or not MyPlayer exists.
        /// </summary>
        private void OnClickClose()
        {
            PlayerPrefs.DeleteKey("UserData");
            UnityMainThread.Instance.ReturnToLogin();
            // Reads MyPlayer only when a player object exists, like OtherLoginHandler.
            if (Config.Instance.MyPlayer != null)
            {
                PlayerPositionSave.Instance.GetPlayerPosition(Config.Instance.MyPlayer.gameObject.transform.position);
                PlayerPositionSave.Instance.SavePlayerPosition();
            }
            ChatData.Instance.ResetData();
        }
    }
}
