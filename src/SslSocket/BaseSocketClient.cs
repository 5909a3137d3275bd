/*
 * Wraps a NetCoreServer SSL client with length-prefixed framing and automatic reconnection.
 * Outgoing payloads pass through SendAsync, which puts a 4-byte length in front. Incoming bytes
 * are gathered in OnReceived and split into frames by the same prefix. Each frame is parsed as a
 * JSON NotifyMessage and passed, with this client, to the handler manager. Bytes of a partial
 * frame wait in _pending until the next receive, and OnConnecting clears them for each new
 * connection. OnDisconnected reconnects after a one-second pause unless Stop is set, which
 * DisconnectAndStop does before it disconnects.
 */
using MessagePack;
using MessagePack.Resolvers;
using NetCoreServer;
using SslSocket.Common;
using SslSocket.RequestDTO;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace SslSocket
{
    /// <summary>
    /// Base socket client
    /// </summary>
    public class BaseSocketClient : SslClient
    {
        /// <summary>
        /// Once true, OnDisconnected stops reconnecting; this class never sets it back to false.
        /// </summary>
        protected bool Stop;
        /// <summary>
        /// Holds the unread tail of the received stream, either a partial header or a partial frame
        /// body, for the next OnReceived call.
        /// </summary>
        private byte[] _pending = new byte[0];
        public string AccessToken { get; set; }
        public string DisplayName { get; set; }
        public string UserName { get; private set; }
        public string UserId { get; set; }
        public string ServerSessionId { get; set; }

        public System.Net.Http.HttpClient client = new System.Net.Http.HttpClient();
        public BaseSocketClient(SslContext context, IPEndPoint endpoint) : base(context, endpoint) { }
        public BaseSocketClient(SslContext context, IPAddress address, int port) : base(context, address, port) { }
        public BaseSocketClient(SslContext context, string address, int port) : base(context, address, port) { }

        public void DisconnectAndStop()
        {
            // Set before DisconnectAsync so that the OnDisconnected raised by this disconnect sees
            // it and skips ConnectAsync.
            Stop = true;
            DisconnectAsync();
            UnityEngine.Debug.LogError("CLIENT DISCONNECT SOCKET AND NOT RECONNECT");
        }

        protected override void OnConnecting()
        {
            // Leftover bytes from an earlier connection would otherwise be read as the start of
            // the new stream's first frame.
            _pending = new byte[0];
        }

        protected override void OnConnected()
        {
            
        }

        protected override void OnHandshaked()
        {
            
        }

        protected override void OnDisconnected()
        {
            // Blocks the callback thread for one second before the retry, which spaces out
            // reconnect attempts.
            System.Threading.Thread.Sleep(1000);
            if (!Stop)
            {
                ConnectAsync();
            }
        }

        public override bool Disconnect()
        {
            base.Disconnect();

            // Returns true whatever the base call returned.
            return true;
        }

        protected override void OnReceived(byte[] buffer, long offset, long size)
        {
            // Example: 2 pending bytes and a 10-byte receive give a 12-byte array. A header of 5
            // takes body bytes 4 to 8 and leaves i at 9. The 3 bytes left are fewer than 4, so
            // they become the new _pending.
            var data = new byte[_pending.Length + size];
            Array.Copy(_pending, 0, data, 0, _pending.Length);
            Array.Copy(buffer, offset, data, _pending.Length, size);
            int i = 0;
            try
            {
                // Bytes of an incomplete frame are kept and joined with the next receive.
                while (data.Length - i >= 4)
                {
                    // Reads from the joined data, which starts at index 0.
                    var lengthInByte = data.Skip(i).Take(4).ToArray();
                    // The length is read in BitConverter's machine byte order, as SendAsync writes
                    // it, and counts only the body, not the 4 header bytes.
                    var byteLength = BitConverter.ToInt32(lengthInByte, 0);
                    // When the body has not fully arrived, the loop stops with i still at the
                    // header, so the header is kept and read again next time.
                    if (data.Length - i - 4 < byteLength)
                        break;
                    i += 4;
                    var messageByte = data.Skip(i).Take(byteLength).ToArray();
                    i += byteLength;
                    var message = System.Text.Encoding.UTF8.GetString(messageByte);
                    // An exception here ends the loop for this receive. Because i has already
                    // moved past this frame, the frame is dropped, while any later bytes are kept
                    // in _pending.
                    var result = MessageConverter.Deserialize<NotifyMessage>(messageByte, Common.SerializeType.JSON);
                    Norlelio.Landefen.Gam.GameServer.Handlers.HandlerManager.GetInstance().HandleCommand(result, this);
                }
            }
            catch (Exception ex)
            {
                UnityEngine.Debug.LogError(ex);
            }
            finally
            {
                _pending = data.Skip(i).ToArray();
            }
        }

        protected override void OnError(SocketError error)
        {
        }

        public override bool SendAsync(byte[] buffer)
        {
            // Example: a 10-byte payload becomes 14 bytes, and the first four are
            // BitConverter.GetBytes(10).
            byte[] headerLengthBytes = new byte[4 + buffer.Length];
            Array.Copy(BitConverter.GetBytes(buffer.Length), headerLengthBytes, 4);
            Array.Copy(buffer, 0, headerLengthBytes, 4, buffer.Length);
            return base.SendAsync(headerLengthBytes);
        }

        /// <summary>
        /// Both Send overloads end in this class's SendAsync, so every message they send goes out
        /// framed.
        /// </summary>
        public bool Send(GameMessage message)
        {
            byte[] buffer = SslSocket.Common.MessageConverter.ConvertDataBeforeSendServer(message);
            return SendAsync(buffer);
        }

        public bool Send(MessageType type, object data = null)
        {
            // Builds the GameMessage from the type and the optional payload, then converts it the
            // same way Send(GameMessage) does.
            var gameMessage = MessageConverter.ParseGameMessageRequest(type, data);
            byte[] buffer = MessageConverter.ConvertDataBeforeSendServer(gameMessage);
            return SendAsync(buffer);
        }
    }
}
