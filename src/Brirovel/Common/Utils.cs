namespace Brirovel.Common
{
    /// <summary>Imported (using static) by MathBattleSocketClient; the legacy user socket asks it whose a chat sender is.</summary>
    public static class Utils
    {
        public static bool IsMine(this string name) => global::Utils.IsMine(name);
    }
}
