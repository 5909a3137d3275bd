namespace _1.Game.Scripts.Common
{
    /// <summary>Value N is shown with entry N of MessageCodeGame's messages.</summary>
    public enum MessageCodeGameEnum
    {
        FULL_ROOM = 1,
        ROOM_NOT_OPEN = 4,
        CANNOT_JOIN_ROOM = 6
    }
}
