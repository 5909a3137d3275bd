namespace Brirovel.Common.DTO
{
    /// <summary>A chat message from the legacy user socket; messages with an empty Sender are dropped.</summary>
    public class ChatReceiveDTO
    {
        public string Sender { get; set; }
    }

    public class GlobalChatReceiveDTO : ChatReceiveDTO
    {
    }

    public class PrivateChatReceiveDTO : ChatReceiveDTO
    {
    }

    public class ChatInRoomReceiveDTO : ChatReceiveDTO
    {
    }
}
