using System.Collections.Generic;
using System.Globalization;
using System.Text;
using EduGame;
using UnityEngine;

/// <summary>
/// The word lists of the practice levels below TypingConfig.MAX_LEVEL_TYPING_OFFLINE, kept in the
/// text file Resources/TypingLevels: one level a line, level 0 first, written as
/// "seconds a word|words a round|correct words to pass|word;word;...". Lines starting with # are
/// notes.
/// </summary>
public class ReadData
{
    private const string FILE_NAME = "TypingLevels";

    private static ReadData _instance;
    public static ReadData Instance => _instance ??= new ReadData();

    private List<TypingData> _levels;

    public List<TypingData> DataBalloon()
    {
        return _levels ??= Parse(Resources.Load<TextAsset>(FILE_NAME).text);
    }

    /// <summary>
    /// The keys a character takes to type with Telex: its letter, plus one for each added mark
    /// (â ă ơ ư and the tone marks), so "ấ" counts 3 and "đ" counts 2.
    /// </summary>
    public int GetNumOfChar(char c)
    {
        if (c == 'đ' || c == 'Đ')
        {
            return 2;
        }

        return c.ToString().Normalize(NormalizationForm.FormD).Length;
    }

    private static List<TypingData> Parse(string text)
    {
        var levels = new List<TypingData>();
        foreach (var rawLine in text.Split('\n'))
        {
            var line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }

            var fields = line.Split('|');
            var time = int.Parse(fields[0], CultureInfo.InvariantCulture);
            var level = new TypingData
            {
                numberOfQuestion = int.Parse(fields[1], CultureInfo.InvariantCulture),
                numberOfCorrectWordsToPass = int.Parse(fields[2], CultureInfo.InvariantCulture),
                ballons = new List<Ballons>()
            };
            foreach (var word in fields[3].Split(';'))
            {
                level.ballons.Add(new Ballons { time = time, content = word.Trim() });
            }
            levels.Add(level);
        }
        return levels;
    }
}
