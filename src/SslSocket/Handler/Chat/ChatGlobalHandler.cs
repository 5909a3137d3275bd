/*
 * Decodes global-chat notifications, logs them and queues processing on the Unity main thread;
 * Handle reports true immediately. On that thread, a message with a sender counts as unread unless
 * the local user sent it. It is then stored through ChatData.ReceiveGlobalMessage and raised as
 * ReceiveChatGlobal, so ChatData is updated before listeners are notified.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Chat
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_CHAT_GLOBAL)]
    public class ChatGlobalHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            ChatInGameResponse chatGlobal = SocketCommon.ParseObjectSocket<ChatInGameResponse>(message.Data);
            CustomLogger.LogSocket("N_CHAT_GLOBAL", chatGlobal);
            HandleGlobalChat(chatGlobal);
            return await Task.FromResult<bool>(true);
        }

        private void HandleGlobalChat(ChatInGameResponse chatInGame)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // A null payload or an empty SenderId is ignored entirely: no count, no storage,
                // no event.
                if (chatInGame != null && !string.IsNullOrEmpty(chatInGame.SenderId))
                {
                    if (!Utils.IsMyUserId(chatInGame.SenderId))
                    { 
                        Singleton<global::Chat.ChatData>.Instance.NumberNotifyGlobal++;
                    }
                    Singleton<global::Chat.ChatData>.Instance.ReceiveGlobalMessage(chatInGame);
                    Singleton<EventManager>.Instance.Notify(EventName.ReceiveChatGlobal, chatInGame);
                }
            });
        }
    }
}
