/*
 * MessagePack response payloads for levelling up: one names the user and the new level, the other
 * carries the reached level, its reward items and total experience, each bound to an integer key.
 */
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
    /// These members carry Key attributes, like LevelUpResponse.
    /// </summary>
    [Key(0)] public int Level { get; set; }
    [Key(1)] public List<RewardItemDTO> ListItemRewardLevelUp { get; set; }
    [Key(2)] public int TotalExp { get; set; }
}
