/*
 * Parses the notification data as a list of reward items, logs it, and hands it to
 * PopupRewardManager on the Unity main thread through UnityMainThread. Handle returns true without
 * awaiting that action.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace SslSocket.Handler.Connect
{
    /// <summary>
    /// Nhận gift vào đăng nhập lần đầu trong 1 ngày
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_LOGIN_GIFT_RECEIVED)]
    public class LoginGiftHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            List<RewardItemDTO> rewardItemResponse = SocketCommon.ParseObjectSocket<List<RewardItemDTO>>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_LOGIN_GIFT_RECEIVED}", rewardItemResponse);

            HandleLoginGift(rewardItemResponse);
            return await Task.FromResult(true);
        }

        private void HandleLoginGift(List<RewardItemDTO> rewardItems)
        {
            // PopupRewardManager is touched only inside this action, not directly in Handle.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (PopupRewardManager.Instance.LoginRewardItems == null)
                {
                    PopupRewardManager.Instance.LoginRewardItems = new List<RewardItemDTO>();
                }

                // After the action runs, LoginRewardItems refers to the parsed list itself and
                // replaces whatever list the manager held before.
                PopupRewardManager.Instance.LoginRewardItems = rewardItems;
            });
        }
    }
}
