// Stand-in of the game's servers: the seed data (seed.json beside the assembly) that each server's state starts from.
using Newtonsoft.Json;

namespace GameServer
{
    public sealed class SeedData
    {
        public string GameVersion;
        /// <summary>The AES key of the typing content, the one the client's AesCrypto resource holds.</summary>
        public AesKey Aes;
        public List<string> Tips = new();
        public List<LevelStep> LevelMapping = new();
        public List<MapSeed> Maps = new();
        public List<NpcSeed> Npcs = new();
        public List<ShopItem> ShopItems = new();
        public List<NoticeCategory> Notices = new();
        public List<Account> Accounts = new();
        public TypingSeed Typing = new();
        public List<BookCategorySeed> BookCategories = new();
        public List<BookSeed> Books = new();
        public List<AchievementSeed> Achievements = new();
        /// <summary>The words that a Typing battle asks.</summary>
        public List<string> TypingWords = new();
        /// <summary>The daily login gift and each level's level-up reward (GOLD or EXP).</summary>
        public List<GiftSeed> LoginGift = new();
        public List<LevelReward> LevelUpRewards = new();
        public List<FriendGiftSeed> Gifts = new();
        public List<DailyQuestSeed> DailyQuests = new();
        public List<RewardSeed> WheelItems = new();
        public List<RewardSeed> WheelAccumulations = new();
        public List<RewardSeed> CheckInDays = new();
        public List<RewardSeed> CheckInAccumulations = new();

        public static SeedData Load(string path) => JsonConvert.DeserializeObject<SeedData>(File.ReadAllText(path));

        /// <summary>A deep copy, so each server changes its own state only.</summary>
        public SeedData Clone() => JsonConvert.DeserializeObject<SeedData>(JsonConvert.SerializeObject(this));

        public static string FileBeside(string name)
        {
            var dir = Path.GetDirectoryName(typeof(SeedData).Assembly.Location);
            var path = Path.Combine(dir ?? AppContext.BaseDirectory, name);
            return File.Exists(path) ? path : Path.Combine(AppContext.BaseDirectory, name);
        }
    }

    public sealed class LevelStep { public string Id; public int Level; public int Exp; }

    /// <summary>A reward as the socket's RewardItemDTO carries it.</summary>
    public sealed class GiftSeed { public string RewardType, ItemId; public long Amount; }

    public sealed class LevelReward { public int Level; public List<GiftSeed> Rewards = new(); }

    public sealed class Position { public float PlayerPositionX, PlayerPositionY, PlayerPositionZ; }

    public sealed class MapSeed
    {
        public string Id, Name, Description;
        public int Index;
        public List<Position> DefaultPositions = new();
    }

    public sealed class NpcSeed
    {
        public string Id, Name, MapId;
        public double PositionX, PositionY, PositionZ, RotateR;
    }

    /// <summary>An item of the catalogue; enum fields carry the member names that the client parses.</summary>
    public sealed class ShopItem
    {
        public string Id, ItemId, Name, Description, FunctionDescription;
        public long? Gold;
        public int Index;
        public string CategoryType, ItemType, ItemTier;
        public bool IsHot, IsNew;
        public int Level;
        public List<string> ItemSources = new();
        public string ClothesSetName;
        /// <summary>The item's stats (ItemLuckyPoint, ...), as the client's customAttribute.</summary>
        public Dictionary<string, int> CustomAttribute = new();
        /// <summary>A consumable's reward for one use: GOLD or EXP, and how much.</summary>
        public string RewardType;
        public int RewardAmount;
    }

    public sealed class NoticeItem { public string Id, Title, Description, CreatedAt; }

    public sealed class NoticeCategory
    {
        public string Id, Category;
        public int CategoryOrderBy;
        public List<NoticeItem> Items = new();
    }

    public sealed class BookCategorySeed { public string Id, Name; }

    public sealed class BookSeed
    {
        public string Id, Title, Author, CoverUrl, CategoryId;
        public int TotalPage;
        public long Gold;
    }

    /// <summary>A daily quest; a "visit" quest (type 1) names the NPC of the map to reach.</summary>
    public sealed class DailyQuestSeed
    {
        public int Id, Type, Value, Exp, Gold;
        public string Name, Description, MapId, NpcId;
    }

    /// <summary>A reward of the wheel, of a check-in day, or of a milestone (NumberToArchive spins, TargetValue days).</summary>
    public sealed class RewardSeed
    {
        public int Id, Rate, NumberToArchive, TargetValue;
        public string RewardType, ItemId;
        public long Amount;
    }

    /// <summary>An account's progress on a daily quest of that type, today.</summary>
    public sealed class QuestProgress { public int Type, Actual; public bool Received; }

