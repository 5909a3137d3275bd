namespace EduGame
{
    /// <summary>
    /// Sent with a typing result (as its number): practice by level, official exam, or mock exam.
    /// </summary>
    public enum TypingContext
    {
        Training,
        Contest,
        TryContest
    }
}
