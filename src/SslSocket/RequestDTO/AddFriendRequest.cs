/*
 * Friend request payload sent to the server; Message defaults to empty rather than null.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class AddFriendRequest : RequestDTO
    {
        [Key(0)]
        public string FriendId { get; set; }

        [Key(1)]
        public string Message { get; set; } = string.Empty;
        
        [Key(2)]
        public string UserId { get; set; }
    }
}
