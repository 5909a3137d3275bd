namespace Brirovel.Common.Enum
{
    public enum EnumStatus
    {
        NONE,
        SUCCESS,
        FAILED
    }

    /// <summary>Same order as the room/team join answers of MessageCodeGameEnum.</summary>
    public enum MessageCode
    {
        NONE = 0,
        FULL_ROOM = 1,
        WRONG_PASSWORD = 2,
        FULL_TEAM = 3,
        ROOM_NOT_OPEN = 4
    }
}
