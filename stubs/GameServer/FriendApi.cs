// Stand-in of the game's servers: the main REST API's endpoints of the friends area (lists, search, requests,
// unfriend, gifts) and the notifications that they push to the other player.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class FriendApi
    {
        public const string NotFound = "user_not_found";
        public const string AlreadyFriends = "already_friends";
        public const string AlreadyRequested = "request_already_sent";
        public const string NoRequest = "request_not_found";
        public const string NotFriends = "not_friends";
        // The gift calls show the message itself, the others take it as a localisation key.
        public const string GiftNotFriends = "Chỉ tặng quà được cho bạn bè";
        public const string GiftNotFound = "Không tìm thấy quà";
        public const string GiftTooHigh = "Bạn chưa đủ cấp để tặng quà này";
        public const string GiftSentToday = "Hôm nay bạn đã tặng quà cho bạn này rồi";
        public const string NoGift = "Không có quà để nhận";

        static string Today => DateTime.UtcNow.ToString("yyyy-MM-dd");

        public static void Register(Routes r, ServerState s)
        {
            r.Add("POST", "/relationship/get-friends-list", req => Signed(req, me =>
                Envelope.Ok(me.Friends.Select(s.FindById).Where(f => f != null).Select(f => Row(s, me, f)))));

            r.Add("GET", "/relationship/get-user-received", req => Signed(req, me =>
                Envelope.Ok(me.FriendRequests.Keys.Select(s.FindById).Where(f => f != null).Select(f => Row(s, me, f)))));

            r.Add("GET", "/relationship/set-user-requested", req => Signed(req, me =>
                Envelope.Ok(s.Accounts.Where(a => a.FriendRequests.ContainsKey(me.Id)).Select(f => Row(s, me, f)))));

            r.Add("GET", "/relationship/search-user", req => Signed(req, me =>
            {
                var filter = req.Q("filter") ?? "";
                return Envelope.Ok(s.Accounts
                    .Where(a => a != me && filter != "" && (Has(a.UserName, filter) || Has(a.DisplayName, filter)))
                    .Take(10).Select(f => Row(s, me, f)));
            }));

            r.Add("POST", "/relationship/send-friend-request", req => Signed(req, me =>
            {
                var body = req.BodyAs<JObject>() ?? new JObject();
                var other = s.FindById((string)body["UserId"] ?? req.Q("userId"));
                if (other == null || other == me) return Envelope.Fail(400, NotFound);
                if (me.Friends.Contains(other.Id)) return Envelope.Fail(400, AlreadyFriends);
                if (other.FriendRequests.ContainsKey(me.Id) || me.FriendRequests.ContainsKey(other.Id))
                    return Envelope.Fail(400, AlreadyRequested);
                var message = (string)body["Message"] ?? "";
                other.FriendRequests[me.Id] = message;
                s.Notify(other, NotifyType.N_NEW_REQUEST_ADD_FRIEND, new { UserId = me.Id, Message = message });
                return Envelope.Ok("");
            }));

            // The request that the caller sent to userId, withdrawn.
            r.Add("POST", "/relationship/cancel-friend-request", req => Signed(req, me =>
            {
                var other = s.FindById(req.Q("userId"));
                if (other == null || !other.FriendRequests.Remove(me.Id)) return Envelope.Fail(400, NoRequest);
                s.Notify(other, NotifyType.N_CANCEL_REQUEST_ADD_FRIEND, new { UserId = me.Id, Message = "" });
                return Envelope.Ok("");
            }));

            // The request that userId sent to the caller, accepted or declined.
            r.Add("POST", "/relationship/accept-friend-request", req => Signed(req, me =>
            {
                var other = s.FindById(req.Q("userId"));
                if (other == null || !me.FriendRequests.Remove(other.Id)) return Envelope.Fail(400, NoRequest);
                if (!me.Friends.Contains(other.Id)) me.Friends.Add(other.Id);
                if (!other.Friends.Contains(me.Id)) other.Friends.Add(me.Id);
                s.Notify(other, NotifyType.N_ACCEPT_REQUEST_ADD_FRIEND, new { UserId = me.Id, Message = "" });
                return Envelope.Ok("");
            }));

            r.Add("POST", "/relationship/decline-friend-request", req => Signed(req, me =>
            {
                var other = s.FindById(req.Q("userId"));
                if (other == null || !me.FriendRequests.Remove(other.Id)) return Envelope.Fail(400, NoRequest);
                s.Notify(other, NotifyType.N_DECLINE_REQUEST_ADD_FRIEND, new { UserId = me.Id, Message = "" });
                return Envelope.Ok("");
            }));

            r.Add("POST", "/relationship/unfriend", req => Signed(req, me =>
            {
                var other = s.FindById(req.Q("userId"));
                if (other == null || !me.Friends.Remove(other.Id)) return Envelope.Fail(400, NotFriends);
                other.Friends.Remove(me.Id);
                s.Notify(other, NotifyType.N_UNFRIEND, new { UserId = me.Id, Message = "" });
                return Envelope.Ok("");
            }));

            r.Add("GET", "/relationship/gift", req => Signed(req, _ => Envelope.Ok(s.Data.Gifts.Select(g => new
            {
                id = g.Id, giftType = g.GiftType, amount = g.Amount, index = g.Index, requireLevel = g.RequireLevel,
                closeness = g.Closeness,
            }))));

            // One gift a day to each friend; the friend keeps it until received.
            r.Add("POST", "/relationship/send-gift", req => Signed(req, me =>
            {
                var body = req.BodyAs<JObject>() ?? new JObject();
                var other = s.FindById((string)body["friendId"]);
                if (other == null || !me.Friends.Contains(other.Id)) return Envelope.Fail(400, GiftNotFriends);
                var gift = s.Data.Gifts.FirstOrDefault(g => g.Id == (string)body["giftId"]);
                if (gift == null) return Envelope.Fail(400, GiftNotFound);
                if (me.Level < gift.RequireLevel) return Envelope.Fail(400, GiftTooHigh);
                if (me.GiftsSent.TryGetValue(other.Id, out var day) && day == Today) return Envelope.Fail(400, GiftSentToday);
                me.GiftsSent[other.Id] = Today;
                other.GiftsReceived.Add(new ReceivedGift { FromId = me.Id, GiftType = gift.GiftType, Amount = gift.Amount });
                s.Notify(other, NotifyType.N_NEW_GIFT, new
                {
                    FriendId = other.Id, UserId = me.Id, GiftType = (int)Enum.Parse<RewardType>(gift.GiftType), gift.Amount,
                });
                return Envelope.Ok("");
            }));

            r.Add("POST", "/relationship/received-gift/{userId}", req => Signed(req, me =>
            {
                var gifts = Receive(s, me, g => g.FromId == req.Route["userId"]);
                if (gifts.Count == 0) return Envelope.Fail(400, NoGift);
                return Envelope.Ok(gifts.Select(g => s.FindById(g.FromId)).Zip(gifts, (from, g) => new
                {
                    userName = from?.UserName, displayName = from?.DisplayName, giftType = g.GiftType, amount = g.Amount,
                }));
            }));

            r.Add("POST", "/relationship/received-all-gift", req => Signed(req, me =>
                Envelope.Ok(Receive(s, me, _ => true).Select(g => (From: s.FindById(g.FromId), Gift: g)).Select(x => new
                {
                    userName = x.From?.UserName, displayName = x.From?.DisplayName, fittings = x.From == null ? null : s.CharacterEquipments(x.From),
                    indexAvatarFrame = x.From?.IndexAvatarFrame ?? -1, giftType = x.Gift.GiftType, amount = x.Gift.Amount,
                    characterIndex = 0, level = x.From?.Level ?? 1,
                }))));
        }

        /// <summary>The client's RewardTypeEnum, whose value N_NEW_GIFT carries.</summary>
        enum RewardType { GOLD, UNKNOWN = GOLD, EXP, ITEM, RUBY }

        /// <summary>Takes the account's gifts that match, adding their gold and exp once.</summary>
        static List<ReceivedGift> Receive(ServerState s, Account me, Func<ReceivedGift, bool> which)
        {
            var gifts = me.GiftsReceived.Where(which).ToList();
            foreach (var g in gifts) me.GiftsReceived.Remove(g);
            s.Grant(me, gifts.Where(g => g.GiftType == "GOLD").Sum(g => g.Amount), gifts.Where(g => g.GiftType == "EXP").Sum(g => g.Amount));
            return gifts;
        }

        static HttpResponse Signed(HttpRequest req, Func<Account, HttpResponse> answer) =>
            req.User == null ? Envelope.Unauthorized() : answer(req.User);

        static bool Has(string text, string part) => text != null && text.Contains(part, StringComparison.OrdinalIgnoreCase);

        /// <summary>The client's FriendData: another account as the caller sees it.</summary>
        static JObject Row(ServerState s, Account me, Account other) => new JObject
        {
            ["userId"] = other.Id, ["userName"] = other.DisplayName is { Length: > 0 } name ? name : other.UserName,
            ["level"] = other.Level, ["lastSelectedCharacterIndex"] = 0, ["nickName"] = other.DisplayName,
            ["relationship"] = me.Friends.Contains(other.Id) ? 3 : other.FriendRequests.ContainsKey(me.Id) ? 1 : me.FriendRequests.ContainsKey(other.Id) ? 2 : 0,
            ["sentRequestAddFriendMessage"] = me.FriendRequests.TryGetValue(other.Id, out var message) ? message : null,
            ["isNewFriend"] = false, ["isNewRequest"] = me.FriendRequests.ContainsKey(other.Id),
            ["fittings"] = s.CharacterEquipments(other),
            ["hasGiftDoNotReceived"] = me.GiftsReceived.Any(g => g.FromId == other.Id),
            ["canSendGift"] = !(me.GiftsSent.TryGetValue(other.Id, out var day) && day == Today),
            ["indexAvatarFrame"] = other.IndexAvatarFrame,
        };
    }
}
