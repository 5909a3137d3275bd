// The other player of a test: a small client of the wire format (the REST API with its token, the master connect,
// the TLS main socket's frames), standing where a second Host would.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Security;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using GameServer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// Each instance logs in once in its constructor and then holds up to three connections. The main
/// TLS socket opens in Enter, the UDP relay on the first SendSync, and the game TLS socket in
/// EnterGame. Send needs Enter first and SendGame needs EnterGame first, because until then their
/// stream fields are null.
/// </summary>
public sealed class OtherPlayer : IDisposable
{
    /// <summary>
    /// The server whose ApiBaseUrl, MasterBaseUrl and UdpPort every call and connection of this
    /// player goes to.
    /// </summary>
    readonly GameServerHost _server;
    /// <summary>
    /// One client serves both the main API and the master calls, so the bearer header set after
    /// login goes with every later call of either kind.
    /// </summary>
    readonly HttpClient _http = new HttpClient();
    TcpClient _tcp;
    SslStream _stream;
    /// <summary>
    /// Token and UserId come from the login envelope. SecretKey comes from the master connect in
    /// Enter, and the identify request hands it back to the main socket.
    /// </summary>
    public string Token, UserId, SecretKey;
    /// <summary>Every notification received, in order: its NotifyType name and its data.</summary>
    public readonly BlockingCollection<(string Type, JToken Data)> Received = new BlockingCollection<(string, JToken)>();
    /// <summary>
    /// WaitFor moves notifications here from Received. A notification taken while looking for
    /// another type stays findable, and a later WaitFor for the same type finds the same first
    /// match again.
    /// </summary>
    readonly List<(string Type, JToken Data)> _seen = new List<(string, JToken)>();

    public OtherPlayer(GameServerHost server, string userName, string password = "Matkhau@123")
    {
        _server = server;
        // The login goes out before the Authorization header is set, so it carries no token. If
        // the envelope has no data, the indexing below throws and no player is made.
        var login = Api("POST", "/account/get-access-token", new { userName, password });
        Token = (string)login["data"]["access_token"];
        UserId = (string)login["data"]["id"];
        _http.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", Token);
    }

    /// <summary>A call of the main API with this player's token; the whole envelope.</summary>
    public JObject Api(string method, string path, object body = null) => (JObject)Call(_server.ApiBaseUrl, method, path, body);

    /// <summary>
    /// Unlike Api, this returns the parsed reply as any JSON token, since the caller reads the
    /// master's fields directly.
    /// </summary>
    public JToken Master(string method, string path, object body = null) => Call(_server.MasterBaseUrl, method, path, body);

    JToken Call(string baseUrl, string method, string path, object body)
    {
        var request = new HttpRequestMessage(new HttpMethod(method), baseUrl + path);
        if (body != null) request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
        // The request is sent synchronously and the reply body is waited on. The status code is
        // not checked, so an error reply still comes back as its parsed envelope, which the tests
        // that expect success false rely on.
        var text = _http.Send(request).Content.ReadAsStringAsync().Result;
        return JToken.Parse(text);
    }

    /// <summary>Connects to a map as the client does: master connect, TLS main socket, R_COMMON_IDENTIFY_CONNECT.</summary>
    public OtherPlayer Enter(string mapId)
    {
        // The master's reply gives the secretKey and the TCP port of the main socket for that map.
        var connect = Master("POST", "/api/v1/ext/connect/" + mapId);
        SecretKey = (string)connect["secretKey"];
        _tcp = new TcpClient("127.0.0.1", (int)connect["tcp"]["port"]);
        // The callback returns true for every certificate, so the handshake with the local server
        // goes through whatever certificate it presents.
        _stream = new SslStream(_tcp.GetStream(), false, (_, _, _, _) => true);
        _stream.AuthenticateAsClient("localhost");
        // The reader starts before the identify request, so the replies to it land in Received. As
        // a background thread it does not keep the process alive after the tests.
        new Thread(Read) { IsBackground = true }.Start();
        Send(RequestType.R_COMMON_IDENTIFY_CONNECT, new { SecretKey, MapId = mapId });
        return this;
    }

