/// <summary>
/// The mode the TypingGame scene starts in, chosen in the typing dialog of RoomUI.
/// </summary>
public enum TypingGameType
{
    TYPING_PRACTICE,
    CERTIFICATE_PRACTICE,
    CERTIFICATE_COMPETITION
}
