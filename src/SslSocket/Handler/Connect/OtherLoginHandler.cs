/*
 * Handles a notice that the account has logged in elsewhere: on the Unity main thread it stops the
 * session, closes SyncSocket, and shows a notice whose callback clears saved login data and
 * returns to login.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using System.Threading.Tasks;
using UnityEngine;
using Chat;
using GameDataEditor;

namespace SslSocket.Handler.Connect
{
    /// <summary>
    /// Server message, this user account has been logged in remote location, need to disconnect from socket and back to login scene
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_COMMON_HAS_OTHER_LOGIN)]
    public class OtherLoginHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            CustomLogger.LogSocket($"{NotifyType.N_COMMON_HAS_OTHER_LOGIN}", null);
            HandleOtherLogin(session);
            return await Task.FromResult(true);
        }

        private void HandleOtherLogin(BaseSocketClient session)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // DisconnectAndStop and SyncSocket.CloseSocket both run before the notice is
                // shown.
                session.DisconnectAndStop();
                SyncSocket.CloseSocket();
                Notice.Instance.Show("Thông báo",
                    "Tài khoản bị đăng nhập ở nơi khác", "", "Thoát", null, OnClickClose, true, true);
            });
        }

        /// <summary>
        /// Runs as the callback given to the notice; the position save is skipped when
        /// Config.Instance.MyPlayer is null, while the key deletion, the return to login and the
        /// chat reset always run.
        /// </summary>
        private void OnClickClose()
        {
            PlayerPrefs.DeleteKey("UserData");
            UnityMainThread.Instance.ReturnToLogin();
            if (Config.Instance.MyPlayer != null)
            {
                PlayerPositionSave.Instance.GetPlayerPosition(Config.Instance.MyPlayer.gameObject.transform.position);
                PlayerPositionSave.Instance.SavePlayerPosition();
            }

            ChatData.Instance.ResetData();
        }
    }
}
