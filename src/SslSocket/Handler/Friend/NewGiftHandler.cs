/*
 * Parses a NewGift from the notification, logs it, and on the Unity main thread passes it to
 * UIFriend only when the Friend scene is open; otherwise only the log remains.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO.Gift;
using System;
using System.Threading.Tasks;

namespace SslSocket.Handler.Friend
{
    /// <summary>
    /// Send a gift from other friend
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_NEW_GIFT)]
    public class NewGiftHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage notifyMessage,
            BaseSocketClient session)
        {
            NewGift newGift = SocketCommon.ParseObjectSocket<NewGift>(notifyMessage.Data);
            // The log tag is a fixed string rather than the NotifyType name used by the other
            // handlers.
            CustomLogger.LogSocket("N_NEWGIFT", newGift);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.NewGift(newGift);
                }
            });

            return await Task.FromResult(true);
        }
    }
}