    public sealed class OwnedItem { public string ItemId; public int Amount; }

    /// <summary>A player account; the state keeps these, seeded from the data file and added by register/quick login.</summary>
    public sealed class Account
    {
        public string Id, UserName, Password, DisplayName, Email, FirstName, LastName, SchoolName;
        public string Address, PhoneNumber, Description;
        public int Level = 1, Exp;
        public long Gold;
        public int IndexAvatarFrame = -1;
        public int TotalLike;
        public bool CanCreateCompetitive, CanCreateLobby;
        /// <summary>Body position name (HEAD, UPPER_BODY, LOWER_BODY, FOOT) to item id.</summary>
        public Dictionary<string, string> Equipment = new();
        public List<OwnedItem> Inventory = new();
        public string DeviceId, SessionId;
        public string LastSelectedMapId;
        public float PositionX, PositionY, PositionZ;
        /// <summary>The books bought or read, with the last page read.</summary>
        public Dictionary<string, int> Books = new();
        /// <summary>The figures that the leaderboards rank by, beside level and gold.</summary>
        public long BestWpm, GoldUsed;
        /// <summary>Achievement id to the points counted so far (a LEVEL achievement counts the level instead).</summary>
        public Dictionary<string, long> AchievementPoints = new();
        /// <summary>Achievement id to the milestone levels whose reward was claimed.</summary>
        public Dictionary<string, List<bool>> AchievementsClaimed = new();
        /// <summary>The achievements worn as badges, at most five.</summary>
        public List<string> Badges = new();
        public List<ActionReport> ActionReports = new();
        /// <summary>The ids of the players who like this one.</summary>
        public List<string> LikedBy = new();
        /// <summary>The day (yyyy-MM-dd) of the last daily login gift.</summary>
        public string LoginGiftDay;
        /// <summary>Friends' ids; requests received (sender id to message); gifts waiting; the day a gift went to each friend.</summary>
        public List<string> Friends = new();
        public Dictionary<string, string> FriendRequests = new();
        public List<ReceivedGift> GiftsReceived = new();
        public Dictionary<string, string> GiftsSent = new();
        /// <summary>The daily quests' progress and the day it is of (null: seeded, taken as today's).</summary>
        public string QuestDay;
        public List<QuestProgress> Quests = new();
        /// <summary>Days checked in, the date of the last check-in, the check-in milestones received.</summary>
        public int CheckInDays;
        public string LastCheckIn;
        public List<int> CheckInPrizes = new();
        /// <summary>Wheel tickets, spins in all, spins of the milestone rounds completed, this round's milestones received.</summary>
        public int WheelTickets, WheelSpins, WheelArchived;
        public List<int> WheelPrizes = new();
        /// <summary>The practice level to play next (the levels passed), and the official certificate exams taken.</summary>
        public int TypingLevel, CertificateAttempts;
    }

    public sealed class AesKey { public string Key, Iv; }

    /// <summary>A practice level served by the API (the levels from the client's MAX_LEVEL_TYPING_OFFLINE up).</summary>
    public sealed class TypingArea
    {
        public int Level, Time, NumberOfQuestion, NumberOfCorrectWordsToPass;
        public List<string> Words = new();
    }

    public sealed class Reward { public int Gold, Exp; }

    /// <summary>The typing area: practice levels and rewards, the certificate's window, attempts, questions and rewards by rank.</summary>
    public sealed class TypingSeed
    {
        public Reward PerWord = new(), LevelPassed = new();
        public List<TypingArea> Areas = new();
        public string ContestStart, ContestEnd;
        public int ContestAttempts, TimeSetting, QuestionsPerBatch;
        public List<string> Questions = new();
        /// <summary>Official exam rewards by rank, 0 the best.</summary>
        public List<Reward> RankRewards = new();
    }

    /// <summary>An achievement: a limit, a gold and an exp reward for each of its milestone levels.</summary>
    public sealed class AchievementSeed
    {
        public string AchievementId, AchievementName, AchievementType, Description, ImageIndex, BgImageIndex;
        public List<int> Milestone = new(), GoldReward = new(), ExpReward = new();
    }

    /// <summary>An entry of a player's activity history; Type is an ActionReportTypeEnum name.</summary>
    public sealed class ActionReport
    {
        public string Type, Description, CreatedAt;
        public int GoldReceived, ExpReceived;
    }

    /// <summary>A gift that friends can send: GiftType is GOLD or EXP.</summary>
    public sealed class FriendGiftSeed
    {
        public string Id, GiftType;
        public int Amount, Index, RequireLevel, Closeness;
    }

    public sealed class ReceivedGift { public string FromId, GiftType; public int Amount; }
}
