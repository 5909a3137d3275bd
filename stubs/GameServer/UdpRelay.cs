// Stand-in of the game's servers: the UDP sync relay. A datagram is [int32 LE length][type byte][protobuf SyncInput]
// [0x25 0x25]; field 1 of SyncInput names the sender (its user id). Each datagram goes on, unchanged, to the other
// players of the sender's map, from the address the clients send to.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace GameServer
{
    public sealed class UdpRelay : IDisposable
    {
        readonly UdpClient _udp = new(new IPEndPoint(IPAddress.Loopback, 0));
        readonly ServerState _state;
        /// <summary>Where each player's datagrams come from, by user id.</summary>
        public readonly Dictionary<string, IPEndPoint> Endpoints = new(StringComparer.OrdinalIgnoreCase);
        public int Port => ((IPEndPoint)_udp.Client.LocalEndPoint).Port;

        public UdpRelay(ServerState state) { _state = state; }

        public void Start() => new Thread(Loop) { IsBackground = true, Name = "udp relay" }.Start();

        void Loop()
        {
            while (true)
            {
                var from = new IPEndPoint(IPAddress.Any, 0);
                byte[] datagram;
                try { datagram = _udp.Receive(ref from); }
                catch (SocketException e) when (e.SocketErrorCode == SocketError.ConnectionReset) { continue; }
                catch (Exception) { return; }
                var userId = Sender(datagram);
                if (userId == null) continue;
                lock (_state.Gate)
                {
                    if (!_state.Online.TryGetValue(userId, out var session)) continue;
                    Endpoints[userId] = from;
                    foreach (var other in _state.InMap(session.MapId))
                        if (other != session && Endpoints.TryGetValue(other.Account.Id, out var to))
                            try { _udp.Send(datagram, datagram.Length, to); } catch (SocketException) { }
                }
            }
        }

        /// <summary>The user id in field 1 of the frame's SyncInput, or null for a malformed frame.</summary>
        static string Sender(byte[] d)
        {
            if (d.Length < 7) return null;
            var length = BitConverter.ToInt32(d, 0);
            if (length != d.Length - 7 || d[^2] != 0x25 || d[^1] != 0x25) return null;
            var i = 5;
            var end = 5 + length;
            while (i < end)
            {
                var key = Varint(d, ref i);
                int field = (int)(key >> 3), wire = (int)(key & 7);
                switch (wire)
                {
                    case 0: Varint(d, ref i); break;
                    case 1: i += 8; break;
                    case 5: i += 4; break;
                    case 2:
                        var n = (int)Varint(d, ref i);
                        if (i + n > end) return null;
                        if (field == 1) return Encoding.UTF8.GetString(d, i, n);
                        i += n;
                        break;
                    default: return null;
                }
            }
            return null;
        }

        static ulong Varint(byte[] d, ref int i)
        {
            ulong v = 0;
            for (var shift = 0; i < d.Length && shift < 64; shift += 7)
            {
                var b = d[i++];
                v |= (ulong)(b & 0x7f) << shift;
                if ((b & 0x80) == 0) break;
            }
            return v;
        }

        public void Dispose() => _udp.Dispose();
    }
}
