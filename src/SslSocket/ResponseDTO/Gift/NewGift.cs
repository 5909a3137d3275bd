/*
 * Carries the fields of a new gift notice, serialized by MessagePack as an array in key order 0 to
 * 3.
 */
using MessagePack;
namespace SslSocket.ResponseDTO.Gift
{
    [MessagePackObject(false)]
    public class NewGift : ResponseDTO
    {
        [Key(0)]
        public string FriendId { get; set; }

        [Key(1)]
        public string UserId { get; set; }

        [Key(2)]
        public int GiftType { get; set; }

        [Key(3)]
        public int Amount { get; set; }
    }
}
