/*
 * Reconnect payload; SecretKey starts as an empty string.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class ReconnectRequest : RequestDTO
    {
        [Key(0)]
        public string SecretKey { get; set; } = "";
    }
}
