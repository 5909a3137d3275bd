// Stand-in of the game's servers: the main REST API's endpoints of the quests area (daily quests and the NPCs that
// they send the player to, the achievements' milestone gifts, the daily check-in and its milestones, the lucky wheel
// and its milestones). The achievements themselves and their claims are ProfileApi's.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class QuestApi
    {
        public const int VisitNpc = 1;

        public static void Register(Routes r, ServerState s)
        {
            var random = new Random(46);

            // ---- daily quests ----

            r.Add("GET", "/dailyquest/user-daily-quest", req =>
                req.User is { } a ? Envelope.Ok(s.Data.DailyQuests.Select(q => DailyQuest(q, Progress(a, q.Type)))) : Envelope.Unauthorized());

            r.Add("POST", "/dailyquest/receive-reward", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var quest = s.Data.DailyQuests.FirstOrDefault(q => q.Type.ToString() == req.Q("type"));
                if (quest == null) return Envelope.Fail(404, "quest_not_found", 404);
                var progress = Progress(a, quest.Type);
                if (progress.Actual < quest.Value) return Envelope.Fail(400, "quest_not_completed", 400);
                if (progress.Received) return Envelope.Fail(400, "reward_already_received", 400);
                progress.Received = true;
                s.Grant(a, quest.Gold, quest.Exp);
                return Envelope.Ok(DailyQuest(quest, progress));
            });

            // The NPCs that "visit" quests send the player to; config is itself a JSON string.
            r.Add("GET", "/dailyquest/npc-detail", _ =>
            {
                var visits = s.Data.DailyQuests.Where(q => q.Type == VisitNpc).ToList();
                if (visits.Count == 0) return Envelope.Fail(404, "quest_not_found", 404);
                var q = visits[0];
                var config = JsonConvert.SerializeObject(new { Data = visits.Select(v => new { MapId = v.MapId, NPCId = v.NpcId }) });
                return Envelope.Ok(new { id = q.Id, name = q.Name, description = q.Description, value = q.Value, exp = q.Exp, gold = q.Gold, config });
            });

            r.Add("POST", "/dailyquest/trigger-npc", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var quest = s.Data.DailyQuests.FirstOrDefault(q => q.Type == VisitNpc && q.MapId == req.Q("MapId") && q.NpcId == req.Q("NPCId"));
                if (quest == null) return Envelope.Fail(404, "npc_not_in_quest", 404);
                var progress = Progress(a, quest.Type);
                progress.Actual = Math.Min(quest.Value, progress.Actual + Math.Max(1, int.TryParse(req.Q("Value"), out var v) ? v : 1));
                return Envelope.Ok(DailyQuest(quest, progress));
            });

            // ---- the achievements' milestone gifts ----

            // The gift achievement (the one without an image) has a level for each gift; a gift is given once the
            // achievements' milestones in all reach its level. ListReward names the gifts; those given already are skipped.
            r.Add("PUT", "/achievements/reward", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var gift = s.Data.Achievements.FirstOrDefault(d => string.IsNullOrEmpty(d.ImageIndex));
                if (gift == null) return Envelope.Fail(404, "gift_not_found");
                var total = ProfileApi.TotalMilestones(a, s.Data.Achievements);
                var claimed = a.AchievementsClaimed.TryGetValue(gift.AchievementId, out var c) ? new List<bool>(c) : new List<bool>();
                while (claimed.Count < gift.Milestone.Count) claimed.Add(false);
                var given = (req.BodyAs<JObject>()?["ListReward"]?.Values<int>() ?? Enumerable.Empty<int>()).Distinct()
                    .Where(i => i >= 0 && i < claimed.Count && !claimed[i] && total >= gift.Milestone[i]).ToList();
                if (given.Count == 0) return Envelope.Fail(400, "no_gift_to_receive");
                foreach (var i in given)
                {
                    claimed[i] = true;
                    s.Grant(a, gift.GoldReward[i], gift.ExpReward[i]);
                }
                a.AchievementsClaimed[gift.AchievementId] = claimed;
                return Envelope.Ok(given);
            });

            // ---- daily check-in (HTTP 200 with code 400 is the client's refusal) ----

            r.Add("GET", "/daily-attendance-check", req => req.User is { } a ? Envelope.Ok(Attendance(s, a)) : Envelope.Unauthorized());

            r.Add("POST", "/daily-attendance-check/check-in", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                if (a.LastCheckIn == Today) return Envelope.Fail(400, "USER_IS_CHECKED_IN_BEFORE");
                if (a.CheckInDays >= s.Data.CheckInDays.Count) return Envelope.Fail(400, "CHECK_IN_IS_OVER");
                var day = s.Data.CheckInDays[a.CheckInDays];
                a.CheckInDays++;
                a.LastCheckIn = Today;
                Give(s, a, day);
                return Envelope.Ok(Reward(day));
            });

            r.Add("POST", "/daily-attendance-check/accumulation/{id}", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var prize = s.Data.CheckInAccumulations.FirstOrDefault(p => p.Id.ToString() == req.Route["id"]);
                if (prize == null) return Envelope.Fail(404, "NOT_FOUND", 404);
                if (a.CheckInDays < prize.TargetValue || a.CheckInPrizes.Contains(prize.Id)) return Envelope.Fail(400, "DO_NOT_ENOUGH_CONDITION");
                a.CheckInPrizes.Add(prize.Id);
                Give(s, a, prize);
                return Envelope.Ok(Reward(prize));
            });

            // ---- lucky wheel ----

            r.Add("GET", "/wheel/wheel-info", req => req.User is { } a ? Envelope.Ok(Wheel(s, a)) : Envelope.Unauthorized());

            // Takes the tickets and picks each prize by the items' rates; the last one is where the wheel stops.
            r.Add("GET", "/wheel/spin", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                if (!int.TryParse(req.Q("numOfSpin"), out var n) || n < 1) return Envelope.Fail(400, "invalid_number_of_spin", 400);
                if (a.WheelTickets < n) return Envelope.Fail(400, "not_enough_wheel_ticket", 400);
                a.WheelTickets -= n;
                a.WheelSpins += n;
                var items = s.Data.WheelItems;
                var prizes = new List<JObject>();
                for (var i = 0; i < n; i++)
                {
                    var roll = random.Next(items.Sum(w => w.Rate));
                    var item = items.First(w => (roll -= w.Rate) < 0);
                    Give(s, a, item);
                    prizes.Add(WheelItem(item));
                }
                return Envelope.Ok(prizes);
            });

            // A milestone of this round; when the round's last one is received, a new round starts.
            r.Add("POST", "/wheel/receive-accummulate", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var prizes = s.Data.WheelAccumulations;
                var prize = prizes.FirstOrDefault(p => p.Id.ToString() == req.Body?.Trim());
                if (prize == null) return Envelope.Fail(404, "NOT_FOUND", 404);
                if (a.WheelSpins - a.WheelArchived < prize.NumberToArchive || a.WheelPrizes.Contains(prize.Id))
                    return Envelope.Fail(400, "DO_NOT_ENOUGH_CONDITION", 400);
                a.WheelPrizes.Add(prize.Id);
                Give(s, a, prize);
                var view = WheelPrize(a, prize);
                if (prizes.All(p => a.WheelPrizes.Contains(p.Id)))
                {
                    a.WheelArchived += prizes.Max(p => p.NumberToArchive);
                    a.WheelPrizes.Clear();
                }
                return Envelope.Ok(view);
            });
        }

        static string Today => DateTime.Now.ToString("yyyy-MM-dd");

        /// <summary>The account's progress on today's quest of that type; a new day starts them over.</summary>
        static QuestProgress Progress(Account a, int type)
        {
            if (a.QuestDay != Today)
            {
                if (a.QuestDay != null) a.Quests.Clear();
                a.QuestDay = Today;
            }
            var progress = a.Quests.FirstOrDefault(p => p.Type == type);
            if (progress == null) a.Quests.Add(progress = new QuestProgress { Type = type });
            return progress;
        }

        static JObject DailyQuest(DailyQuestSeed q, QuestProgress p) => JObject.FromObject(new
        {
            actualValue = p.Actual, actualExp = p.Received ? q.Exp : 0, actualGold = p.Received ? q.Gold : 0,
            isCompleted = p.Actual >= q.Value, isReceivedReward = p.Received, id = q.Id, name = q.Name,
            description = q.Description, value = q.Value, exp = q.Exp, gold = q.Gold, startDate = Today, endDate = Today,
            type = q.Type, dailyQuestSettingId = q.Id,
        });

        /// <summary>Adds a reward to the account: gold and exp through Grant, an item to the inventory.</summary>
        static void Give(ServerState s, Account a, RewardSeed r)
        {
            switch (r.RewardType)
            {
                case "GOLD": s.Grant(a, (int)r.Amount, 0); break;
                case "EXP": s.Grant(a, 0, (int)r.Amount); break;
                case "ITEM":
                    var owned = a.Inventory.FirstOrDefault(o => o.ItemId == r.ItemId);
                    if (owned == null) a.Inventory.Add(new OwnedItem { ItemId = r.ItemId, Amount = (int)r.Amount });
                    else owned.Amount += (int)r.Amount;
                    break;
            }
        }

        static JObject Reward(RewardSeed r) => new JObject { ["RewardType"] = r.RewardType, ["ItemId"] = r.ItemId, ["Amount"] = r.Amount };

        static JObject Attendance(ServerState s, Account a)
        {
            var today = a.LastCheckIn == Today ? a.CheckInDays : a.CheckInDays + 1;
            return JObject.FromObject(new
            {
                listDataAccumulation = s.Data.CheckInAccumulations.Select(p => new
                {
                    id = p.Id, itemId = p.ItemId, rewardType = p.RewardType, amount = p.Amount, targetValue = p.TargetValue,
                    isReceived = a.CheckInPrizes.Contains(p.Id),
                }),
                listDataDailyAttendanceCheck = s.Data.CheckInDays.Select(d => new
                {
                    id = d.Id, itemId = d.ItemId, rewardType = d.RewardType, amount = d.Amount, isReceived = d.Id <= a.CheckInDays,
                    isCurrentDate = d.Id == today,
                }),
            });
        }

        static JObject WheelItem(RewardSeed w)
        {
            var o = Reward(w);
            o["Id"] = w.Id;
            o["Rate"] = w.Rate;
            return o;
        }

        static JObject WheelPrize(Account a, RewardSeed p)
        {
            var o = Reward(p);
            o["Id"] = p.Id;
            o["NumberToArchive"] = p.NumberToArchive;
            o["isReceived"] = a.WheelPrizes.Contains(p.Id);
            return o;
        }

        static JObject Wheel(ServerState s, Account a) => new JObject
        {
            ["WheelItems"] = new JArray(s.Data.WheelItems.Select(WheelItem)),
            ["WheelAccummulations"] = new JArray(s.Data.WheelAccumulations.Select(p => WheelPrize(a, p))),
            ["TimesOfSpinned"] = a.WheelSpins, ["TimesOfArchived"] = a.WheelArchived, ["NumberOfWheelTicket"] = a.WheelTickets,
        };
    }
}
