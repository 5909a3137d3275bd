namespace SslSocket.Enum
{
    public enum ErrorCode
    {
        UNKNOWN,
        USER_MUST_LOGIN_BEFORE,
        USER_AUTHEN_FAIL,
        JOIN_ROOM_WRONG_PASSWORD,
        END_GAME_ERROR
    }

    /// <summary>The game reads gold under two names (AddGoldAndExp and ItemReward UNKNOWN, the others GOLD): one value.</summary>
    public enum RewardTypeEnum
    {
        GOLD,
        UNKNOWN = GOLD,
        EXP,
        ITEM,
        RUBY
    }

    public enum UserStatus
    {
        CONNECTED,
        MAIN_SCREEN,
        QUIT
    }

    public enum UserState
    {
    }

    /// <summary>A room member's role; the servers send its name (a player, or a viewer who only watches).</summary>
    public enum UserRoomRole
    {
        PLAYER,
        VIEWER
    }
}
