using System;
using System.Globalization;
using EduGame;
using EduGame.APIDataType;

/// <summary>
/// Typing state that lives across scenes: the mode the lobby picked, the player's level, the
/// certificate exam settings and the last practice reward.
/// </summary>
public class TypingGameCollectData : Singleton<TypingGameCollectData>
{
    public TypingGameType GameType { get; set; }
    public int LastestLevel { get; set; }
    public RewardTypingOffline RewardTypingOffline { get; set; }
    public SettingPlayContestDTO settingPlayContestDto { get; set; }

    /// <summary>
    /// True while the present time lies inside the exam window of the settings; false with no
    /// settings or a window that cannot be read.
    /// </summary>
    public bool CheckTimeCertificateExam()
    {
        if (settingPlayContestDto == null)
        {
            return false;
        }

        if (!DateTime.TryParse(settingPlayContestDto.startTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var start)
            || !DateTime.TryParse(settingPlayContestDto.endTime, CultureInfo.InvariantCulture, DateTimeStyles.None, out var end))
        {
            return false;
        }

        var now = DateTime.Now;
        return now >= start && now <= end;
    }
}
