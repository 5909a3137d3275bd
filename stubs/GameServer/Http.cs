// Stand-in of the game's servers: a small HTTP server on loopback (HttpListener) with a route table, and the
// envelopes of the main API.
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace GameServer
{
    public sealed class HttpRequest
    {
        public string Method, Path, Body;
        public Dictionary<string, string> Query = new(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Route = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>The account that the bearer token names, or null.</summary>
        public Account User;

        public string Q(string name) => Query.TryGetValue(name, out var v) ? v : null;
        public T BodyAs<T>() => string.IsNullOrEmpty(Body) ? default : JsonConvert.DeserializeObject<T>(Body);
    }

    public sealed class HttpResponse
    {
        public int Status = 200;
        public string Body = "";
        public static HttpResponse Json(object value, int status = 200) =>
            new HttpResponse { Status = status, Body = value as string ?? JsonConvert.SerializeObject(value) };
    }

    /// <summary>Routes by method and path template ("/api/v1/ext/users/{userId}"); trailing slashes don't matter.</summary>
    public sealed class Routes
    {
        readonly List<(string Method, string[] Parts, Func<HttpRequest, HttpResponse> Handler)> _routes = new();

        public void Add(string method, string template, Func<HttpRequest, HttpResponse> handler) =>
            _routes.Add((method, Split(template), handler));

        static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        public Func<HttpRequest, HttpResponse> Find(HttpRequest req)
        {
            var parts = Split(req.Path);
            foreach (var (method, tpl, handler) in _routes)
            {
                if (!string.Equals(method, req.Method, StringComparison.OrdinalIgnoreCase) || tpl.Length != parts.Length) continue;
                var args = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                var ok = true;
                for (var i = 0; i < tpl.Length && ok; i++)
                {
                    if (tpl[i].StartsWith('{')) args[tpl[i].Trim('{', '}')] = Uri.UnescapeDataString(parts[i]);
                    else ok = string.Equals(tpl[i], parts[i], StringComparison.OrdinalIgnoreCase);
                }
                if (!ok) continue;
                req.Route = args;
                return handler;
            }
            return null;
        }
    }

    /// <summary>The main API's envelopes: {success, message, code, data}.</summary>
    public static class Envelope
    {
        public static HttpResponse Ok(object data, string message = "") =>
            HttpResponse.Json(new { success = true, message, code = 200, data });

        /// <summary>An answer that the client reads as failed: success false, the code, and the message.</summary>
        public static HttpResponse Fail(int code, string message, int httpStatus = 200) =>
            HttpResponse.Json(new { success = false, message, code, data = (object)null }, httpStatus);

        public static HttpResponse Unauthorized() => Fail(401, "Unauthorized", 401);
    }

    public sealed class HttpServer : IDisposable
    {
        readonly HttpListener _listener = new();
        readonly Routes _routes;
        readonly ServerState _state;
        public int Port { get; private set; }
        public string BaseUrl => "http://127.0.0.1:" + Port;

        public HttpServer(Routes routes, ServerState state) { _routes = routes; _state = state; }

        public void Start()
        {
            // HttpListener takes no port 0, so a free loopback port is found first.
            for (var attempt = 0; ; attempt++)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                _listener.Prefixes.Clear();
                _listener.Prefixes.Add(BaseUrl + "/");
                try { _listener.Start(); break; }
                catch (HttpListenerException) when (attempt < 5) { }
            }
            Task.Run(Loop);
        }

        async Task Loop()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await _listener.GetContextAsync(); }
                catch { return; }
                _ = Task.Run(() => Serve(ctx));
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            HttpResponse res;
            try
            {
                var req = Read(ctx.Request);
                var handler = _routes.Find(req);
                if (handler == null) res = Envelope.Fail(404, "Not found: " + req.Method + " " + req.Path, 404);
                else lock (_state.Gate) res = handler(req);
            }
            catch (Exception e)
            {
                res = Envelope.Fail(500, e.Message, 500);
            }
            try
            {
                var bytes = Encoding.UTF8.GetBytes(res.Body ?? "");
                ctx.Response.StatusCode = res.Status;
                ctx.Response.ContentType = "application/json; charset=utf-8";
                ctx.Response.ContentLength64 = bytes.Length;
                ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                ctx.Response.Close();
            }
            catch (Exception) { }
        }

        HttpRequest Read(HttpListenerRequest r)
        {
            var raw = r.RawUrl ?? "/";
            var q = raw.IndexOf('?');
            var req = new HttpRequest { Method = r.HttpMethod, Path = Uri.UnescapeDataString(q < 0 ? raw : raw[..q]) };
            if (q >= 0)
                foreach (var pair in raw[(q + 1)..].Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = pair.IndexOf('=');
                    var key = Uri.UnescapeDataString(eq < 0 ? pair : pair[..eq]);
                    req.Query[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair[(eq + 1)..].Replace('+', ' '));
                }
            using (var reader = new StreamReader(r.InputStream, Encoding.UTF8)) req.Body = reader.ReadToEnd();
            var auth = r.Headers["Authorization"];
            if (auth != null && auth.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase))
                lock (_state.Gate) _state.Tokens.TryGetValue(auth[7..].Trim(), out req.User);
            return req;
        }

        public void Dispose()
        {
            // Close alone: it stops the listener too, and after a Stop the managed HttpListener's Close looks its port up
            // anew, listens on it again, and a request arriving then threw ArgumentNullException out of Close.
            try { _listener.Close(); } catch (ObjectDisposedException) { }
        }
    }
}