    public void Send(RequestType type, object data)
    {
        var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
        // Data is a byte array, which Json.NET writes as a base64 string; Read and the game reader
        // decode it back. For example, data new { } becomes the payload "{}" and Data "e30=".
        var envelope = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Type = (int)type, Data = payload }));
        // Length and body go out under one lock, so frames sent from different threads cannot
        // interleave. SendGame takes the same lock.
        lock (this)
        {
            // Each frame is a 4-byte length in BitConverter's byte order, followed by the JSON
            // envelope of that many bytes.
            _stream.Write(BitConverter.GetBytes(envelope.Length));
            _stream.Write(envelope);
            _stream.Flush();
        }
    }

    void Read()
    {
        try
        {
            var head = new byte[4];
            while (true)
            {
                // ReadExactly throws at the end of the stream or once it is disposed, and that
                // ends the loop and the thread.
                _stream.ReadExactly(head);
                var body = new byte[BitConverter.ToInt32(head, 0)];
                _stream.ReadExactly(body);
                var envelope = JObject.Parse(Encoding.UTF8.GetString(body));
                var raw = (string)envelope["Data"];
                // An envelope whose Data is empty or missing is recorded with null data rather
                // than parsed.
                Received.Add(((string)envelope["Type"], string.IsNullOrEmpty(raw) ? null : JToken.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(raw)))));
            }
        }
        catch (Exception) { }
    }

    /// <summary>The first notification of that type received so far or within the timeout, or null.</summary>
    public JToken WaitFor(string type, Func<JToken, bool> match = null, double seconds = 10)
    {
        // The deadline is fixed once. Each pass scans _seen first and then waits only for the time
        // left: with 10 seconds and 3 already spent, TryTake waits at most 7.
        var until = DateTime.UtcNow.AddSeconds(seconds);
        while (true)
        {
            var found = _seen.FirstOrDefault(n => n.Type == type && (match == null || match(n.Data)));
            // A default tuple has a null Type, which marks "no match". A match without data
            // returns a JSON null, so the caller can tell it from the null that means a timeout.
            if (found.Type != null) return found.Data ?? JValue.CreateNull();
            var left = until - DateTime.UtcNow;
            if (left <= TimeSpan.Zero || !Received.TryTake(out var next, left)) return null;
            _seen.Add(next);
        }
    }

    public void Dispose()
    {
        _stream?.Dispose();
        _tcp?.Dispose();
        _http.Dispose();
        _udp?.Dispose();
    }

    /// <summary>
    /// Null until the first SendSync, which creates it together with its receive thread; no relay
    /// datagram is read before then.
    /// </summary>
    UdpClient _udp;
    /// <summary>The SyncInputs that the UDP relay handed to this player (after its first SendSync).</summary>
    public readonly ConcurrentQueue<SyncInput> SyncReceived = new ConcurrentQueue<SyncInput>();

    /// <summary>Sends a SyncInput at that position to the UDP relay, as SyncSocket frames it: [length][type 5][protobuf][0x2525].</summary>
    public void SendSync(float x, float y, float z)
    {
        if (_udp == null)
        {
            _udp = new UdpClient("127.0.0.1", _server.UdpPort);
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        var from = new System.Net.IPEndPoint(System.Net.IPAddress.Any, 0);
                        var d = _udp.Receive(ref from);
                        // The 4-byte length at offset 0 gives the protobuf size, and the body
                        // starts at offset 5, after the length and the type byte. A length of 12
                        // reads bytes 5 to 16, and the trailing marker is left unread.
                        using var payload = new System.IO.MemoryStream(d, 5, BitConverter.ToInt32(d, 0));
                        SyncReceived.Enqueue(ProtoBuf.Serializer.Deserialize<SyncInput>(payload));
                    }
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }
        using var frame = new System.IO.MemoryStream();
        using var body = new System.IO.MemoryStream();
        ProtoBuf.Serializer.Serialize(body, new SyncInput { PlayerName = UserId, PositionX = x, PositionY = y, PositionZ = z });
        var writer = new System.IO.BinaryWriter(frame);
        // The length counts only the protobuf body. A 20-byte body gives a datagram of 4 + 1 + 20
        // + 2 = 27 bytes.
        writer.Write((int)body.Length);
        writer.Write((byte)5);
        writer.Write(body.ToArray());
        writer.Write((short)0x2525);
        // The whole frame goes out as a single datagram to the relay's port on 127.0.0.1.
        _udp.Send(frame.ToArray(), (int)frame.Length);
    }

    /// <summary>
    /// The second TLS socket. It exists only after EnterGame, and its reader feeds the same
    /// Received as the main socket.
    /// </summary>
    SslStream _game;

    /// <summary>Connects to the game socket that N_GAME_START_SUCCESS (or N_GAME_RECONNECT) names and sends R_GAME_AUTHEN,
    /// as the client does; its notifications join the main socket's in Received.</summary>
    public void EnterGame(JToken start)
    {
        // Host and Port are read from the start notification that the caller passes in.
        _game = new SslStream(new TcpClient((string)start["Host"], (int)start["Port"]).GetStream(), false, (_, _, _, _) => true);
        _game.AuthenticateAsClient("localhost");
        new Thread(() =>
        {
            try
            {
                var head = new byte[4];
                while (true)
                {
                    _game.ReadExactly(head);
                    var body = new byte[BitConverter.ToInt32(head, 0)];
                    _game.ReadExactly(body);
                    var envelope = JObject.Parse(Encoding.UTF8.GetString(body));
                    // Unlike Read, this reader always decodes Data, so an envelope without it
                    // throws and ends this reader.
                    Received.Add(((string)envelope["Type"], JToken.Parse(Encoding.UTF8.GetString(Convert.FromBase64String((string)envelope["Data"])))));
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        // The authentication names this player's UserId and the GameId from the same start
        // notification.
        SendGame(RequestType.R_GAME_AUTHEN, new { UserId, GameId = (string)start["GameId"] });
    }

    public void SendGame(RequestType type, object data)
    {
        // The framing is the same as Send's: the JSON payload as UTF-8 bytes, written as base64
        // inside an envelope with the numeric request type.
        var envelope = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Type = (int)type, Data = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data)) }));
        lock (this)
        {
            _game.Write(BitConverter.GetBytes(envelope.Length));
            _game.Write(envelope);
            _game.Flush();
        }
    }
}
