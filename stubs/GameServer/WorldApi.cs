// Stand-in of the game's servers: the main REST API's endpoints of the world area (the NPCs a visit counts for,
// the daily quests that entering the world reads, the saved position that the next spawn uses).
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class WorldApi
    {
        public static void Register(Routes r, ServerState s)
        {
            // The "visit an NPC" quest's NPCs: every seeded NPC, its map and id, in the config string the client parses again.
            r.Add("GET", "/dailyquest/npc-detail", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                var config = JsonConvert.SerializeObject(new { Data = s.Data.Npcs.Select(n => new { MapId = n.MapId, NPCId = n.Id }) });
                return Envelope.Ok(new { id = 0, name = "npc", description = "", value = 1, exp = 0, gold = 0, config });
            });

            // The player's daily quests: none until the quests area gives them.
            r.Add("GET", "/dailyquest/user-daily-quest", req =>
                req.User == null ? Envelope.Unauthorized() : Envelope.Ok(new JArray()));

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
