/// <summary>Topics of EventManager.</summary>
public static class EventName
{
    /// <summary>
    /// Notified by UIChat.SendGlobal after the player sends a world message, carrying a
    /// UIChat.DataMessage.
    /// </summary>
    public const string AddMessageChatGlobal = "AddMessageChatGlobal";
    public const string ChangeUserStatus = "ChangeUserStatus";
    public const string MaybeCompleteOneQuest = "MaybeCompleteOneQuest";
    public const string NewGift = "NewGift";
    public const string ObjectSelected = "ObjectSelected";
    public const string ObjectDeselected = "ObjectDeselected";
    public const string OnLoadedScene = "OnLoadedScene";
    public const string OnMovedTargetByNavMesh = "OnMovedTargetByNavMesh";
    public const string OtherAddFriend = "OtherAddFriend";
    public const string OtherAcceptAddFriend = "OtherAcceptAddFriend";
    public const string OtherCancelAddFriend = "OtherCancelAddFriend";
    public const string OtherDeclineAddFriend = "OtherDeclineAddFriend";
    public const string OtherUnfriend = "OtherUnfriend";
    public const string SelfUnfriend = "SelfUnfriend";
    public const string RealtimeAvatar = "RealtimeAvatar";
    /// <summary>
    /// UIChat subscribes to these three topics from Awake to OnDestroy and casts every payload to
    /// ChatInGameResponse, so a payload of any other type makes that cast throw in its handler.
    /// </summary>
    public const string ReceiveChatGlobal = "ReceiveChatGlobal";
    public const string ReceiveChatPrivate = "ReceiveChatPrivate";
    public const string ReceiveChatRoom = "ReceiveChatRoom";
    public const string ReceiveSyncData = "ReceiveSyncData";
}
