/*
 * Parses a FriendResponse for an accepted friend request and, on the Unity main thread, refreshes
 * that user's data, raises OtherAcceptAddFriend, then updates UIFriend only if the Friend scene is
 * open.
 */
using Cysharp.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using System;
using System.Threading.Tasks;
using UnityEngine;

namespace SslSocket.Handler.Friend
{
    /// <summary>
    /// Accept invitation request to be friends success
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_ACCEPT_REQUEST_ADD_FRIEND)]
    public class AcceptAddFriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            FriendResponse friendResponse = SocketCommon.ParseObjectSocket<FriendResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_ACCEPT_REQUEST_ADD_FRIEND}", friendResponse);

            UnityMainThread.Instance.StartAnAction(async () =>
            {
                // Awaited first, so the event listeners and the friend UI run only after
                // GetDataUser has completed for friendResponse.UserId.
                await SocketDataManager.Instance.GetDataUser(friendResponse.UserId);
                EventManager.Instance.Notify(EventName.OtherAcceptAddFriend, friendResponse.UserId);

                if (SceneBase.Instance.IsAnOpenedScene("Friend"))
                {
                    UIFriend.Instance.AcceptAddFriendHandler(friendResponse);
                }
            });
            // Returns without awaiting the action passed to StartAnAction.
            return await Task.FromResult(true);
        }
    }
}
