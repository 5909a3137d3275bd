// Stand-in of the game's servers: the main TLS socket's requests of the login area (identify, hello, end connect)
// and the presence notifications to the other players of the map.
using Newtonsoft.Json.Linq;

namespace GameServer
{
    public static class MainSocket
    {
        public static void Register(TlsSocketServer socket, ServerState s, UdpRelay udp)
        {
            socket.Handlers[RequestType.R_Hello] = new SocketHandler((_, _) => { }, Open: true);
            socket.Handlers[RequestType.R_COMMON_END_CONNECT] = new SocketHandler((session, _) => session.Close(), Open: true);

            socket.Handlers[RequestType.R_COMMON_IDENTIFY_CONNECT] = new SocketHandler((session, data) =>
            {
                var key = (string)data?["SecretKey"];
                if (key == null || !s.ConnectKeys.TryGetValue(key, out var entry))
                {
                    session.Send(NotifyType.N_ERROR, new { Code = "USER_AUTHEN_FAIL", Message = "Phiên đăng nhập không hợp lệ" });
                    return;
                }
                var mapId = (string)data["MapId"];
                var account = entry.Account;
                session.Account = account;
                session.SecretKey = key;
                session.MapId = string.IsNullOrEmpty(mapId) ? entry.MapId : mapId;
                s.Online.TryGetValue(account.Id, out var previous);
                s.Online[account.Id] = session;
                if (previous != null && previous != session)
                {
                    previous.Send(NotifyType.N_COMMON_HAS_OTHER_LOGIN, null);
                    previous.Close();
                    if (previous.MapId != session.MapId) Left(s, previous);
                }
                var me = s.UserInMap(account);
                session.Send(NotifyType.N_COMMON_JOIN_MAP, me);
                foreach (var other in s.InMap(session.MapId).Where(o => o != session)) other.Send(NotifyType.N_COMMON_JOIN_MAP, me);
            }, Open: true);

            socket.Closed = session =>
            {
                if (session.Account == null || !s.Online.TryGetValue(session.Account.Id, out var current) || current != session) return;
                s.Online.Remove(session.Account.Id);
                udp.Endpoints.Remove(session.Account.Id);
                Left(s, session);
            };
        }

        /// <summary>Tells the other players of the session's map that its player quit.</summary>
        static void Left(ServerState s, SocketSession session)
        {
            var a = session.Account;
            foreach (var other in s.InMap(session.MapId).Where(o => o != session))
            {
                other.Send(NotifyType.N_COMMON_UPDATE_USER_STATUS_IN_MAP, new { UserId = a.Id, Status = "QUIT" });
                other.Send(NotifyType.N_COMMON_LEAVE_MAP, new { UserId = a.Id, UserName = a.UserName });
            }
        }
    }
}
