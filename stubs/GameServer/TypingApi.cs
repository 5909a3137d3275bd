// Stand-in of the game's servers: the typing area's endpoints (the practice level reached, the higher levels' words,
// the certificate's settings and questions, the results and their rewards) and the main socket's practice requests.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class TypingApi
    {
        // TypingContext as the client sends it (its number).
        const int Training = 0, Contest = 1;

        public static void Register(Routes r, TlsSocketServer main, ServerState s)
        {
            var t = s.Data.Typing;

            r.Add("POST", "/typing/get-latest-level", req => req.User is not { } a ? Envelope.Unauthorized()
                : Envelope.Ok(new { userId = a.Id, highestLevel = a.TypingLevel }));

            // The words of the player's level, from the highest seeded level not above it, a random pick in a random order.
            r.Add("GET", "/typing/get-typing-area-exam", req =>
            {
                if (req.User is not { } a) return Envelope.Unauthorized();
                var area = t.Areas.Where(l => l.Level <= a.TypingLevel).OrderBy(l => l.Level).LastOrDefault();
                if (area == null) return Envelope.Fail(404, "Không có dữ liệu cấp độ", 404);
                return Envelope.Ok(new
                {
                    numberOfCorrectWordsToPass = area.NumberOfCorrectWordsToPass, numberOfQuestion = area.NumberOfQuestion,
                    ballons = area.Words.OrderBy(_ => Random.Shared.Next()).Take(area.NumberOfQuestion)
                        .Select(w => new { time = area.Time, content = Encrypt(s, w), type = 0 }),
                });
            });

            r.Add("GET", "/typing/get-setting-play-contest", req => req.User is not { } a ? Envelope.Unauthorized()
                : Envelope.Ok(new
                {
                    startTime = t.ContestStart, endTime = t.ContestEnd, numberOfTestSetting = t.ContestAttempts,
                    numberOfTestActual = a.CertificateAttempts,
                }));

            r.Add("GET", "/typing/get-question-certificate", req => req.User == null ? Envelope.Unauthorized()
                : Envelope.Ok(new
                {
                    timeSetting = t.TimeSetting,
                    questions = t.Questions.Select((q, i) => (q, i)).OrderBy(_ => Random.Shared.Next()).Take(t.QuestionsPerBatch)
                        .Select(x => new { id = "question-" + x.i, gameType = 1, question = Encrypt(s, x.q), language = 0, level = 0, timeToAnswer = 0 }),
                }));

            r.Add("POST", "/typing/create-user-typing-speed", req =>
            {
                if (req.User is not { } a) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var context = (int?)body["typingContext"] ?? Training;
                return context == Training ? Practice(s, a, body) : Certificate(s, a, body, context == Contest);
            });

            // Practising, the player is out of the map's main screen: the others in the map see it, and see it come back.
            main.Handlers[RequestType.R_PRACTICE_ENTER_ROOM] = new SocketHandler((session, _) =>
            {
                s.Practising.Add(session.Account.Id);
                Status(s, session, "CONNECTED");
            });
            main.Handlers[RequestType.R_PRACTICE_LEAVE_ROOM] = new SocketHandler((session, _) =>
            {
                if (s.Practising.Remove(session.Account.Id)) Status(s, session, "MAIN_SCREEN");
            });
        }

        /// <summary>Ends the session's practice, as the servers do with one left idle: the player is told
        /// (N_GAME_RECONNECT_PRACTICING), the others in the map see it back on the main screen.</summary>
        public static void EndPractice(ServerState s, SocketSession session)
        {
            if (!s.Practising.Remove(session.Account.Id)) return;
            session.Send(NotifyType.N_GAME_RECONNECT_PRACTICING, null);
            Status(s, session, "MAIN_SCREEN");
        }

        static void Status(ServerState s, SocketSession session, string status)
        {
            foreach (var other in s.InMap(session.MapId).Where(o => o != session))
                other.Send(NotifyType.N_COMMON_UPDATE_USER_STATUS_IN_MAP, new { UserId = session.Account.Id, Status = status });
        }

        /// <summary>A practice round: exp and gold for each correct word, and for a level passed the first time, which
        /// opens the next one; the speed counts for the leaderboard.</summary>
        static HttpResponse Practice(ServerState s, Account a, JObject body)
        {
            var t = s.Data.Typing;
            var level = (int?)body["level"] ?? 0;
            var correct = Math.Max(0, (int?)body["correctWords"] ?? 0);
            a.BestWpm = Math.Max(a.BestWpm, (int?)body["wpm"] ?? 0);
            var gold = correct * t.PerWord.Gold;
            var exp = correct * t.PerWord.Exp;
            if ((bool?)body["pass"] == true && level >= a.TypingLevel)
            {
                a.TypingLevel = level + 1;
                gold += t.LevelPassed.Gold;
                exp += t.LevelPassed.Exp;
            }
            return Rewarded(s, a, gold, exp, null);
        }

        /// <summary>A certificate exam: the answers marked against their questions, the speed over the exam's time, the
        /// rank of both; the official exam counts an attempt, inside its window only, and earns its rank's reward.</summary>
        static HttpResponse Certificate(ServerState s, Account a, JObject body, bool official)
        {
            var t = s.Data.Typing;
            if (official)
            {
                var now = DateTime.Now;
                if (now < DateTime.Parse(t.ContestStart, CultureInfo.InvariantCulture) || now > DateTime.Parse(t.ContestEnd, CultureInfo.InvariantCulture))
                    return Envelope.Fail(400, "Ngoài thời gian thi chứng chỉ");
                if (a.CertificateAttempts >= t.ContestAttempts) return Envelope.Fail(400, "Đã hết lượt thi chứng chỉ");
                a.CertificateAttempts++;
            }
            var answers = (body["answerQuestions"] as JArray ?? new JArray())
                .Select(q => (Question: Decrypt(s, (string)q["question"]), Answer: Decrypt(s, (string)q["answer"]))).ToList();
            var correct = answers.Count(x => x.Answer == x.Question);
            var accuracy = answers.Count == 0 ? 0 : (int)Math.Round(100.0 * correct / answers.Count);
            var wpm = (int)Math.Round(correct * 60.0 / t.TimeSetting);
            a.BestWpm = Math.Max(a.BestWpm, wpm);
            var reward = official ? t.RankRewards[Rank(accuracy, wpm)] : new Reward();
            return Rewarded(s, a, reward.Gold, reward.Exp, new { wpm, accuracy });
        }

        /// <summary>The rank bands of the certificate (0 the best), by accuracy, then words a minute.</summary>
        static int Rank(int accuracy, int wpm)
        {
            if (accuracy >= 90 && wpm >= 63) return 0;
            if (accuracy >= 90 && wpm >= 52) return 1;
            if (accuracy >= 85 && wpm >= 41) return 2;
            if (accuracy >= 85 && wpm >= 30) return 3;
            if (accuracy >= 80 && wpm >= 19) return 4;
            if (accuracy >= 80 && wpm >= 8) return 5;
            return 6;
        }

        static HttpResponse Rewarded(ServerState s, Account a, int gold, int exp, object marks)
        {
            s.Grant(a, gold, exp);
            var data = JObject.FromObject(new
            {
                goldReward = gold, expReward = exp, totalGold = a.Gold, totalExp = a.Exp, level = a.Level,
                expToNextLevel = s.ExpToNextLevel(a),
            });
            if (marks != null) data.Merge(JObject.FromObject(marks));
            return Envelope.Ok(data);
        }

        // The typing content's encoding: AES-CBC with PKCS7 over UTF-8, Base64 outside, the key shared with the client.
        static Aes Cipher(ServerState s)
        {
            var aes = Aes.Create();
            aes.Key = Convert.FromBase64String(s.Data.Aes.Key);
            aes.IV = Convert.FromBase64String(s.Data.Aes.Iv);
            return aes;
        }

        static string Encrypt(ServerState s, string text)
        {
            using var aes = Cipher(s);
            return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV));
        }

        static string Decrypt(ServerState s, string text)
        {
            if (string.IsNullOrEmpty(text)) return "";
            using var aes = Cipher(s);
            return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), aes.IV));
        }
    }
}
