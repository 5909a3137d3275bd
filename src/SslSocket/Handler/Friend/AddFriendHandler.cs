/*
 * Parses a FriendResponse for an incoming friend request and, on the Unity main thread, raises
 * OtherAddFriend and updates UIFriend when the Friend scene is open, then fetches the requester's
 * data.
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
    /// Receive invitation request to be friends success receive from user want to be friend
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_NEW_REQUEST_ADD_FRIEND)]
    public class AddFriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage notifyMessage, BaseSocketClient session)
        {
            FriendResponse friendResponse = SocketCommon.ParseObjectSocket<FriendResponse>(notifyMessage.Data);
            CustomLogger.LogSocket($"{NotifyType.N_NEW_REQUEST_ADD_FRIEND}", friendResponse);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                // Here the event and the UI update run before GetDataUser, so listeners get the
                // notification before that user's data is fetched.
                EventManager.Instance.Notify(EventName.OtherAddFriend, friendResponse.UserId);

                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.AddFriendHandler(friendResponse);
                }
                // Nothing after this await depends on its result.
                await SocketDataManager.Instance.GetDataUser(friendResponse.UserId);
            });
            return await Task.FromResult(true);
        }
    }
}
