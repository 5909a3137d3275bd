/*
 * Quick-join payload; GameType is serialized at key 0 alongside the user and region ids.
 */
using MessagePack;
using Brirovel.Room;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class QuickJoinRequest : RequestDTO
    {
        [Key(0)]
        public GameType GameType { get; set; }

        [Key(1)]
        public string UserId { get; set; }

        [Key(2)]
        public string RegionId { get; set; }
    }
}
