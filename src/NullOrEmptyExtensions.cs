/*
 * Null-tolerant emptiness checks for strings and collections, callable even on a null reference.
 */
using System.Collections.Generic;

public static class NullOrEmptyExtensions
{
    public static bool IsNullOrEmpty(this string text)
    {
        return string.IsNullOrEmpty(text);
    }

    public static bool IsNullOrEmpty<T>(this ICollection<T> items)
    {
        return items == null || items.Count == 0;
    }
}
