// Stand-in of the game's servers: the library (categories, books by type and title, buying with gold, the last page
// read, blank page images) and the leaderboards, ranked from the accounts' figures.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class LibraryApi
    {
        public const string MyBooks = "my_book";
        public const string NotEnoughGold = "not_enough_gold";
        static readonly string[] Boards = { "LEVEL", "RICH", "TYPING_WPM", "ACHIEVEMENT", "USE_GOLD" };

        public static void Register(Routes r, ServerState s, GameServerHost host)
        {
            r.Add("GET", "/book/list-categories", _ => Envelope.Ok(s.Data.BookCategories.Select(c => new { id = c.Id, name = c.Name })));

            r.Add("GET", "/book/list-books", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                var type = req.Q("type") ?? "";
                var title = req.Q("title") ?? "";
                int.TryParse(req.Q("page"), out var page);
                int.TryParse(req.Q("pageSize"), out var size);
                size = Math.Max(1, size);
                var books = s.Data.Books.Where(b =>
                    (type == "" || (type == MyBooks ? req.User.Books.ContainsKey(b.Id) : b.CategoryId == type))
                    && b.Title.Contains(title, StringComparison.OrdinalIgnoreCase)).ToList();
                return Envelope.Ok(new
                {
                    results = books.Skip((Math.Max(1, page) - 1) * size).Take(size).Select(b => Book(b, req.User, host)),
                    pageCount = (books.Count + size - 1) / size,
                });
            });

            r.Add("GET", "/book/buy", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var book = s.Data.Books.FirstOrDefault(b => b.Id == req.Q("bookId"));
                if (book == null) return Envelope.Fail(404, "Book not found", 404);
                if (a.Books.ContainsKey(book.Id)) return Envelope.Ok(a.Gold);
                if (a.Gold < book.Gold) return Envelope.Fail(400, NotEnoughGold, 400);
                a.Gold -= book.Gold;
                a.GoldUsed += book.Gold;
                a.Books[book.Id] = 0;
                return Envelope.Ok(a.Gold);
            });

            r.Add("POST", "/book/update-read-book", req =>
            {
                var a = req.User;
                if (a == null) return Envelope.Unauthorized();
                var body = req.BodyAs<JObject>() ?? new JObject();
                var book = s.Data.Books.FirstOrDefault(b => b.Id == (string)body["bookId"]);
                if (book == null || (book.Gold > 0 && !a.Books.ContainsKey(book.Id))) return Envelope.Fail(400, "Book not owned", 400);
                a.Books[book.Id] = (int?)body["lastPage"] ?? 0;
                return Envelope.Ok(true);
            });

            // A book's pages: blank images.
            r.Add("GET", "/book/{bookId}/pages/{page}", _ => new HttpResponse { Body = "" });

            // The time periods (one: all the time), each with the five boards and their endpoint; {0} and {1} take the
            // page and the page size.
            r.Add("GET", "/system/get-leader-board-category", _ => HttpResponse.Json(new[]
            {
                new
                {
                    Name = "ALL_TIME", Text = "Tất cả",
                    Childrens = Boards.Select(b => new
                    {
                        Name = b, Text = b,
                        Childrens = new[] { new { Name = "ALL", Text = "ALL", Method = "GET", EndPoint = "/ranking/" + b + "?time=ALL_TIME&page={0}&pageSize={1}" } },
                    }),
                },
            }));

            r.Add("GET", "/ranking/{board}", req =>
            {
                if (req.User == null) return Envelope.Unauthorized();
                var board = req.Route["board"].ToUpperInvariant();
                if (!Boards.Contains(board)) return Envelope.Fail(404, "Board not found", 404);
                int.TryParse(req.Q("page"), out var page);
                int.TryParse(req.Q("pageSize"), out var size);
                var ranked = s.Accounts.Where(a => !string.IsNullOrEmpty(a.DisplayName))
                    .OrderByDescending(a => Figure(a, board)).ThenBy(a => a.UserName, StringComparer.Ordinal).ToList();
                JObject Row(Account a) => new JObject
                {
                    ["index"] = ranked.IndexOf(a) + 1, ["userId"] = a.Id, ["point"] = Figure(a, board), ["growthPoint"] = 0,
                    ["differentIndexType"] = 0, ["rankChangedPoint"] = 0,
                };
                var shown = ranked.Skip(Math.Max(0, page) * Math.Max(1, size)).Take(Math.Max(1, size)).ToList();
                var me = ranked.Contains(req.User) ? Row(req.User) : null;
                if (me != null)
                {
                    me["userName"] = req.User.UserName;
                    me["displayName"] = req.User.DisplayName;
                    me["level"] = req.User.Level;
                }
                return HttpResponse.Json(new
                {
                    rankingCommons = shown.Select(Row),
                    userInfos = shown.Select(a => new
                    {
                        userId = a.Id, userName = a.UserName, displayName = a.DisplayName, level = a.Level, email = a.Email,
                        totalExp = a.Exp, indexAvatarFrame = a.IndexAvatarFrame, fittings = s.CharacterEquipments(a),
                    }),
                    currentUserInFo = me,
                });
            });
        }

        /// <summary>The account's figure that a board ranks by.</summary>
        static long Figure(Account a, string board) => board switch
        {
            "LEVEL" => a.Level * 1_000_000L + a.Exp,
            "RICH" => a.Gold,
            "TYPING_WPM" => a.BestWpm,
            "ACHIEVEMENT" => a.AchievementPoints.Values.Sum(),
            _ => a.GoldUsed,
        };

        static object Book(BookSeed b, Account a, GameServerHost host) => new
        {
            id = b.Id, title = b.Title, author = b.Author, totalPage = b.TotalPage, coverUrl = b.CoverUrl,
            url = host.ApiBaseUrl + "/book/" + b.Id + "/pages", gold = b.Gold,
            lastReadingPage = a.Books.TryGetValue(b.Id, out var page) ? page : 0,
            received = b.Gold == 0 || a.Books.ContainsKey(b.Id),
        };
    }
}
