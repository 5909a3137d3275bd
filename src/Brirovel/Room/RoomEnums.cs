namespace Brirovel.Room
{
    /// <summary>Sent as an int in the room list query.</summary>
    public enum GameType
    {
        None,
        TypingGame,
        MathBattleGame,
        SailingGame
    }

    /// <summary>Cast from the language dropdown's index.</summary>
    public enum LanguageType
    {
    }

    /// <summary>The default value means the room can be joined.</summary>
    public enum RoomStatus
    {
    }

    public enum TeamStatus
    {
        NOT_READY,
        READY
    }
}
