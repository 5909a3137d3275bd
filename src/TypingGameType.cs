/// <summary>
/// The mode the TypingGame scene starts in, chosen in the Master Duong dialog.
/// </summary>
public enum TypingGameType
{
    TYPING_PRACTICE,
    CERTIFICATE_PRACTICE,
    CERTIFICATE_COMPETITION
}
