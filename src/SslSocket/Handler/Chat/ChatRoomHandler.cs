/*
 * Decodes room-chat notifications and hands them to the Unity main thread; Handle reports true
 * without waiting. There, a message with a sender adds to the room unread total unless it is the
 * local user's own. It is then stored via ChatData.ReceiveRoomMessage and broadcast as
 * ReceiveChatRoom, in that order.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Chat
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_CHAT_ROOM)]
    public class ChatRoomHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            ChatInGameResponse chatRoom = SocketCommon.ParseObjectSocket<ChatInGameResponse>(message.Data);
            CustomLogger.LogSocket("N_CHAT_ROOM", chatRoom);
            HandleRoomChat(chatRoom);
            return await Task.FromResult<bool>(true);
        }

        private void HandleRoomChat(ChatInGameResponse chatInGame)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (chatInGame != null && !string.IsNullOrEmpty(chatInGame.SenderId))
                {
                    // Own messages skip only the counter; they are still stored and broadcast.
                    if (!Utils.IsMyUserId(chatInGame.SenderId))
                    { 
                        Singleton<global::Chat.ChatData>.Instance.NumberNotifyRoom++;
                    }
                    Singleton<global::Chat.ChatData>.Instance.ReceiveRoomMessage(chatInGame);
                    Singleton<EventManager>.Instance.Notify(EventName.ReceiveChatRoom, chatInGame);
                }
            });
        }
    }
}
