/*
 * Defines the quest and achievement transfer shapes and the DailyQuestItemData card model that
 * both tabs render. Daily quests arrive as BESingleDailyQuest and are converted one by one,
 * keeping list order. Achievements reach the same model through BEAchievementDto. ChangeToDaily
 * and ChangeToAchievement switch a card between the two display modes before it is drawn.
 */
using System;
using System.Collections.Generic;
using static API;
using Newtonsoft.Json;
using UnityEngine;


[Serializable]
public class BEUpdateAchievementRequestDto
{
    public string achievementId;
    public int index;  // cấp độ, cho biết đã nhận được phần thưởng ở mức nào
}

public class BEUpdateAchievementResponse
{
    public BEAchievementDto NewAchievement;
    public int TotalMilestones;
}

public class BESingleDailyQuest
{
    public int actualValue;
    public int actualExp;
    public int actualGold;
    public bool isCompleted;
    public bool isReceivedReward;
    public int id;
    public string name;
    public string description;
    public int value;
    public int exp;
    public int gold;
    public string startDate;
    public string endDate;
    public int type;
    public int dailyQuestSettingId;

    /// <summary>
    /// The numeric type fills three fields at once: the icon index, the raw type and the ETypeQuest
    /// value. So type 2 gives indexIcon 2, which the view turns into sprite index 1. Stars stay
    /// hidden for daily quests.
    /// </summary>
    public DailyQuestItemData ToDailyQuestItemData()
    {
        return new DailyQuestItemData()
        {
            id = id,
            name = name,
            description = description,
            value = value,
            actualValue = actualValue,
            actualExp = actualExp,
            actualGold = actualGold,
            isCompleted = isCompleted,
            isReceivedReward = isReceivedReward,
            gold = gold,
            exp = exp,
            isShowStar = false,
            numberStar = 0,
            indexIcon = type,
            type = type,
            typeQuest = (ETypeQuest)type
        };
    }

    /// <summary>
    /// Returns a new list in the same order; an empty input gives an empty list.
    /// </summary>
    public static List<DailyQuestItemData> ToListDailyQuestItemData(List<BESingleDailyQuest> datas)
    {
        var result = new List<DailyQuestItemData>();
        for (global::System.Int32 i = 0; i < datas.Count; i++)
        {
            result.Add(datas[i].ToDailyQuestItemData());
        }
        return result;
    }
}

[Serializable]
public class DailyQuestItemData
{
    public string name;
    public string description;
    /// <summary>
    /// value is the target and actualValue the progress. The card slider and the achievement claim
    /// check compare these two.
    /// </summary>
    public long value;
    public long actualValue;
    public int actualExp;
    public int actualGold;
    public int gold;
    public int silver;
    public int energy;
    public int exp;
    public Sprite sprDecribe;
    public bool isShowStar;
    public int numberStar;
    public Sprite sprBg;
    public int indexIcon;
    public int id;
    public bool isCompleted;
    public bool isReceivedReward;
    public int type;
    public ETypeQuest typeQuest;
    public string AchievementId;
    public bool isFinish;
    public int indexBg;
    public EQuestType eDailyType;

    public void ChangeToDaily()
    {
        eDailyType = EQuestType.DailyQuest;
        isShowStar = false;
        numberStar = 0;
    }

    /// <summary>
    /// Unlike ChangeToDaily, numberStar is left as copied from Milestone, so the star row still
    /// shows the achievement level.
    /// </summary>
    public void ChangeToAchievement()
    {
        eDailyType = EQuestType.Achievement;
        isShowStar = true;
    }
}
