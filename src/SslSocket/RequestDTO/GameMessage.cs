/*
 * Outgoing envelope: Type selects the request and Data holds the already serialized payload bytes.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class GameMessage
    {
        [Key(0)]
        public MessageType Type { get; set; }

        [Key(1)]
        public byte[] Data { get; set; }
    }
}
