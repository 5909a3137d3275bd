/*
 * Reacts to the five friend actions from the user socket. Each handler parses the payload into a
 * FriendResponse and first raises the matching EventManager event with the other user's id. It
 * then passes the friend to the matching UIFriend handler only while the Friend scene is open. The
 * event always fires whether or not the scene is open.
 */
using Brirovel.Common;
using Newtonsoft.Json;
using SslSocket.ResponseDTO;

namespace Brirovel.ClientSocket.AddFriend
{
    /// <summary>
    /// Friend notifications of the legacy user socket, handled on the main thread as the TLS friend
    /// handlers do: the event for open profiles, and the Friend scene when it is open.
    /// </summary>
    public class AddFriendMainHandle : Singleton<AddFriendMainHandle>
    {
        public void HandleNewfriendRqEvent(SocketRequestMessage<UserFriendAction> message)
        {
            var friend = Parse(message);
            EventManager.Instance.Notify(EventName.OtherAddFriend, friend.UserId);
            // UIFriend is only called while its scene is open; at other times the event is the
            // only effect.
            if (IsFriendSceneOpen()) UIFriend.Instance.AddFriendHandler(friend);
        }

        public void HandleAcceptAddFriendRqEvent(SocketRequestMessage<UserFriendAction> message)
        {
            var friend = Parse(message);
            EventManager.Instance.Notify(EventName.OtherAcceptAddFriend, friend.UserId);
            if (IsFriendSceneOpen()) UIFriend.Instance.AcceptAddFriendHandler(friend);
        }

        public void HandleCancelAddFriendRqEvent(SocketRequestMessage<UserFriendAction> message)
        {
            var friend = Parse(message);
            EventManager.Instance.Notify(EventName.OtherCancelAddFriend, friend.UserId);
            if (IsFriendSceneOpen()) UIFriend.Instance.CancelAddFriendHandler(friend);
        }

        public void HandleDeclineAddFriendRqEvent(SocketRequestMessage<UserFriendAction> message)
        {
            var friend = Parse(message);
            EventManager.Instance.Notify(EventName.OtherDeclineAddFriend, friend.UserId);
            if (IsFriendSceneOpen()) UIFriend.Instance.DeclineAddFriendHandler(friend);
        }

        public void HandleUnfriendEvent(SocketRequestMessage<UserFriendAction> message)
        {
            var friend = Parse(message);
            EventManager.Instance.Notify(EventName.OtherUnfriend, friend.UserId);
            if (IsFriendSceneOpen()) UIFriend.Instance.UnfriendHandler(friend);
        }

        private static FriendResponse Parse(SocketRequestMessage<UserFriendAction> message)
        {
            // Data is turned back into text and parsed again, so it must serialize to the
            // FriendResponse JSON shape; a mismatch throws to the caller.
            return JsonConvert.DeserializeObject<FriendResponse>(message.Data.ToString());
        }

        private static bool IsFriendSceneOpen()
        {
            return SceneBase.Instance.IsAnOpenedScene(GameConst.SceneName.FIREND);
        }
    }
}
