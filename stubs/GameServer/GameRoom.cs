// Stand-in of the game's servers: an online room of Math Battle or Typing battle, its members, and the match that
// its game socket runs (questions, marking, scores, the end and its rewards).
namespace GameServer
{
    public sealed class RoomMember
    {
        public Account Account;
        public bool IsViewer, IsReady;
        /// <summary>The member's game socket during a match, null while it is not connected.</summary>
        public SocketSession Game;
        public int Score, Correct, CorrectChars, TotalTime;

        public object Response() => new { Role = IsViewer ? "VIEWER" : "PLAYER", IsReady, UserId = Account.Id };
    }

    public sealed class GameRoom
    {
        public const int MathGame = 2, TypingGame = 1;
        public const int Questions = 3, QuestionMs = 15000, Points = 10;

        public string Id, Name, Password, ConfigJson, OwnerId;
        public int GameType, MaxPlayer, RoomSize;
        public readonly List<RoomMember> Members = new();
        public Match Match;

        public IEnumerable<RoomMember> Players => Members.Where(m => !m.IsViewer);
        public RoomMember Member(Account a) => Members.FirstOrDefault(m => m.Account == a);

        public void Send(ServerState s, NotifyType type, object data, RoomMember except = null)
        {
            foreach (var m in Members.Where(m => m != except)) s.Notify(m.Account, type, data);
        }

        public object Info() => new
        {
            RoomName = Name, RoomId = Id, RoomOwnerId = OwnerId, Password, GameType,
            Users = Members.Select(m => m.Response()),
        };

        public object RoomGame(ServerState s) => new
        {
            hasPassword = !string.IsNullOrEmpty(Password), playerCount = Players.Count(),
            viewerCount = Members.Count(m => m.IsViewer), status = Match == null ? 0 : 1,
            roomInfo = new
            {
                regionId = GameType == MathGame ? "MathBattleGame" : "TypingGame", roomId = Id, roomOwnerId = OwnerId,
                roomOwner = s.FindById(OwnerId)?.DisplayName, createBy = OwnerId, roomName = Name, password = "",
                gameType = GameType, configJson = ConfigJson, currentPlayer = Players.Count(), roomSize = RoomSize,
                maxPlayer = MaxPlayer,
            },
        };
    }

    /// <summary>A match: the room's questions one at a time, each until every connected player answered or its time ran out.</summary>
    public sealed class Match
    {
        static readonly Random Dice = new();
        readonly GameRoom _room;
        readonly ServerState _s;
        readonly List<string> _words;
        public readonly string GameId = Guid.NewGuid().ToString("N");
        public int Index = -1;
        public string QuestionId, Question, Answer;
        DateTime _asked;
        public readonly HashSet<string> Answered = new();
        Timer _timer;

        public Match(GameRoom room, ServerState s, List<string> words)
        {
            _room = room;
            _s = s;
            _words = words;
            foreach (var m in room.Members) { m.Score = m.Correct = m.CorrectChars = m.TotalTime = 0; m.Game = null; }
        }

        public bool Started => Index >= 0;

        /// <summary>The first question goes once every player's game socket authenticated (or after a few seconds).</summary>
        public void Authenticated()
        {
            if (!Started && _room.Players.All(m => m.Game != null)) Next();
            else if (!Started) Later(5000, -1);
        }

        void Later(int ms, int index)
        {
            _timer?.Dispose();
            _timer = new Timer(_ => { lock (_s.Gate) if (_room.Match == this && Index == index) Next(); }, null, ms, Timeout.Infinite);
        }

