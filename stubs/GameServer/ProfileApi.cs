// Stand-in of the game's servers: the main REST API's endpoints of the profile area (achievements and their claims,
// badges, activity history, the description, likes).
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class ProfileApi
    {
        public const int MaxBadges = 5;

        public static void Register(Routes r, ServerState s)
        {
            // The player's achievements (another player's with ?userId=); isAllLevel=True adds every level's config.
            r.Add("GET", "/achievements", req =>
            {
                var a = Of(s, req);
                if (a == null) return Envelope.Unauthorized();
                var allLevels = !string.Equals(req.Q("isAllLevel"), "false", StringComparison.OrdinalIgnoreCase);
                var list = s.Data.Achievements.Select(d => Achievement(a, d, allLevels)).ToList();
                return Envelope.Ok(new { ListAchievement = list, TotalMilestones = TotalMilestones(a, s.Data.Achievements) });
            });

            // Claims one milestone level's reward: refused when its limit isn't reached or it was claimed already.
            r.Add("PUT", "/achievement", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var d = s.Data.Achievements.FirstOrDefault(x => x.AchievementId == (string)body["achievementId"]);
                if (d == null) return Envelope.Fail(404, "Không tìm thấy thành tích");
                var index = (int?)body["index"] ?? 0;
                // The Quest scene's claim (API.PostAchievementReward) names no level: its index 0 stands for the next one.
                if (index == 0) index = Milestone(a, d);
                if (index < 0 || index >= d.Milestone.Count) return Envelope.Fail(400, "Mốc thành tích không hợp lệ");
                if (Points(a, d) < d.Milestone[index]) return Envelope.Fail(400, "Chưa đạt mốc thành tích");
                var claimed = Claimed(a, d);
                if (claimed[index]) return Envelope.Fail(400, "Đã nhận thưởng mốc này");
                claimed[index] = true;
                a.AchievementsClaimed[d.AchievementId] = claimed;
                s.Grant(a, d.GoldReward[index], d.ExpReward[index]);
                a.ActionReports.Add(new ActionReport
                {
                    Type = "RECEIVEACHIVEMENT", Description = $"Đạt thành tích {d.AchievementName} {index + 1}",
                    CreatedAt = DateTime.UtcNow.ToString("o"), GoldReceived = d.GoldReward[index], ExpReceived = d.ExpReward[index],
                });
                return Envelope.Ok(new { NewAchievement = Achievement(a, d, true), Gold = a.Gold, Exp = a.Exp, Level = a.Level });
            });

            // The badges that the player (or ?userId=) wears.
            r.Add("POST", "/achievement/user-badges", req =>
            {
                var a = Of(s, req);
                if (a == null) return Envelope.Unauthorized();
                return Envelope.Ok(a.Badges.Select(id => s.Data.Achievements.FirstOrDefault(d => d.AchievementId == id))
                    .Where(d => d != null).Select(d => Achievement(a, d, false)));
            });

            // Wears (actionType 0, EQUIPMENT) or takes off (1, UNEQUIPMENT) a badge: only an achievement with a claimed
            // level, at most five worn.
            r.Add("POST", "/achievement/active-index", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var d = s.Data.Achievements.FirstOrDefault(x => x.AchievementId == req.Q("achievementId"));
                if (d == null) return Envelope.Fail(404, "Không tìm thấy thành tích");
                var worn = a.Badges.Contains(d.AchievementId);
                if (req.Q("actionType") == "1")
                {
                    if (!worn) return Envelope.Ok(false);
                    a.Badges.Remove(d.AchievementId);
                    return Envelope.Ok(true);
                }
                if (worn || Milestone(a, d) == 0 || a.Badges.Count >= MaxBadges) return Envelope.Ok(false);
                a.Badges.Add(d.AchievementId);
                return Envelope.Ok(true);
            });

            r.Add("GET", "/action-report/get-action-report", req =>
            {
                var a = Of(s, req);
                if (a == null) return Envelope.Unauthorized();
                return Envelope.Ok(new
                {
                    results = a.ActionReports.AsEnumerable().Reverse().Select(p => new
                    {
                        createdAt = p.CreatedAt, type = p.Type, description = p.Description, userId = a.Id, action = p.Type,
                        goldReceived = p.GoldReceived, expReceived = p.ExpReceived, listItemReceived = new object[0],
                    }),
                });
            });

            // The profile sends only its description; the mail and the avatar frame stay on the client.
            r.Add("POST", "/account/update-user-statistic", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                if (body["description"]?.Type != JTokenType.String) return Envelope.Ok(false);
                a.Description = (string)body["description"];
                return Envelope.Ok(true);
            });

            // value 1 likes the player userIdReaction, 0 takes the like back; false when nothing changes.
            r.Add("POST", "/reaction/like", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var target = s.FindById((string)body["userIdReaction"]);
                if (target == null || target == a) return Envelope.Ok(false);
                var liked = target.LikedBy.Contains(a.Id);
                if ((int?)body["value"] == 1)
                {
                    if (liked) return Envelope.Ok(false);
                    target.LikedBy.Add(a.Id);
                    target.TotalLike++;
                }
                else
                {
                    if (!liked) return Envelope.Ok(false);
                    target.LikedBy.Remove(a.Id);
                    target.TotalLike--;
                }
                return Envelope.Ok(true);
            });
        }

        static Account Of(ServerState s, HttpRequest req)
        {
            var userId = req.Q("userId") ?? req.Q("UserId");
            return string.IsNullOrEmpty(userId) ? req.User : s.FindById(userId);
        }

        static long Points(Account a, AchievementSeed d) =>
            d.AchievementType == "LEVEL" ? a.Level : a.AchievementPoints.TryGetValue(d.AchievementId, out var p) ? p : 0;

        static List<bool> Claimed(Account a, AchievementSeed d)
        {
            var claimed = a.AchievementsClaimed.TryGetValue(d.AchievementId, out var c) ? new List<bool>(c) : new List<bool>();
            while (claimed.Count < d.Milestone.Count) claimed.Add(false);
            return claimed;
        }

        /// <summary>The highest claimed level, counted from 1; 0 when none is.</summary>
        static int Milestone(Account a, AchievementSeed d) => Claimed(a, d).LastIndexOf(true) + 1;

        /// <summary>The milestones reached in all; the gift achievement's (the one without an image) are not counted.</summary>
        public static int TotalMilestones(Account a, IEnumerable<AchievementSeed> all) =>
            all.Where(d => !string.IsNullOrEmpty(d.ImageIndex)).Sum(d => Milestone(a, d));

        static JObject Config(AchievementSeed d, int i, List<bool> claimed) => new JObject
        {
            ["GoldReward"] = d.GoldReward[i], ["ExpReward"] = d.ExpReward[i], ["LimitPoint"] = d.Milestone[i],
            ["Description"] = string.Format(d.Description, d.Milestone[i]), ["Title"] = $"{d.AchievementName} {i + 1}",
            ["IsReceive"] = claimed[i],
        };

        /// <summary>The client's BEAchievementDto of the account's progress on an achievement.</summary>
        public static JObject Achievement(Account a, AchievementSeed d, bool allLevels)
        {
            var claimed = Claimed(a, d);
            var milestone = Milestone(a, d);
            var next = Math.Min(milestone, d.Milestone.Count - 1);
            return new JObject
            {
                ["AchievementId"] = d.AchievementId, ["AchievementName"] = d.AchievementName, ["Milestone"] = milestone,
                ["ProcessingPoint"] = Points(a, d), ["Description"] = string.Format(d.Description, d.Milestone[next]),
                ["DescriptionProfile"] = string.Format(d.Description, d.Milestone[next]), ["AchievementType"] = d.AchievementType,
                ["ImageIndex"] = d.ImageIndex, ["BgImageIndex"] = d.BgImageIndex, ["IsFinish"] = claimed.All(c => c),
                ["IsActive"] = true, ["ActiveIndex"] = a.Badges.Contains(d.AchievementId) ? milestone - 1 : -1,
                ["ListReceived"] = new JArray(claimed), ["AchievementConfig"] = Config(d, next, claimed),
                ["AllLevelConfig"] = allLevels ? new JArray(d.Milestone.Select((_, i) => Config(d, i, claimed))) : null,
            };
        }
    }
}
