// Stand-in of the game's servers: the settings area's part: the internet check's page, the daily login gift at a
// player's first entry into the world on a day, and the main socket's reconnect.
namespace GameServer
{
    public static class SettingsApi
    {
        public static void Register(Routes r, TlsSocketServer main, ServerState s, GameServerHost host)
        {
            // The client's internet check, which the Host points here; it fails while the host is set offline.
            r.Add("GET", "/", _ => host.Offline ? Envelope.Fail(503, "Offline", 503) : Envelope.Ok(null));

            var identify = main.Handlers[RequestType.R_COMMON_IDENTIFY_CONNECT];
            main.Handlers[RequestType.R_COMMON_IDENTIFY_CONNECT] = new SocketHandler((session, data) =>
            {
                identify.Handle(session, data);
                var a = session.Account;
                var today = DateTime.Today.ToString("yyyy-MM-dd");
                if (a == null || a.LoginGiftDay == today || s.Data.LoginGift.Count == 0) return;
                a.LoginGiftDay = today;
                session.Send(NotifyType.N_LOGIN_GIFT_RECEIVED, s.Data.LoginGift.Select(ServerState.PushedReward));
                s.Grant(a, (int)s.Data.LoginGift.Where(g => g.RewardType == "GOLD").Sum(g => g.Amount),
                    (int)s.Data.LoginGift.Where(g => g.RewardType == "EXP").Sum(g => g.Amount));
            }, Open: true);

            // After a drop the client handshakes again and names its connect key; a key the servers no longer hold fails.
            main.Handlers[RequestType.R_COMMON_RECONNECT] = new SocketHandler((session, data) =>
            {
                var key = (string)data?["SecretKey"];
                if (key == null || !s.ConnectKeys.TryGetValue(key, out var entry))
                {
                    session.Send(NotifyType.N_ERROR, new { Code = "USER_AUTHEN_FAIL", Message = "Phiên đăng nhập không hợp lệ" });
                    return;
                }
                session.Account = entry.Account;
                session.SecretKey = key;
                session.MapId = entry.MapId;
                s.Online[entry.Account.Id] = session;
                var me = s.UserInMap(entry.Account);
                foreach (var other in s.InMap(session.MapId).Where(o => o != session)) other.Send(NotifyType.N_COMMON_JOIN_MAP, me);
            }, Open: true);
        }
    }
}
