namespace Brirovel.Common
{
    /// <summary>Only imported (using static) by MathBattleSocketClient; nothing is called on it.</summary>
    public static class Utils
    {
    }
}
