namespace _1.Game.Scripts.DTO
{
    /// <summary>Reward of a ticket room as the room is created: the socket's RewardItem plus the item's name.</summary>
    public class RewardItem : SslSocket.ResponseDTO.RewardItem
    {
        public string Name { get; set; }
    }
}
