namespace Brirovel.Common
{
    public static class Format
    {
        /// <summary>Groups thousands with dots: 1234567 gives "1.234.567".</summary>
        public static string FormatNumber(long number)
        {
            return string.Format("{0:N0}", number).Replace(",", ".");
        }
    }
}
