/*
 * Authentication payload pairing a user id with a game id.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class GameAuthenRequest : RequestDTO
    {
        [Key(0)]
        public string UserId { get; set; }

        [Key(1)]
        public string GameId { get; set; }
    }
}
