// Stand-in of the game's servers: the seed data (seed.json beside the assembly) that each server's state starts from.
using Newtonsoft.Json;

namespace GameServer
{
    public sealed class SeedData
    {
        public string GameVersion;
        public List<string> Tips = new();
        public List<LevelStep> LevelMapping = new();
        public List<MapSeed> Maps = new();
        public List<NpcSeed> Npcs = new();
        public List<ShopItem> ShopItems = new();
        public List<NoticeCategory> Notices = new();
        public List<Account> Accounts = new();
        public List<BookCategorySeed> BookCategories = new();
        public List<BookSeed> Books = new();
        public List<AchievementSeed> Achievements = new();
        /// <summary>The daily login gift and each level's level-up reward (GOLD or EXP).</summary>
        public List<GiftSeed> LoginGift = new();
        public List<LevelReward> LevelUpRewards = new();
        /// <summary>The words that a Typing battle asks.</summary>
        public List<string> TypingWords = new();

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
}
