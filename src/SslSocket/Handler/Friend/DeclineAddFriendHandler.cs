/*
 * Parses a FriendResponse for a declined friend request and, on the Unity main thread, updates
 * UIFriend when the Friend scene is open, refreshes that user's data, then raises
 * OtherDeclineAddFriend.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler.Friend
{
    /// <summary>
    /// Receive from user was decline to be friends success
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_DECLINE_REQUEST_ADD_FRIEND)]
    public class DeclineAddFriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage notifyMessage, BaseSocketClient session)
        {
            FriendResponse friendResponse = SocketCommon.ParseObjectSocket<FriendResponse>(notifyMessage.Data);
            CustomLogger.LogSocket($"{NotifyType.N_DECLINE_REQUEST_ADD_FRIEND}", friendResponse);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.DeclineAddFriendHandler(friendResponse);
                }

                await SocketDataManager.Instance.GetDataUser(friendResponse.UserId);

                // Raised only after GetDataUser completes, so listeners run once the data fetch
                // has finished.
                EventManager.Instance.Notify(EventName.OtherDeclineAddFriend, friendResponse.UserId);

            });
            // Returns true without awaiting the action given to StartAnAction.
            return await Task.FromResult(true);
        }
    }
}
