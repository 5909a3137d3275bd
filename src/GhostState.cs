using SslSocket.Enum;

/// <summary>
/// Statuses of a user seen in the world. A user is shown only while in the main screen, as the
/// status notices also decide (UpdateUserStatusHandler).
/// </summary>
public static class GhostState
{
    public const UserStatus Normal = UserStatus.MAIN_SCREEN;
}
