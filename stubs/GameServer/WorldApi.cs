// Stand-in of the game's servers: the main REST API's endpoints of the world area (the saved position that the next
// spawn uses; the daily quests and the NPCs a visit counts for are QuestApi's).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class WorldApi
    {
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
