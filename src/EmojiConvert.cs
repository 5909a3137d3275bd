/*
 * Converts between TextMeshPro sprite tags such as "<sprite=3>" and a short "%3" form.
 */
using System.Text.RegularExpressions;

public static class EmojiConvert
{
    public static string EmojiToString(string emoji)
    {
        string pattern = "<sprite=(\\d+)>";
        string replacement = "%$1";
        return Regex.Replace(emoji, pattern, replacement);
    }

    public static string StringToEmoji(string text, string beforeEmoji, string afterEmoji)
    {
        var s = text;
        const string beforeEmojiText = "%{0}";
        const string afterEmojiText = "<sprite={0}>";
        // Counts down so that "%12" is replaced before "%1"; counting up would turn "%12" into a
        // sprite-1 tag followed by "2". Only indices 0 to 20 are converted.
        for (int i = 20; i > -1; i--)
        {
            string before = string.Format(beforeEmojiText, i);
            string after = beforeEmoji + string.Format(afterEmojiText, i) + afterEmoji;
            s = s.Replace(before, after);
        }
        return s;
    }
}
