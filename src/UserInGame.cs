/*
 * Serializable profile of a player in a session, with id, name, level, avatar frame, raw
 * equipment, connection status and equipment per body position. Id and name default to empty
 * strings rather than null.
 */
using System;
using System.Collections.Generic;
using Brirovel.Common.Enum;
using SslSocket.Enum;

[Serializable]
public class UserInGame
{
    public string Id { get; set; } = string.Empty;
    public string DisplayName { get; set; } = string.Empty;
    public int Level { get; set; }
    public int IndexAvatarFrame { get; set; } = -1;
    public List<FittingUser> Equipment { get; set; }
    public UserStatus Status { get; set; }
    public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
}
