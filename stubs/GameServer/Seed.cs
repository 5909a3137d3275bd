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
    }

    public sealed class NoticeItem { public string Id, Title, Description, CreatedAt; }

    public sealed class NoticeCategory
    {
        public string Id, Category;
        public int CategoryOrderBy;
        public List<NoticeItem> Items = new();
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
    }
}
