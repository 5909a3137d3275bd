/// <summary>
/// The practice round's result panel, which MathBattleResultOffline holds: passed or the words still
/// missing, stars, correct words, WPM, rewards and the experience bar.
/// </summary>
public class TypingResultOffline : MathBattleResultOffline
{
}
