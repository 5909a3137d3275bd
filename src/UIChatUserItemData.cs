using Brirovel.Common.Enum;
using System.Collections.Generic;

/// <summary>
/// Row model for one user in the chat user list.
/// </summary>
public class UIChatUserItemData
{
    public string displayName;
    public string userId;
    public int numberMessageUnRead;
    public int level;
    public bool isFemale;
    public bool isOnline;
    public bool isMyFriend;
    public string description;
    public int indexFrameAvatar;
    public int indexFrameLevel;
    /// <summary>
    /// Equipped items per body slot, passed to the avatar when the row is bound.
    /// </summary>
    public Dictionary<BodyPositionEnum, string> fittings;
    public bool canSendGift;
    public bool isSendedAddFriend;
}
