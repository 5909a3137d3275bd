// Stand-in of the game's servers: the main REST API's endpoints of the world area (the NPCs a visit counts for,
// the daily quests that entering the world reads, the saved position that the next spawn uses) and the master's
// map change.
// Stand-in of the game's servers: the main REST API's endpoints of the world area (the saved position that the next
// spawn uses; the daily quests and the NPCs a visit counts for are QuestApi's).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class WorldApi
    {
        /// <summary>
        /// The master's map change: the player's connection moves to the map (the same secret key, a new UDP socket);
        /// the players of the map left see it go, those of the new map see it come.
        /// </summary>
        public static void RegisterMaster(Routes r, ServerState s, GameServerHost host)
        {
            r.Add("POST", "/api/v1/ext/maps/{mapId}", req =>
            {
                var a = req.User;
                if (a == null) return MasterApi.Error(401, "Unauthorized");
                var map = s.Data.Maps.FirstOrDefault(m => m.Id == req.Route["mapId"]);
                if (map == null) return MasterApi.Error(404, "Map not found");
                if (!s.Online.TryGetValue(a.Id, out var session)) return MasterApi.Error(409, "Not connected");
                if (session.MapId != map.Id)
                {
                    foreach (var other in s.InMap(session.MapId).Where(o => o != session))
                    {
                        other.Send(NotifyType.N_COMMON_UPDATE_USER_STATUS_IN_MAP, new { UserId = a.Id, Status = "CONNECTED" });
                        other.Send(NotifyType.N_COMMON_LEAVE_MAP, new { UserId = a.Id, UserName = a.UserName });
                    }
                    session.MapId = map.Id;
                    var me = s.UserInMap(a);
                    foreach (var other in s.InMap(map.Id)) other.Send(NotifyType.N_COMMON_JOIN_MAP, me);
                }
                return HttpResponse.Json(new
                {
                    secretKey = session.SecretKey,
                    tcp = new { id = "tcp-main", host = MasterApi.Host, port = host.TcpPort },
                    udp = new { id = "udp-sync", host = MasterApi.Host, port = host.UdpPort },
                });
            });
        }

        public static void Register(Routes r, ServerState s)
        {
            // Position{x, y, z, mapId}: kept on the account; user-info serves it and the next spawn uses it.
            r.Add("POST", "/account/set-user-position", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>();
                var mapId = (string)body?["mapId"];
                if (body == null || s.Data.Maps.All(m => m.Id != mapId)) return Envelope.Fail(400, "Bản đồ không hợp lệ");
                a.PositionX = (float?)body["x"] ?? 0;
                a.PositionY = (float?)body["y"] ?? 0;
                a.PositionZ = (float?)body["z"] ?? 0;
                a.LastSelectedMapId = mapId;
                return Envelope.Ok(true);
            });
        }
    }
}
