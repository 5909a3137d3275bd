using System.Collections.Generic;
using MessagePack;
using SslSocket.ResponseDTO;

[MessagePackObject]
public class LevelUpResponse : SslSocket.ResponseDTO.ResponseDTO
{
    [Key(0)] public string UserId { get; set; }
    [Key(1)] public int NewLevel { get; set; }
}
[MessagePackObject]
public class LevelUpReward : SslSocket.ResponseDTO.ResponseDTO
{
    /// <summary>
    /// These members carry no Key attribute, unlike LevelUpResponse.
    /// </summary>
    public int Level { get; set; }
    public List<RewardItemDTO> ListItemRewardLevelUp { get; set; }
    public int TotalExp { get; set; }
}
