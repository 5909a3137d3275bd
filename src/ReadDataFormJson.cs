using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// The settings of the older typing tutorial's levels, read from Resources/TutorialLevels.json:
/// the correct words a level needs and its reward. Levels past the list keep the last entry.
/// </summary>
public static class ReadDataFormJson
{
    private class LevelSetting
    {
        public int passQuestion;
        public int rewardQuestion;
    }

    public static int passQuestion;
    public static int rewardQuestion;

    private static List<LevelSetting> _levels;

    public static void LoadLevel(int level)
    {
        _levels ??= JsonConvert.DeserializeObject<List<LevelSetting>>(Resources.Load<TextAsset>("TutorialLevels").text);
        var setting = _levels[Mathf.Clamp(level, 0, _levels.Count - 1)];
        passQuestion = setting.passQuestion;
        rewardQuestion = setting.rewardQuestion;
    }
}
