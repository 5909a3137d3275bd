/*
 * Parses a FriendResponse for a friend request that was cancelled and, on the Unity main thread,
 * updates UIFriend when the Friend scene is open, refreshes the user's data, then raises
 * OtherCancelAddFriend.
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
    /// Receive invitation request to be friends success receive from user want to be friend has been cancelled
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_CANCEL_REQUEST_ADD_FRIEND)]
    public class CancelAddFriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage notifyMessage, BaseSocketClient session)
        {
            FriendResponse friendResponse = SocketCommon.ParseObjectSocket<FriendResponse>(notifyMessage.Data);
            CustomLogger.LogSocket($"{NotifyType.N_CANCEL_REQUEST_ADD_FRIEND}", friendResponse);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                // The UI update runs before the data fetch, while the event waits until after it.
                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.CancelAddFriendHandler(friendResponse);
                }

                // If the Friend scene is closed, only this fetch and the event run.
                await SocketDataManager.Instance.GetDataUser(friendResponse.UserId);

                EventManager.Instance.Notify(EventName.OtherCancelAddFriend, friendResponse.UserId);
            });
            return await Task.FromResult(true);
        }
    }
}
