using SslSocket.Enum;
using MessagePack;

namespace SslSocket.ResponseDTO
{
    /// <summary>
    /// Used when the user(s) in friend list has been changed the status online offline
    /// <br/>Real Time
    /// <br/>Server Response
    /// <br/>Client handles
    /// </summary>
    [MessagePackObject(false)]
    public class UserStatusUpdateResponse : ResponseDTO
    {
        /// <summary>
        /// MessagePack key indices are the wire order; renumbering them breaks decoding of messages
        /// from the server.
        /// </summary>
        [Key(0)]
        public string UserId { get; set; }
        /// <summary>
        /// Status is serialized as the enum's underlying value, so reordering UserStatus members
        /// changes what the server's values mean.
        /// </summary>
        [Key(1)]
        public UserStatus Status { get; set; }
    }
}
