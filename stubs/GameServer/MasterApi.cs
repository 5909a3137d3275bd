// Stand-in of the game's servers: the master API (maps, connect to a map, users in game). Its answers are raw JSON;
// a failure is a non-200 status with {code, error, message}.
namespace GameServer
{
    public static class MasterApi
    {
        public const string Host = "127.0.0.1";

        public static HttpResponse Error(int status, string message) =>
            HttpResponse.Json(new { code = status, error = message, message }, status);

        public static void Register(Routes r, ServerState s, GameServerHost host)
        {
            r.Add("GET", "/api/v1/ext/maps", _ => HttpResponse.Json(s.Data.Maps.Select(m => new
            {
                id = m.Id, name = m.Name, description = m.Description, index = m.Index,
                defaultPositions = m.DefaultPositions.Select(p => new
                {
                    playerPositionX = p.PlayerPositionX, playerPositionY = p.PlayerPositionY, playerPositionZ = p.PlayerPositionZ,
                }), connectedCount = s.InMap(m.Id).Count,
            })));

            r.Add("POST", "/api/v1/ext/connect/{mapId}", req =>
            {
                if (req.User == null) return Error(401, "Unauthorized");
                var map = s.Data.Maps.FirstOrDefault(m => m.Id == req.Route["mapId"]);
                if (map == null) return Error(404, "Map not found");
                var key = Guid.NewGuid().ToString("N");
                s.ConnectKeys[key] = (req.User, map.Id);
                return HttpResponse.Json(new
                {
                    secretKey = key,
                    tcp = new { id = "tcp-main", host = Host, port = host.TcpPort },
                    udp = new { id = "udp-sync", host = Host, port = host.UdpPort },
                });
            });

            r.Add("GET", "/api/v1/ext/users", req =>
            {
                int.TryParse(req.Q("limit"), out var limit);
                int.TryParse(req.Q("offset"), out var offset);
                var online = s.Online.Values.Select(x => x.Account).OrderBy(a => a.Id, StringComparer.Ordinal);
                return HttpResponse.Json(online.Skip(Math.Max(0, offset)).Take(limit > 0 ? limit : 100).Select(s.UserInGame));
            });

            r.Add("GET", "/api/v1/ext/users/{userId}", req =>
                s.FindById(req.Route["userId"]) is { } a ? HttpResponse.Json(s.UserInGame(a)) : Error(404, "User not found"));
        }
    }
}
