/*
 * Incoming envelope: handlers are picked by Type and decode Data as JSON through SocketCommon.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class NotifyMessage
    {
        [Key(0)]
        public NotifyType Type { get; set; }

        [Key(1)]
        public byte[] Data { get; set; }
    }
}
