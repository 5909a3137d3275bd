/*
 * Team chat payload keyed by team and room; keys 0 to 2 fix the serialized array order.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class ChatInTeamRequest : RequestDTO
    {
        [Key(0)]
        public string TeamId { get; set; }

        [Key(1)]
        public string RoomId { get; set; }

        [Key(2)]
        public string Message { get; set; }
    }
}
