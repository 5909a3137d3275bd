/*
 * Splits the server's achievement payload for display. GetListDailyQuestData turns each entry that
 * has an icon into a DailyQuestItemData card, in list order. GetAchievementGift picks out the
 * icon-less entry. ToDailyQuestItemData reads the current level's config, so AchievementConfig
 * must be set on every entry with an icon.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;

public class BEAchievementData
{
    public List<BEAchievementDto> ListAchievement;
    public int TotalMilestones;

    /// <summary>
    /// An input of N achievements plus one icon-less gift entry yields N cards.
    /// </summary>
    public List<DailyQuestItemData> GetListDailyQuestData()
    {
        List<DailyQuestItemData> data = new List<DailyQuestItemData>();
        foreach (var element in ListAchievement)
        {
            // Item cuối sẽ là chuỗi trống => bỏ qua
            if (!string.IsNullOrEmpty(element.ImageIndex))
            {
                data.Add(element.ToDailyQuestItemData());
            }
        }
        return data;
    }

    // đây là achievement bonus quà, item cuối trong list achievement
    public BEAchievementDto GetAchievementGift()
    {
        // Starting from a new dto means the method never returns null. If several entries lack
        // ImageIndex, the loop keeps overwriting and the last one wins.
        BEAchievementDto data = new BEAchievementDto();
        foreach (var element in ListAchievement)
        {
            if (string.IsNullOrEmpty(element.ImageIndex))
            {
                data = element;
            }
        }
        return data;
    }
}
public class BEAchievementDto
{
    public string AchievementId;
    public string AchievementName;
    public int Milestone;
    public long ProcessingPoint;
    public string Description;
    public string DescriptionProfile;
    public AchievementTypeEnum AchievementType;
    public string ImageIndex;
    public string BgImageIndex;
    public bool IsFinish;
    public bool IsActive;
    public int ActiveIndex;
    public List<bool> ListReceived;
    public BEAchievementConfig AchievementConfig;
    public List<BEAchievementConfig> AllLevelConfig;
    /// <summary>
    /// Stars are shown with Milestone as their count, and the card's target is the current level's
    /// LimitPoint against ProcessingPoint.
    /// </summary>
    public DailyQuestItemData ToDailyQuestItemData()
    {
        DailyQuestItemData data = new DailyQuestItemData()
        {
            AchievementId = this.AchievementId,
            name = this.AchievementName,
            description = this.Description,
            value = this.AchievementConfig.LimitPoint,
            actualValue = this.ProcessingPoint,
            gold = this.AchievementConfig.GoldReward,
            exp = this.AchievementConfig.ExpReward,
            isShowStar = true,
            numberStar = this.Milestone,
            isFinish = this.IsFinish,
        };
        if (!(string.IsNullOrEmpty(this.BgImageIndex)))
        {
            // Parses the text after the first five characters and adds one, so a suffix "0" gives
            // indexBg 1. A non-numeric or too-short string makes the parse throw.
            data.indexBg = System.Convert.ToInt32(this.BgImageIndex.Substring(5)) + 1;
        }
        if (!(string.IsNullOrEmpty(this.ImageIndex)))
        {
            // Same scheme after three characters: a suffix "4" gives indexIcon 5, and the view
            // later subtracts one to pick the sprite.
            data.indexIcon = System.Convert.ToInt32(this.ImageIndex.Substring(3)) + 1;
        }
        return data;
    }
}
public class BEAchievementConfig
{
    public int GoldReward;
    public int ExpReward;
    public int LimitPoint;
    public string Description;
    public string Title;
    public bool IsReceive;
}
