// Stand-in of the game's servers: starts them all on loopback ports it picks (main REST API, master API, TLS main
// and game sockets, UDP sync relay), over one state seeded from seed.json.
using System.Security.Cryptography.X509Certificates;

namespace GameServer
{
    public sealed class GameServerHost : IDisposable
    {
        static SeedData _seed;
        /// <summary>The seed data file's content (seed.json beside the assembly).</summary>
        public static SeedData Seed => _seed ??= SeedData.Load(SeedData.FileBeside("seed.json"));

        readonly HttpServer _api, _master;
        readonly TlsSocketServer _main, _game;
        readonly UdpRelay _udp;

        public ServerState State { get; }
        /// <summary>The version that /game-version/get-latest-version serves; newer than the client's makes it ask to update.</summary>
        public string GameVersion { get; set; }
        public string ApiBaseUrl => _api.BaseUrl;
        public string MasterBaseUrl => _master.BaseUrl;
        public string SocketHost => MasterApi.Host;
        public int TcpPort => _main.Port;
        public int GameTcpPort => _game.Port;
        public int UdpPort => _udp.Port;
        /// <summary>The route tables, to which the areas of later issues add their endpoints.</summary>
        public Routes ApiRoutes { get; } = new();
        public Routes MasterRoutes { get; } = new();

        public GameServerHost()
        {
            State = new ServerState(Seed.Clone());
            GameVersion = State.Data.GameVersion;
            var certificate = X509CertificateLoader.LoadPkcs12FromFile(SeedData.FileBeside("server.pfx"), null);
            _api = new HttpServer(ApiRoutes, State);
            _master = new HttpServer(MasterRoutes, State);
            _main = new TlsSocketServer(certificate, State);
            _game = new TlsSocketServer(certificate, State);
            _udp = new UdpRelay(State);
            LoginApi.Register(ApiRoutes, State, this);
            TypingApi.Register(ApiRoutes, _main, State);
            MasterApi.Register(MasterRoutes, State, this);
            LibraryApi.Register(ApiRoutes, State, this);
            ShopApi.Register(ApiRoutes, State);
            ProfileApi.Register(ApiRoutes, State);
            FriendApi.Register(ApiRoutes, State);
            QuestApi.Register(ApiRoutes, State);
            GameServer.MainSocket.Register(_main, State, _udp);
            SettingsApi.Register(ApiRoutes, _main, State, this);
            WorldApi.Register(ApiRoutes, State);
            RoomApi.Register(MasterRoutes, ApiRoutes, _main, _game, State);
            WorldApi.RegisterMaster(MasterRoutes, State, this);
            ChatApi.Register(ApiRoutes, _main, State);
        }

        /// <summary>The last host started, for the Host's commands (`call GameServerHost.Running.DropMainSocket player01`).</summary>
        public static GameServerHost Running { get; private set; }
        /// <summary>While set (SetOffline), the client's internet check fails, as when the network is down.</summary>
        public bool Offline { get; private set; }
        public void SetOffline(bool offline) => Offline = offline;

        /// <summary>Closes the player's main socket from the servers' side, as a dropped connection does; forget also drops
        /// its connect keys, so that its reconnect fails.</summary>
        public void DropMainSocket(string userName, bool forget = false)
        {
            lock (State.Gate)
            {
                var a = State.FindByUserName(userName);
                if (a == null || !State.Online.TryGetValue(a.Id, out var session)) return;
                if (forget) foreach (var key in State.ConnectKeys.Where(k => k.Value.Account == a).Select(k => k.Key).ToList()) State.ConnectKeys.Remove(key);
                session.Close();
            }
        }

        /// <summary>The owner's kick (RoomApi.Kick): the player is out of its room, told N_GAME_BE_KICK, and the others are told.</summary>
        public void KickFromRoom(string userName) => RoomApi.Kick(State, State.FindByUserName(userName));

        /// <summary>The servers kick the player from the game: N_COMMON_BE_KICK, then its sessions are closed.</summary>
        public void KickFromGame(string userName) => Disconnect(userName, NotifyType.N_COMMON_BE_KICK);

        /// <summary>The servers end the player's connection: N_COMMON_END_CONNECT, then its sessions are closed.</summary>
        public void EndConnection(string userName) => Disconnect(userName, NotifyType.N_COMMON_END_CONNECT);

        /// <summary>Tells the player why, then closes its main socket and its game socket (in a match).</summary>
        void Disconnect(string userName, NotifyType why)
        {
            lock (State.Gate)
            {
                var session = MainSession(userName);
                if (session == null) return;
                session.Send(why, null);
                session.Close();
                RoomApi.RoomOf(State, session.Account)?.Member(session.Account).Game?.Close();
            }
        }

        /// <summary>The player's main socket session, null while it is not online.</summary>
        SocketSession MainSession(string userName)
        {
            var a = State.FindByUserName(userName);
            return a != null && State.Online.TryGetValue(a.Id, out var session) ? session : null;
        }

        /// <summary>The room invitation (N_GAME_INVITE_JOIN_ROOM) from a player in a room to another: the room and its password.</summary>
        public void InviteToRoom(string fromUserName, string toUserName)
        {
            lock (State.Gate)
            {
                var from = State.FindByUserName(fromUserName);
                var room = RoomApi.RoomOf(State, from);
                if (room == null) return;
                State.Notify(State.FindByUserName(toUserName), NotifyType.N_GAME_INVITE_JOIN_ROOM,
                    new { SenderId = from.Id, RoomId = room.Id, room.Password, RoomName = room.Name });
            }
        }

        /// <summary>A typing practice left idle: the servers end it (TypingApi.EndPractice).</summary>
        public void EndIdlePractice(string userName)
        {
            lock (State.Gate)
                if (MainSession(userName) is { } session) TypingApi.EndPractice(State, session);
        }

        public void Start()
        {
            Running = this;
            _api.Start();
            _master.Start();
            _main.Start();
            _game.Start();
            _udp.Start();
        }

        /// <summary>One line naming the ports, for a Host to print.</summary>
        public string Describe() =>
            $"servers' stand-in: api {ApiBaseUrl}, master {MasterBaseUrl}, tls main {SocketHost}:{TcpPort}, tls game {SocketHost}:{GameTcpPort}, udp {SocketHost}:{UdpPort}";

        public void Dispose()
        {
            _api.Dispose();
            _master.Dispose();
            _main.Dispose();
            _game.Dispose();
            _udp.Dispose();
        }
    }
}
