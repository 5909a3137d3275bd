// Stand-in of the game's servers: the main REST API's endpoints of the login area (version, tips, login, quick
// login, register, user info, room settings, level mapping, notices, shop items, tickets, character save, NPCs, log).
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class LoginApi
    {
        public const string WrongLogin = "Tên đăng nhập hoặc mật khẩu không đúng";
        public const string UserNameTaken = "username_already_exists";
        public const string DisplayNameTaken = "display_name_already_exists";

        public static void Register(Routes r, ServerState s, GameServerHost host)
        {
            r.Add("GET", "/game-version/get-latest-version", _ => Envelope.Ok(host.GameVersion));
            r.Add("GET", "/configuration/tipsandtricks", _ => Envelope.Ok(s.Data.Tips));

            r.Add("POST", "/account/get-access-token", req =>
            {
                var body = req.BodyAs<JObject>() ?? new JObject();
                var account = s.FindByUserName((string)body["userName"]);
                if (account == null || account.Password == null || account.Password != (string)body["password"])
                    return Envelope.Fail(400, WrongLogin);
                return LoggedIn(s, account);
            });

            r.Add("POST", "/account/quick-login", req =>
            {
                var body = req.BodyAs<JObject>() ?? new JObject();
                var device = (string)body["imeiId"];
                if (string.IsNullOrEmpty(device)) return Envelope.Fail(400, "Thiết bị không hợp lệ");
                var account = s.Accounts.FirstOrDefault(a => a.DeviceId == device);
                if (account == null)
                {
                    var id = Guid.NewGuid().ToString();
                    account = new Account { Id = id, UserName = "guest_" + id[..8], DisplayName = "", DeviceId = device };
                    s.Accounts.Add(account);
                }
                account.SessionId = (string)body["sessionId"];
                return LoggedIn(s, account);
            });

            r.Add("POST", "/account/register-app", req =>
            {
                var body = req.BodyAs<JObject>() ?? new JObject();
                var userName = (string)body["userName"];
                var password = (string)body["password"];
                if (string.IsNullOrEmpty(userName)) return Envelope.Fail(400, "username_can_not_be_null", 400);
                if (string.IsNullOrEmpty(password)) return Envelope.Fail(400, "password_can_not_be_null", 400);
                if (s.FindByUserName(userName) != null) return Envelope.Fail(400, UserNameTaken, 400);
                s.Accounts.Add(new Account { Id = Guid.NewGuid().ToString(), UserName = userName, Password = password, DisplayName = "" });
                return Envelope.Ok(true);
            });

            r.Add("GET", "/account/user-info", req =>
            {
                var userId = req.Q("userId");
                var account = string.IsNullOrEmpty(userId) ? req.User : s.FindById(userId);
                if (account == null)
                    return string.IsNullOrEmpty(userId) ? Envelope.Unauthorized() : Envelope.Fail(404, "User not found", 404);
                var withEquipment = string.Equals(req.Q("isGetEquipment"), "true", StringComparison.OrdinalIgnoreCase);
                return Envelope.Ok(s.UserInfo(account, withEquipment, req.User));
            });

            r.Add("GET", "/configuration/get-competitive", req =>
                Of(s, req) is { } a ? Envelope.Ok(a.CanCreateCompetitive) : Envelope.Unauthorized());
            r.Add("GET", "/configuration/is-account-create-lobby", req =>
                Of(s, req) is { } a ? Envelope.Ok(a.CanCreateLobby) : Envelope.Unauthorized());

            r.Add("GET", "/userresource/level-mapping", _ =>
                Envelope.Ok(s.Data.LevelMapping.Select(l => new { id = l.Id, level = l.Level, exp = l.Exp })));

            r.Add("GET", "/notification/system-notification", _ => Envelope.Ok(s.Data.Notices.Select(c => new
            {
                id = c.Id, categoryId = c.Id, category = c.Category, categoryOrderBy = c.CategoryOrderBy,
                listData = c.Items.Select(n => new { id = n.Id, title = n.Title, description = n.Description, categoryId = c.Id, createdAt = n.CreatedAt }),
            })));

            r.Add("GET", "/shopping/get-shopping-items", req =>
                Envelope.Ok(s.Data.ShopItems.Select(i => s.ItemInfo(i, req.User))));

            r.Add("GET", "/inventory/ticket", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                return Envelope.Ok(req.User.Inventory
                    .Select(o => (Owned: o, Item: s.Item(o.ItemId)))
                    .Where(x => x.Item?.ItemType == "TICKET" && x.Owned.Amount > 0)
                    .Select(x => s.ItemInfo(x.Item, req.User, x.Owned.Amount)));
            });

            r.Add("PUT", "/equipment", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                // The character's creation is given its starter items; after it, only owned items can be worn.
                if (a.Equipment.Count > 0 && body["equimentItems"] is JObject wanted
                    && wanted.Properties().Any(p => (string)p.Value is { } id && s.Item(id) != null && a.Inventory.All(o => o.ItemId != id)))
                    return Envelope.Fail(400, ShopApi.NotOwned);
                var name = (string)body["displayName"];
                if (!string.IsNullOrEmpty(name))
                {
                    if (s.Accounts.Any(o => o != a && string.Equals(o.DisplayName, name, StringComparison.OrdinalIgnoreCase)))
                        return Envelope.Fail(400, DisplayNameTaken, 400);
                    a.DisplayName = name;
                }
                if (body["equimentItems"] is JObject items)
                    foreach (var (pos, value) in items)
                    {
                        var itemId = (string)value;
                        if (itemId == null || s.Item(itemId) == null) continue;
                        a.Equipment[pos] = itemId;
                        if (a.Inventory.All(o => o.ItemId != itemId)) a.Inventory.Add(new OwnedItem { ItemId = itemId, Amount = 1 });
                    }
                if (s.Online.TryGetValue(a.Id, out var me))
                    foreach (var other in s.InMap(me.MapId).Where(o => o != me))
                        other.Send(NotifyType.N_COMMON_UPDATE_EQUIPMENT, new
                        {
                            UserId = a.Id, CharacterEquipments = s.CharacterEquipments(a), UserName = a.UserName, DisplayName = a.DisplayName,
                        });
                return Envelope.Ok(true);
            });

            r.Add("GET", "/npc", req =>
            {
                var mapId = req.Q("mapid");
                return Envelope.Ok(new
                {
                    listNPCs = s.Data.Npcs.Where(n => string.Equals(n.MapId, mapId, StringComparison.OrdinalIgnoreCase)).Select(n => new
                    {
                        id = n.Id, name = n.Name, mapId = n.MapId, positionX = n.PositionX, positionY = n.PositionY,
                        positionZ = n.PositionZ, rotateR = n.RotateR,
                    }),
                });
            });

            r.Add("POST", "/log", req =>
            {
                s.Logs.Add((req.Q("userId"), req.Body));
                return Envelope.Ok(true);
            });
        }

        /// <summary>The account a "?userId=" query names, or the caller's when it is empty.</summary>
        static Account Of(ServerState s, HttpRequest req)
        {
            var userId = req.Q("userId");
            return string.IsNullOrEmpty(userId) ? req.User : s.FindById(userId);
        }

        static HttpResponse LoggedIn(ServerState s, Account a) => Envelope.Ok(new
        {
            id = a.Id, refresh_token = Guid.NewGuid().ToString("N"), access_token = s.IssueToken(a), email = a.Email,
            address = a.Address, userName = a.UserName, firstname = a.FirstName, lastname = a.LastName,
            school_name = a.SchoolName, displayName = a.DisplayName,
        });
    }
}
