// Stand-in of the game's servers: the online rooms of Math Battle and Typing battle: the master's room list, POST
// /rooms, the main socket's room requests (join, quick join, ready, start, leave, reconnect) and the game socket's
// match requests (authenticate, answer).
using System.Runtime.CompilerServices;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class RoomApi
    {
        public const int RoomNotYetReady = 40010;
        static readonly ConditionalWeakTable<ServerState, List<GameRoom>> AllRooms = new();

        /// <summary>The rooms that a server's state keeps.</summary>
        public static List<GameRoom> Rooms(ServerState s) => AllRooms.GetOrCreateValue(s);

        public static GameRoom RoomOf(ServerState s, Account a) => Rooms(s).FirstOrDefault(r => r.Member(a) != null);

        static void Error(SocketSession session, string code, string message) =>
            session.Send(NotifyType.N_ERROR, new { Code = code, Message = message });

        public static void Register(Routes master, Routes api, TlsSocketServer main, TlsSocketServer game, ServerState s)
        {
            var rooms = Rooms(s);

            master.Add("GET", "/api/v1/ext/rooms", req =>
            {
                if (req.User == null) return MasterApi.Error(401, "Unauthorized");
                if (RoomOf(s, req.User)?.Match != null)
                    return HttpResponse.Json(new { code = RoomNotYetReady, error = "ROOM_NOT_YET_READY", message = "You are in a match" }, 400);
                int.TryParse(req.Q("gameType"), out var gameType);
                int.TryParse(req.Q("limit"), out var limit);
                int.TryParse(req.Q("offset"), out var offset);
                return HttpResponse.Json(rooms.Where(r => r.GameType == gameType).Skip(Math.Max(0, offset))
                    .Take(limit > 0 ? limit : 100).Select(r => r.RoomGame(s)));
            });

            api.Add("POST", "/rooms", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var name = ((string)body["roomName"] ?? "").Trim();
                var gameType = (int?)body["gameType"] ?? 0;
                var maxPlayer = (int?)body["maxPlayer"] ?? 0;
                if (name.Length < 3 || (gameType != GameRoom.MathGame && gameType != GameRoom.TypingGame) || maxPlayer < 2 || maxPlayer > 6)
                    return Envelope.Fail(400, "Không tạo được phòng");
                var room = new GameRoom
                {
                    Id = Guid.NewGuid().ToString(), Name = name, Password = (string)body["password"] ?? "", GameType = gameType,
                    MaxPlayer = maxPlayer, RoomSize = (int?)body["roomSize"] ?? maxPlayer, ConfigJson = (string)body["configJson"] ?? "{}",
                    OwnerId = req.User.Id,
                };
                rooms.Add(room);
                return Envelope.Ok(new
                {
                    regionId = (string)body["regionId"], roomId = room.Id, roomOwnerId = room.OwnerId, roomName = room.Name,
                    password = room.Password, gameType = room.GameType, configJson = room.ConfigJson, maxPlayer = room.MaxPlayer,
                    roomSize = room.RoomSize, currentPlayer = 0,
                });
            });

            main.Handlers[RequestType.R_GAME_JOIN_ROOM] = new SocketHandler((session, data) =>
            {
                var room = rooms.FirstOrDefault(r => r.Id == (string)data?["RoomId"]);
                if (room == null) { Error(session, "UNKNOWN", "Phòng không tồn tại"); return; }
                if (!string.IsNullOrEmpty(room.Password) && room.Password != (string)data["Password"])
                {
                    Error(session, "JOIN_ROOM_WRONG_PASSWORD", "Sai mật khẩu phòng");
                    return;
                }
                Join(s, session, room, (bool?)data["IsViewer"] ?? false);
            });

            main.Handlers[RequestType.R_GAME_QUICK_JOIN_ROOM] = new SocketHandler((session, data) =>
            {
                var gameType = data?["GameType"]?.Type == JTokenType.String
                    ? ((string)data["GameType"] == "MathBattleGame" ? GameRoom.MathGame : GameRoom.TypingGame)
                    : (int?)data?["GameType"] ?? 0;
                var room = rooms.FirstOrDefault(r => r.GameType == gameType && string.IsNullOrEmpty(r.Password) && r.Match == null
                    && r.Players.Count() < r.MaxPlayer);
                if (room == null) Error(session, "UNKNOWN", "Không có phòng nào để vào, bạn hãy tạo phòng mới nhé");
                else Join(s, session, room, false);
            });

            main.Handlers[RequestType.R_GAME_READY_TO_PLAY] = new SocketHandler((session, _) =>
            {
                var room = RoomOf(s, session.Account);
                var me = room?.Member(session.Account);
                if (me == null || room.Match != null) return;
                me.IsReady = !me.IsReady;
                room.Send(s, NotifyType.N_GAME_READY_TO_PLAY, me.Response());
            });

            main.Handlers[RequestType.R_GAME_START] = new SocketHandler((session, _) =>
            {
                var room = RoomOf(s, session.Account);
                if (room == null || room.OwnerId != session.Account.Id || room.Match != null) return;
                // The owner counts as ready.
                if (room.Players.Count(m => m.IsReady || m.Account.Id == room.OwnerId) < 2)
                {
                    Error(session, "UNKNOWN", "Cần ít nhất 2 người chơi sẵn sàng");
                    return;
                }
                room.Match = new Match(room, s, s.Data.TypingWords);
                room.Send(s, NotifyType.N_GAME_START_SUCCESS, Start(room, game));
            });

            main.Handlers[RequestType.R_GAME_LEAVE_ROOM] = new SocketHandler((session, _) => Leave(s, session.Account));

            // After the main socket connects again (settings' reconnect), or from the room list's "Đến": a player still in a
            // match is sent back to it, one still in a room to the room.
            var reconnect = main.Handlers[RequestType.R_COMMON_RECONNECT];
            main.Handlers[RequestType.R_COMMON_RECONNECT] = new SocketHandler((session, data) =>
            {
                reconnect.Handle(session, data);
                var room = session.Account == null ? null : RoomOf(s, session.Account);
                if (room?.Match != null) session.Send(NotifyType.N_GAME_RECONNECT, Start(room, game));
                else if (room != null) session.Send(NotifyType.N_GAME_RECONNECT_ROOM, room.Info());
            }, Open: true);

            // A player who quits while in a room (not in a match) leaves it; in a match the place is kept for a reconnect.
            var closed = main.Closed;
            main.Closed = session =>
            {
                var current = session.Account != null && s.Online.TryGetValue(session.Account.Id, out var c) && c == session;
                closed?.Invoke(session);
                if (current && RoomOf(s, session.Account) is { Match: null }) Leave(s, session.Account);
            };

            game.Handlers[RequestType.R_GAME_AUTHEN] = new SocketHandler((session, data) =>
            {
                var room = rooms.FirstOrDefault(r => r.Match?.GameId == (string)data?["GameId"]);
                var me = room?.Members.FirstOrDefault(m => m.Account.Id == (string)data["UserId"]);
                if (me == null) { Error(session, "END_GAME_ERROR", "Trận đấu không tồn tại"); return; }
                session.Account = me.Account;
                me.Game = session;
                if (room.Match.Started) session.Send(NotifyType.N_GAME_LIST_PLAYER, room.Match.Snapshot());
                else room.Match.Authenticated();
            }, Open: true);

            game.Handlers[RequestType.R_ANSWER_QUESTION] = new SocketHandler((session, data) =>
            {
                var room = RoomOf(s, session.Account);
                var me = room?.Member(session.Account);
                if (me?.Game == session && room.Match != null) room.Match.Mark(me, (string)data?["QuestionId"], (string)data?["Answer"]);
            });

            game.Closed = session =>
            {
                var room = session.Account == null ? null : RoomOf(s, session.Account);
                var me = room?.Member(session.Account);
                if (me?.Game != session) return;
                me.Game = null;
                room.Match?.AllAnswered();
            };
        }

        static object Start(GameRoom room, TlsSocketServer game) =>
            new { Host = MasterApi.Host, Port = game.Port, GameType = room.GameType, GameId = room.Match.GameId };

        static void Join(ServerState s, SocketSession session, GameRoom room, bool isViewer)
        {
            var a = session.Account;
            var me = room.Member(a);
            if (me == null)
            {
                if (room.Match != null) { Error(session, "UNKNOWN", "Phòng đang chơi"); return; }
                if (!isViewer && room.Players.Count() >= room.MaxPlayer) { Error(session, "UNKNOWN", "Phòng đã đủ người"); return; }
                if (RoomOf(s, a) != null) Leave(s, a);
                me = new RoomMember { Account = a, IsViewer = isViewer };
                room.Members.Add(me);
                if (room.Members.All(m => m.Account.Id != room.OwnerId)) room.OwnerId = a.Id;
                room.Send(s, NotifyType.N_GAME_JOIN_ROOM, new { UserId = a.Id, IsViewer = isViewer }, me);
            }
            session.Send(NotifyType.N_GAME_ROOM_USERS, room.Info());
        }

        /// <summary>Takes the account out of its room; the others are told, with the new owner when the owner left.</summary>
        public static void Leave(ServerState s, Account a, NotifyType? toLeaver = null)
        {
            var room = RoomOf(s, a);
            if (room == null) return;
            var me = room.Member(a);
            room.Members.Remove(me);
            if (toLeaver != null) s.Notify(a, toLeaver.Value, null);
            string newOwner = null;
            if (room.OwnerId == a.Id && room.Members.Count > 0)
                room.OwnerId = newOwner = (room.Players.FirstOrDefault() ?? room.Members[0]).Account.Id;
            room.Send(s, NotifyType.N_GAME_LEAVE_ROOM, new { UserId = a.Id, NewOwnerId = newOwner });
            if (room.Members.Count == 0) Rooms(s).Remove(room);
            else room.Match?.AllAnswered();
        }

        /// <summary>The owner's kick: the player is told N_GAME_BE_KICK and is out of the room.</summary>
        public static void Kick(ServerState s, Account a)
        {
            lock (s.Gate) Leave(s, a, NotifyType.N_GAME_BE_KICK);
        }
    }
}
