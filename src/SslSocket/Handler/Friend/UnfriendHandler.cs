/*
 * Parses a FriendResponse for a user who removed this player as a friend and, on the Unity main
 * thread, updates UIFriend when the Friend scene is open, refreshes that user's data, then raises
 * OtherUnfriend.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System;
using System.Threading.Tasks;

namespace SslSocket.Handler.Friend
{
    /// <summary>
    /// Receive unfriend user event from other
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_UNFRIEND)]
    public class UnfriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage notifyMessage,
            BaseSocketClient session)
        {
            FriendResponse friendResponse = SocketCommon.ParseObjectSocket<FriendResponse>(notifyMessage.Data);
            CustomLogger.LogSocket($"{NotifyType.N_UNFRIEND}", friendResponse);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.UnfriendHandler(friendResponse);
                }

                await SocketDataManager.Instance.GetDataUser(friendResponse.UserId);
                // Raised only after the awaited GetDataUser call for the same user id returns.
                EventManager.Instance.Notify(EventName.OtherUnfriend, friendResponse.UserId);

            });

            // Does not await the action passed to StartAnAction.
            return await Task.FromResult(true);
        }
    }
}
