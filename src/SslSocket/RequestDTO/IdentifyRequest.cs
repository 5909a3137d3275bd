/*
 * Identification payload; both fields start as empty strings instead of null.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class IdentifyRequest : RequestDTO
    {
        [Key(0)]
        public string SecretKey { get; set; } = "";

        [Key(1)]
        public string MapId { get; set; } = "";
    }
}
