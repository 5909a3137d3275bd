// Stand-in of the game's servers: the state in memory (accounts, tokens, connect keys, players online) and the
// JSON views of it that the answers carry.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public sealed class ServerState
    {
        public static readonly string[] BodyPositions = { "HEAD", "UPPER_BODY", "LOWER_BODY", "FOOT" };

        /// <summary>Every read or change of the state takes this lock.</summary>
        public readonly object Gate = new();
        public readonly SeedData Data;
        public readonly Dictionary<string, Account> Tokens = new();
        /// <summary>Secret key from a master connect to the account and map it was given for.</summary>
        public readonly Dictionary<string, (Account Account, string MapId)> ConnectKeys = new();
        /// <summary>Players whose main socket identified, by user id.</summary>
        public readonly Dictionary<string, SocketSession> Online = new();
        /// <summary>Players in a typing practice, by user id.</summary>
        public readonly HashSet<string> Practising = new();
        public readonly List<(string UserId, string Body)> Logs = new();

        public ServerState(SeedData seed) { Data = seed; }

        public List<Account> Accounts => Data.Accounts;

        public Account FindById(string id) =>
            Accounts.FirstOrDefault(a => string.Equals(a.Id, id, StringComparison.OrdinalIgnoreCase));

        public Account FindByUserName(string userName) =>
            Accounts.FirstOrDefault(a => string.Equals(a.UserName, userName, StringComparison.OrdinalIgnoreCase));

        public ShopItem Item(string itemId) => Data.ShopItems.FirstOrDefault(i => i.ItemId == itemId);

        public string IssueToken(Account account)
        {
            var token = Guid.NewGuid().ToString("N");
            Tokens[token] = account;
            return token;
        }

        /// <summary>Pushes a notification to the account's main socket, when it is online.</summary>
        public void Notify(Account a, NotifyType type, object data)
        {
            if (a != null && Online.TryGetValue(a.Id, out var session)) session.Send(type, data);
        }

        /// <summary>
        /// Adds a reward's gold and exp to the account. The exp counts within the level: each level of the level mapping
        /// that it crosses raises the level (its map is told, N_COMMON_LEVEL_UP) and gives the player that level's
        /// reward (N_LEVELUP_REWARD). The mapping's last level is the highest.
        /// </summary>
        public void Grant(Account a, int gold, int exp)
        {
            a.Gold += gold;
            a.Exp += exp;
            while (a.Level < Data.LevelMapping.Count && a.Exp >= ExpToNextLevel(a))
            {
                a.Exp -= ExpToNextLevel(a);
                a.Level++;
                var rewards = Data.LevelUpRewards.FirstOrDefault(l => l.Level == a.Level)?.Rewards ?? new List<GiftSeed>();
                foreach (var r in rewards)
                    if (r.RewardType == "GOLD") a.Gold += r.Amount;
                    else if (r.RewardType == "EXP") a.Exp += (int)r.Amount;
                var up = new { UserId = a.Id, NewLevel = a.Level };
                if (Online.TryGetValue(a.Id, out var me)) foreach (var player in InMap(me.MapId)) player.Send(NotifyType.N_COMMON_LEVEL_UP, up);
                Notify(a, NotifyType.N_LEVELUP_REWARD, new { Level = a.Level, ListItemRewardLevelUp = rewards.Select(PushedReward), TotalExp = a.Exp });
            }
        }

        /// <summary>A reward as the pushed popups' RewardItemDTO.</summary>
        public static object PushedReward(GiftSeed r) => new { r.RewardType, r.ItemId, r.Amount };

        public List<SocketSession> InMap(string mapId) => Online.Values.Where(s => s.MapId == mapId).ToList();

        public int ExpToNextLevel(Account a)
        {
            var steps = Data.LevelMapping;
            return steps.Count == 0 ? 0 : steps[Math.Clamp(a.Level - 1, 0, steps.Count - 1)].Exp;
        }

        // ---- JSON views ----

        public JObject ItemInfo(ShopItem item, Account owner, int? amount = null)
        {
            var o = JObject.FromObject(new
            {
                id = item.Id, itemId = item.ItemId, name = item.Name, description = item.Description,
                functionDescription = item.FunctionDescription, gold = item.Gold, index = item.Index,
                categoryType = item.CategoryType, itemType = item.ItemType, itemTier = item.ItemTier,
                received = owner != null && owner.Inventory.Any(i => i.ItemId == item.ItemId),
                isHot = item.IsHot, isNew = item.IsNew, receivedDate = (string)null, level = item.Level, amount,
                itemSources = item.ItemSources, customAttribute = item.CustomAttribute, clothesSetName = item.ClothesSetName,
            });
            return o;
        }

        public JArray FittingUsers(Account a)
        {
            var list = new JArray();
            foreach (var pos in BodyPositions)
            {
                if (!a.Equipment.TryGetValue(pos, out var itemId) || itemId == null) continue;
                var item = Item(itemId);
                list.Add(new JObject
                {
                    ["userId"] = a.Id, ["itemId"] = itemId, ["bodyPosition"] = pos,
                    ["item"] = item == null ? null : ItemInfo(item, a, 1),
                });
            }
            return list;
        }

        public JObject CharacterEquipments(Account a)
        {
            var o = new JObject();
            foreach (var pos in BodyPositions)
                if (a.Equipment.TryGetValue(pos, out var itemId) && itemId != null) o[pos] = itemId;
            return o;
        }

        public JObject UserInfo(Account a, bool withEquipment, Account viewer = null) => new JObject
        {
            ["id"] = a.Id, ["userName"] = a.UserName, ["email"] = a.Email, ["totalStar"] = a.Gold,
            ["totalExp"] = a.Exp, ["level"] = a.Level, ["firstName"] = a.FirstName, ["lastName"] = a.LastName,
            ["displayName"] = a.DisplayName, ["address"] = a.Address, ["phoneNumber"] = a.PhoneNumber,
            ["schoolName"] = a.SchoolName, ["description"] = a.Description, ["dateOfBirth"] = null,
            ["expToNextLevel"] = ExpToNextLevel(a),
            ["playerPositionX"] = a.PositionX, ["playerPositionY"] = a.PositionY, ["playerPositionZ"] = a.PositionZ,
            ["equipment"] = withEquipment ? FittingUsers(a) : null,
            ["isLiked"] = viewer != null && a.LikedBy.Contains(viewer.Id), ["totalLike"] = a.TotalLike, ["indexAvatarFrame"] = a.IndexAvatarFrame,
            ["lastSelectedMapId"] = a.LastSelectedMapId,
        };

        public string StatusOf(Account a) => Online.ContainsKey(a.Id) ? "MAIN_SCREEN" : "QUIT";

        /// <summary>The master's UserInGame.</summary>
        public JObject UserInGame(Account a) => new JObject
        {
            ["Id"] = a.Id, ["DisplayName"] = a.DisplayName, ["Level"] = a.Level, ["IndexAvatarFrame"] = a.IndexAvatarFrame,
            ["Equipment"] = FittingUsers(a), ["Status"] = StatusOf(a), ["CharacterEquipments"] = CharacterEquipments(a),
        };

        /// <summary>The socket's UserInMapResponse.</summary>
        public JObject UserInMap(Account a) => new JObject
        {
            ["UserId"] = a.Id, ["DisplayName"] = a.DisplayName ?? "", ["Level"] = a.Level,
            ["CharacterEquipments"] = CharacterEquipments(a), ["Status"] = StatusOf(a),
        };
    }
}
