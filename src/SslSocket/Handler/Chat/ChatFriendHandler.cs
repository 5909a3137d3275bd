/*
 * Decodes private-chat notifications, logs them and queues the real work on the Unity main thread;
 * Handle returns true at once without waiting. The queued step drops messages that lack a sender,
 * counts unread ones and raises ReceiveChatPrivate. Unlike the global and room handlers, it stores
 * nothing in ChatData.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Chat
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_CHAT_FRIEND)]
    public class ChatFriendHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            ChatInGameResponse chatFriend = SocketCommon.ParseObjectSocket<ChatInGameResponse>(message.Data);
            CustomLogger.LogSocket("N_CHAT_FRIEND", chatFriend);
            HandlePrivateChat(chatFriend);
            return await Task.FromResult<bool>(true);
        }

        private void HandlePrivateChat(ChatInGameResponse chatInGame)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (chatInGame != null && !string.IsNullOrEmpty(chatInGame.SenderId))
                {
                    // Messages sent by the local user are still broadcast but are not counted as
                    // unread.
                    if (!Utils.IsMyUserId(chatInGame.SenderId))
                    { 
                        Singleton<global::Chat.ChatData>.Instance.NumberNotifyPrivate++;
                    }
                    Singleton<EventManager>.Instance.Notify(EventName.ReceiveChatPrivate, chatInGame);
                }
            });
        }
    }
}
