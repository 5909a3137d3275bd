// Stand-in of the game's servers: the chat area: the main socket's world, private and room messages, and the REST
// endpoints of the private conversations (the list, a conversation's history, seen) from the messages kept.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class ChatApi
    {
        sealed class PrivateMessage
        {
            public string Id, FromId, ToId, Message;
            public DateTime Time;
            public bool Seen;
        }

        public static void Register(Routes r, TlsSocketServer main, ServerState s)
        {
            var kept = new List<PrivateMessage>();

            // A world message reaches every other player online; the sender shows its own (UIChat.SendGlobal).
            main.Handlers[RequestType.R_CHAT_GLOBAL] = new SocketHandler((session, data) =>
            {
                var message = Text(data);
                if (message == null) return;
                var chat = Chat(session.Account, message);
                foreach (var other in s.Online.Values.Where(o => o != session).ToList()) other.Send(NotifyType.N_CHAT_GLOBAL, chat);
            });

            // A private message reaches its receiver, and comes back to its sender for the open conversation; it is kept.
            main.Handlers[RequestType.R_CHAT_FRIEND] = new SocketHandler((session, data) =>
            {
                var message = Text(data);
                var to = s.FindById((string)data?["ReceivedId"]);
                if (message == null || to == null || to == session.Account) return;
                var m = new PrivateMessage
                {
                    Id = Guid.NewGuid().ToString(), FromId = session.Account.Id, ToId = to.Id, Message = message, Time = DateTime.Now,
                };
                kept.Add(m);
                var chat = Chat(session.Account, message, m.Time);
                s.Notify(to, NotifyType.N_CHAT_FRIEND, chat);
                session.Send(NotifyType.N_CHAT_FRIEND, chat);
            });

            // A room message reaches the other members of the sender's room (RoomApi's rooms); the sender shows its own.
            main.Handlers[RequestType.R_CHAT_ROOM] = new SocketHandler((session, data) =>
            {
                var message = Text(data);
                var room = RoomApi.RoomOf(s, session.Account);
                if (message == null || room == null) return;
                room.Send(s, NotifyType.N_CHAT_ROOM, Chat(session.Account, message), room.Member(session.Account));
            });

            // The caller's conversations, the latest first, with the messages not yet seen.
            r.Add("GET", "/chat/user", req =>
            {
                if (req.User is not { } me) return Envelope.Unauthorized();
                int.TryParse(req.Q("PageIndex"), out var page);
                int.TryParse(req.Q("PageSize"), out var size);
                var mine = kept.Where(m => m.FromId == me.Id || m.ToId == me.Id).ToList();
                var results = mine.GroupBy(m => m.FromId == me.Id ? m.ToId : m.FromId)
                    .Select(g => (Other: s.FindById(g.Key), Last: g.Max(m => m.Time), Unread: g.Count(m => m.ToId == me.Id && !m.Seen)))
                    .Where(c => c.Other != null).OrderByDescending(c => c.Last)
                    .Skip(Math.Max(0, page) * Math.Max(1, size)).Take(size > 0 ? size : 50)
                    .Select(c => new JObject
                    {
                        ["userId"] = c.Other.Id, ["userName"] = c.Other.DisplayName is { Length: > 0 } name ? name : c.Other.UserName,
                        ["unreadMessage"] = c.Unread, ["updatedAt"] = c.Last.ToString("o"), ["characterIndex"] = 0,
                        ["level"] = c.Other.Level, ["fittings"] = s.CharacterEquipments(c.Other), ["indexAvatarFrame"] = c.Other.IndexAvatarFrame,
                    });
                return Envelope.Ok(new { results });
            });

            // The last messages of the conversation with FriendId, the oldest first.
            r.Add("GET", "/chat/get-list", req =>
            {
                if (req.User is not { } me) return Envelope.Unauthorized();
                var friendId = req.Q("FriendId");
                int.TryParse(req.Q("PageSize"), out var size);
                var talk = kept.Where(m => (m.FromId == me.Id && m.ToId == friendId) || (m.FromId == friendId && m.ToId == me.Id)).ToList();
                var results = talk.Skip(Math.Max(0, talk.Count - (size > 0 ? size : 50))).Select((m, i) => new JObject
                {
                    ["id"] = m.Id, ["userId"] = m.FromId, ["friendId"] = m.ToId, ["messageContent"] = m.Message,
                    ["isMyMessage"] = m.FromId == me.Id, ["userName"] = s.FindById(m.FromId)?.DisplayName, ["index"] = i,
                    ["characterIndex"] = 0, ["createdAt"] = m.Time.ToString("o"),
                    ["fittings"] = s.FindById(m.FromId) is { } from ? s.CharacterEquipments(from) : null,
                });
                return Envelope.Ok(new { listData = new { results } });
            });

            // The friend's messages to the caller are seen.
            r.Add("POST", "/chat/seen", req =>
            {
                if (req.User is not { } me) return Envelope.Unauthorized();
                var friendId = req.Q("friendId");
                foreach (var m in kept.Where(m => m.FromId == friendId && m.ToId == me.Id)) m.Seen = true;
                return Envelope.Ok("");
            });
        }

        static string Text(JToken data)
        {
            var message = (string)data?["Message"];
            return string.IsNullOrWhiteSpace(message) ? null : message;
        }

        /// <summary>The client's ChatInGameResponse.</summary>
        static object Chat(Account from, string message, DateTime? time = null) =>
            new { Message = message, SenderId = from.Id, TimeSent = time ?? DateTime.Now };
    }
}
