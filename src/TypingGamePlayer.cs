using System.Collections.Generic;
using Brirovel.Common.Enum;

/// <summary>
/// The player of a single-player typing round, as TypingGame renders it.
/// </summary>
public class TypingGamePlayer
{
    public string UserId { get; set; }
    public string DisplayName { get; set; }
    public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
    public bool IsRoomOwner { get; set; }
}
