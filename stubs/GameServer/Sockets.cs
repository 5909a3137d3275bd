// Stand-in of the game's servers: the TLS sockets (main and game). Frames are a 4-byte little-endian length and a
// JSON envelope: in {"Type": int MessageType, "Data": base64 of the request's JSON}, out {"Type": NotifyType name,
// "Data": base64 of the notification's JSON}.
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>The client's MessageType values (the client sends the int value).</summary>
    public enum RequestType
    {
        R_None, R_Hello, R_COMMON_IDENTIFY_CONNECT, R_COMMON_RECONNECT, R_COMMON_END_CONNECT, R_GAME_JOIN_ROOM,
        R_GAME_QUICK_JOIN_ROOM, R_GAME_READY_TO_PLAY, R_GAME_START, R_GAME_LEAVE_ROOM, R_PRACTICE_ENTER_ROOM,
        R_PRACTICE_LEAVE_ROOM, R_GAME_AUTHEN, R_ANSWER_QUESTION, R_CHAT_GLOBAL, R_CHAT_FRIEND, R_CHAT_ROOM
    }

    /// <summary>The notifications pushed to the client; sent by name, which the client parses.</summary>
    public enum NotifyType
    {
        N_ERROR, N_COMMON_JOIN_MAP, N_COMMON_LEAVE_MAP, N_COMMON_LIST_USER_IN_MAP, N_COMMON_UPDATE_EQUIPMENT,
        N_COMMON_UPDATE_USER_STATUS_IN_MAP, N_COMMON_LEVEL_UP, N_COMMON_BE_KICK, N_COMMON_END_CONNECT, N_COMMON_HAS_OTHER_LOGIN,
        N_LEVELUP_REWARD, N_LOGIN_GIFT_RECEIVED, N_CHAT_GLOBAL, N_CHAT_FRIEND, N_CHAT_ROOM, N_NEW_REQUEST_ADD_FRIEND,
        N_ACCEPT_REQUEST_ADD_FRIEND, N_CANCEL_REQUEST_ADD_FRIEND, N_DECLINE_REQUEST_ADD_FRIEND, N_UNFRIEND, N_NEW_GIFT,
        N_GAME_INVITE_JOIN_ROOM, N_GAME_ROOM_USERS, N_GAME_JOIN_ROOM, N_GAME_LEAVE_ROOM, N_GAME_READY_TO_PLAY, N_GAME_BE_KICK,
        N_GAME_START_SUCCESS, N_GAME_LIST_PLAYER, N_GAME_QUESTION, N_ANSWER_QUESTION, N_GAME_END, N_GAME_RECONNECT,
        N_GAME_RECONNECT_ROOM, N_GAME_RECONNECT_PRACTICING
    }

    /// <summary>One client connection to a TLS socket.</summary>
    public sealed class SocketSession
    {
        readonly SslStream _stream;
        readonly TcpClient _tcp;
        readonly object _write = new();
        public Account Account;
        public string MapId, SecretKey;
        public bool Closed { get; private set; }

        public SocketSession(TcpClient tcp, SslStream stream) { _tcp = tcp; _stream = stream; }

        /// <summary>Writes one frame in one write, so it reaches the client in one read.</summary>
        public void Send(NotifyType type, object data)
        {
            var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            var envelope = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(new { Type = type.ToString(), Data = payload }));
            var frame = new byte[4 + envelope.Length];
            BitConverter.GetBytes(envelope.Length).CopyTo(frame, 0);
            envelope.CopyTo(frame, 4);
            lock (_write)
            {
                if (Closed) return;
                try { _stream.Write(frame); _stream.Flush(); }
                catch (Exception) { Close(); }
            }
        }

        public void Close()
        {
            Closed = true;
            try { _stream.Dispose(); _tcp.Dispose(); } catch (Exception) { }
        }

        internal async Task<(RequestType Type, JToken Data)?> Receive()
        {
            var head = new byte[4];
            await _stream.ReadExactlyAsync(head);
            var length = BitConverter.ToInt32(head, 0);
            if (length < 0 || length > 1 << 20) return null;
            var body = new byte[length];
            await _stream.ReadExactlyAsync(body);
            var envelope = JObject.Parse(Encoding.UTF8.GetString(body));
            var typeToken = envelope["Type"];
            var type = typeToken?.Type == JTokenType.String
                ? Enum.Parse<RequestType>((string)typeToken, true)
                : (RequestType)(int)(typeToken ?? 0);
            var raw = (string)envelope["Data"];
            var data = string.IsNullOrEmpty(raw) ? JValue.CreateNull() : JToken.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(raw)));
            return (type, data);
        }
    }

    /// <summary>A request handler; open ones run before the session has identified.</summary>
    public sealed record SocketHandler(Action<SocketSession, JToken> Handle, bool Open = false);

    public sealed class TlsSocketServer : IDisposable
    {
        readonly TcpListener _listener = new(IPAddress.Loopback, 0);
        readonly X509Certificate2 _certificate;
        readonly ServerState _state;
        readonly List<SocketSession> _sessions = new();
        public readonly Dictionary<RequestType, SocketHandler> Handlers = new();
        /// <summary>Runs under the state's lock when a session ends.</summary>
        public Action<SocketSession> Closed;
        public int Port => ((IPEndPoint)_listener.LocalEndpoint).Port;

        public TlsSocketServer(X509Certificate2 certificate, ServerState state) { _certificate = certificate; _state = state; }

        public void Start()
        {
            _listener.Start();
            Task.Run(Accept);
        }

        async Task Accept()
        {
            while (true)
            {
                TcpClient tcp;
                try { tcp = await _listener.AcceptTcpClientAsync(); }
                catch { return; }
                _ = Task.Run(() => Serve(tcp));
            }
        }

        async Task Serve(TcpClient tcp)
        {
            tcp.NoDelay = true;
            var stream = new SslStream(tcp.GetStream(), false);
            var session = new SocketSession(tcp, stream);
            lock (_sessions) _sessions.Add(session);
            try
            {
                await stream.AuthenticateAsServerAsync(_certificate, false, false);
                while (!session.Closed)
                {
                    var message = await session.Receive();
                    if (message == null) break;
                    var (type, data) = message.Value;
                    lock (_state.Gate)
                    {
                        Handlers.TryGetValue(type, out var handler);
                        if (session.Account == null && handler?.Open != true)
                            session.Send(NotifyType.N_ERROR, new { Code = "USER_MUST_LOGIN_BEFORE", Message = "Identify first" });
                        else handler?.Handle(session, data);
                    }
                }
            }
            catch (Exception) { }
            session.Close();
            lock (_sessions) _sessions.Remove(session);
            lock (_state.Gate) Closed?.Invoke(session);
        }

        public void Dispose()
        {
            Closed = null; // a server that stops tells no one that its players left
            _listener.Stop();
            // Under the state's lock, so that no session's end tells the others (still open) that its player quit.
            lock (_state.Gate) lock (_sessions) foreach (var s in _sessions.ToList()) s.Close();
        }
    }
}
