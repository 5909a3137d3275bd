/*
 * Join request; Password defaults to empty and IsViewer defaults to false.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class JoinRoomRequest : RequestDTO
    {
        [Key(0)]
        public string RoomId { get; set; }

        [Key(1)]
        public string Password { get; set; } = string.Empty;
        
        [Key(2)]
        public bool IsViewer { get; set; }
    }
}
