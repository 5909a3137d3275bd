/*
 * Truncate keeps at most maxChars characters plus "...", e.g. ("abcdef", 3) gives "abc..."; null
 * or empty gives empty.
 */
using UnityEngine;

namespace Shop
{
    internal static class StringUtils
    {
        public static string Truncate(this string value, int maxChars)
        {
            if (string.IsNullOrEmpty(value)) return string.Empty;
            return value.Length <= maxChars ? value : value.Substring(0, maxChars) + "...";
        }
    }
}
