namespace SslSocket
{
    /// <summary>Request type of a GameMessage sent to the main and game sockets (written as its int value).</summary>
    public enum MessageType
    {
        R_None,
        R_Hello,
        R_COMMON_IDENTIFY_CONNECT,
        R_COMMON_RECONNECT,
        R_COMMON_END_CONNECT,
        R_GAME_JOIN_ROOM,
        R_GAME_QUICK_JOIN_ROOM,
        R_GAME_READY_TO_PLAY,
        R_GAME_START,
        R_GAME_LEAVE_ROOM,
        R_PRACTICE_ENTER_ROOM,
        R_PRACTICE_LEAVE_ROOM,
        R_GAME_AUTHEN,
        R_ANSWER_QUESTION,
        R_CHAT_GLOBAL,
        R_CHAT_FRIEND,
        R_CHAT_ROOM
    }
}
