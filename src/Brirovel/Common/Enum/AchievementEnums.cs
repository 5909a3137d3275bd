/*
 * Enums with no explicit numbers, so each value's number is its position: APP_OPEN is 0 and LEVEL
 * 1. Inserting or reordering values changes what any stored integer means.
 */
namespace Brirovel.Common.Enum
{
    public enum AchievementTypeEnum
    {
        APP_OPEN,
        LEVEL,
        NUMBER_ADD_FRIEND,
        NUMBER_SEND_GIFT,
        NUMBER_ITEMS_OWNER,
        NUMBER_COMPETITION,
        NUMBER_EARN_GOLD,
        NUMBER_PRATICE,
        NUMBER_FINISH_DAILYQUEST,
        NUMBER_SPEND_GOLD,
        NUMBER_RECEIVE_GIFT,
        TOTAL_START,
        CRAZY_FAN,
        CHICKEN_BLANKET,
        CHICKEN_DRIVE,
        CHALLENGER
    }

    public enum EquipAchivementType
    {
        EQUIPMENT,
        UNEQUIPMENT
    }

    /// <summary>
    /// No values, so only 0 can be held.
    /// </summary>
    public enum ReactionTypeEnum
    {
    }
}