        void Next()
        {
            Index++;
            if (Index >= GameRoom.Questions) { End(); return; }
            Answered.Clear();
            QuestionId = Guid.NewGuid().ToString("N");
            if (_room.GameType == GameRoom.MathGame)
            {
                int a = Dice.Next(1, 50), b = Dice.Next(1, 50);
                Question = $"{a} + {b}";
                Answer = (a + b).ToString();
            }
            else Question = Answer = _words[Dice.Next(_words.Count)];
            _asked = DateTime.UtcNow;
            Send(NotifyType.N_GAME_QUESTION, Current(GameRoom.QuestionMs));
            Later(GameRoom.QuestionMs, Index);
        }

        /// <summary>The question, with the milliseconds that it has left.</summary>
        public object Current(int timeExpire) => new { Question, Index, Id = QuestionId, TimeExpire = timeExpire };

        /// <summary>Marks an answer: the right one scores, a wrong one scores nothing; one answer a question.</summary>
        public void Mark(RoomMember m, string questionId, string answer)
        {
            if (m.IsViewer || questionId != QuestionId || !Answered.Add(m.Account.Id)) return;
            var right = string.Equals((answer ?? "").Trim(), Answer, StringComparison.Ordinal);
            var ms = (int)(DateTime.UtcNow - _asked).TotalMilliseconds;
            m.TotalTime += ms;
            if (right) { m.Correct++; m.CorrectChars += Answer.Length; m.Score += GameRoom.Points; }
            Send(NotifyType.N_ANSWER_QUESTION, new { Id = QuestionId, Score = right ? GameRoom.Points : 0, Index, TotalTime = m.TotalTime, UserId = m.Account.Id });
            AllAnswered();
        }

        /// <summary>Goes on to the next question soon after every connected player answered.</summary>
        public void AllAnswered()
        {
            if (Started && _room.Players.Where(p => p.Game != null).All(p => Answered.Contains(p.Account.Id))) Later(1500, Index);
        }

        /// <summary>The snapshot that a player who comes back mid-match gets.</summary>
        public object Snapshot() => new
        {
            UserRooms = _room.Members.ToDictionary(m => m.Account.Id, m => m.Response()),
            OwnerId = _room.OwnerId, QuestionState = Answered.ToList(),
            ScoreState = _room.Players.Select(p => new { UserId = p.Account.Id, InvidualScore = p.Score, Time = p.TotalTime }),
            CurrentQuestion = Current(Math.Max(0, GameRoom.QuestionMs - (int)(DateTime.UtcNow - _asked).TotalMilliseconds)),
        };

        void Send(NotifyType type, object data)
        {
            foreach (var m in _room.Members) m.Game?.Send(type, data);
        }

        /// <summary>Ranks the players (score, then time), grants each one's gold and exp and sends the score board.</summary>
        void End()
        {
            _timer?.Dispose();
            var ranked = _room.Players.OrderByDescending(p => p.Score).ThenBy(p => p.TotalTime).ToList();
            var board = new List<object>();
            for (int i = 0; i < ranked.Count; i++)
            {
                var p = ranked[i];
                int gold = p.Correct * 5 + (ranked.Count - 1 - i) * 10, exp = p.Correct * 10;
                _s.Grant(p.Account, gold, exp);
                var minutes = p.TotalTime / 60000.0;
                var wpm = _room.GameType == GameRoom.TypingGame && minutes > 0 ? (int)(p.CorrectChars / 5.0 / minutes) : 0;
                board.Add(new { UserId = p.Account.Id, InvidualScore = p.Score, GoldReward = gold, ExpReward = exp, RewardItems = new object[0], IsViewer = false, WPM = wpm, Rank = i + 1, Time = p.TotalTime });
            }
            foreach (var v in _room.Members.Where(m => m.IsViewer))
                board.Add(new { UserId = v.Account.Id, InvidualScore = 0, GoldReward = 0, ExpReward = 0, RewardItems = new object[0], IsViewer = true, WPM = 0, Rank = 0, Time = 0 });
            Send(NotifyType.N_GAME_END, new { ScoreBoard = board });
            _room.Match = null;
            foreach (var m in _room.Members) m.IsReady = false;
        }
    }
}
