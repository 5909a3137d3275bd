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
