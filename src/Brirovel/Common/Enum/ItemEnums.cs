namespace Brirovel.Common.Enum
{
    /// <summary>Body slot of an equipped item; (int)slot - 1 is used as a zero-based index.</summary>
    public enum BodyPositionEnum
    {
        HEAD = 1,
        UPPER_BODY = 2,
        LOWER_BODY = 3,
        FOOT = 4
    }

    /// <summary>(int)type - 1 picks the sprite group and (int)type - 2 the body part, so HEAD follows TICKET.</summary>
    public enum ItemType
    {
        NONE = 0,
        TICKET = 1,
        HEAD = 2,
        UPPER_BODY = 3,
        LOWER_BODY = 4,
        FOOT = 5,
        EXP_POTION = 6,
        GOLD_BOX = 7
    }

    public enum CategoryType
    {
        Default,
        Character,
        Clothes,
        Balloon,
        Food,
        Material,
        Ticket
    }

    public enum ItemTier
    {
        COMMON,
        UNCOMMON,
        RARE,
        EPIC,
        LEGENDARY,
        MYTHICAL
    }

    public enum ItemSourceEnum
    {
        SHOP,
        QUEST
    }
}
