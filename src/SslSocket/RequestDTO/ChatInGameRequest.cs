/*
 * Chat payload; its MessagePack keys fix the field order on the wire.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class ChatInGameRequest : RequestDTO
    {
        [Key(0)]
        public string Message { get; set; }

        [Key(1)]
        public string ReceivedId { get; set; }
    }
}
