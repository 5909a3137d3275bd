// Stand-in for NetCoreServer's TLS client (NetCoreServer): a real TLS connection over TCP (SslStream). It connects, handshakes
// and receives on its own I/O threads and calls the OnConnecting/OnConnected/OnHandshaked/OnReceived/OnDisconnected/OnError
// hooks from there, as the library does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Authentication;
using System.Threading;

namespace NetCoreServer
{
    public class SslContext
    {
        public SslContext(SslProtocols protocols, RemoteCertificateValidationCallback certificateValidationCallback)
        {
            Protocols = protocols;
            CertificateValidationCallback = certificateValidationCallback;
        }

        public SslProtocols Protocols { get; set; }
        public RemoteCertificateValidationCallback CertificateValidationCallback { get; set; }
    }

    public class SslClient : IDisposable
    {
        readonly SslContext context;
        readonly string host;
        readonly EndPoint endpoint;
        readonly object sync = new object();
        readonly Queue<byte[]> sendQueue = new Queue<byte[]>();
        Socket socket;
        SslStream stream;
        volatile bool connecting;
        bool sending;
        int generation;
        volatile bool connected, handshaked;

        public SslClient(SslContext context, IPEndPoint endpoint) : this(context, endpoint.Address.ToString(), endpoint) { }
        public SslClient(SslContext context, IPAddress address, int port) : this(context, new IPEndPoint(address, port)) { }
        public SslClient(SslContext context, string address, int port)
            : this(context, address, IPAddress.TryParse(address, out var ip) ? new IPEndPoint(ip, port) : new DnsEndPoint(address, port)) { }

        SslClient(SslContext context, string host, EndPoint endpoint)
        {
            this.context = context;
            this.host = host;
            this.endpoint = endpoint;
        }

        public bool IsConnected => connected;

        // Starts connecting on an I/O thread; false when already connected or connecting.
        public bool ConnectAsync()
        {
            int gen;
            lock (sync)
            {
                if (connected || connecting) return false;
                connecting = true;
                gen = ++generation;
            }
            OnConnecting();
            new Thread(() => Run(gen)) { IsBackground = true, Name = "SslClient" }.Start();
            return true;
        }

        void Run(int gen)
        {
            SynchronizationContext.SetSynchronizationContext(new LoggingContext());
            Socket s = null;
            SslStream ssl;
            try
            {
                s = new Socket(SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
                s.Connect(endpoint);
            }
            catch (Exception e)
            {
                s?.Dispose();
                lock (sync)
                {
                    if (gen != generation) return;
                    connecting = false;
                }
                OnError(e is SocketException se ? se.SocketErrorCode : SocketError.SocketError);
                OnDisconnected();
                return;
            }
            lock (sync)
            {
                if (gen != generation) { s.Dispose(); return; }
                socket = s;
                connecting = false;
                connected = true;
            }
            OnConnected();
            // No OnHandshaking hook runs before the handshake, unlike NetCoreServer, which calls
            // it here.
            try
            {
                ssl = new SslStream(new NetworkStream(s, false), false);
                ssl.AuthenticateAsClient(new SslClientAuthenticationOptions
                {
                    TargetHost = host,
                    EnabledSslProtocols = context.Protocols,
                    RemoteCertificateValidationCallback = context.CertificateValidationCallback
                });
            }
            catch (Exception)
            {
                OnError(SocketError.ConnectionAborted);
                Disconnect();
                return;
            }
            lock (sync)
            {
                if (gen != generation) { ssl.Dispose(); return; }
                stream = ssl;
                handshaked = true;
            }
            OnHandshaked();
            Receive(gen, ssl);
        }

        void Receive(int gen, SslStream ssl)
        {
            // Reads land in this fixed 65536-byte buffer, with no receive-buffer size option as
            // NetCoreServer has.
            var buffer = new byte[65536];
            while (true)
            {
                int n;
                try { n = ssl.Read(buffer, 0, buffer.Length); }
                catch (Exception) { n = 0; }
                if (n <= 0) break;
                OnReceived(buffer, 0, n);
            }
            lock (sync) if (gen != generation) return;
            Disconnect();
        }

        // Closes the connection and calls OnDisconnected once; a connect still under way is dropped; false when there was none.
        public virtual bool Disconnect()
        {
            Socket s;
            SslStream ssl;
            lock (sync)
            {
                if (connecting) { generation++; connecting = false; return true; }
                if (!connected) return false;
                generation++;
                s = socket; ssl = stream;
                socket = null; stream = null;
                connected = handshaked = false;
                sending = false;
                sendQueue.Clear();
            }
            try { s?.Shutdown(SocketShutdown.Both); } catch (Exception) { }
            ssl?.Dispose();
            s?.Dispose();
            OnDisconnected();
            return true;
        }

        public virtual bool DisconnectAsync()
        {
            if (!connected && !connecting) return false;
            ThreadPool.QueueUserWorkItem(_ => Disconnect());
            return true;
        }

        // Queues the bytes; an I/O thread writes them in order.
        public virtual bool SendAsync(byte[] buffer)
        {
            if (!handshaked) return false;
            lock (sync)
            {
                sendQueue.Enqueue(buffer);
                if (sending) return true;
                sending = true;
            }
            ThreadPool.QueueUserWorkItem(_ => Flush());
            return true;
        }

        void Flush()
        {
            while (true)
            {
                byte[] next;
                SslStream ssl;
                lock (sync)
                {
                    if (sendQueue.Count == 0 || stream == null) { sending = false; return; }
                    next = sendQueue.Dequeue();
                    ssl = stream;
                }
                try { ssl.Write(next, 0, next.Length); ssl.Flush(); }
                catch (Exception)
                {
                    OnError(SocketError.ConnectionReset);
                    lock (sync) sending = false;
                    Disconnect();
                    return;
                }
            }
        }

        protected virtual void OnConnecting() { }
        protected virtual void OnConnected() { }
        protected virtual void OnHandshaked() { }
        protected virtual void OnDisconnected() { }
        protected virtual void OnReceived(byte[] buffer, long offset, long size) { }
        protected virtual void OnError(SocketError error) { }

        public void Dispose()
        {
            Disconnect();
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>The I/O threads' context: an exception that an async void handler throws there is logged, as Unity logs
    /// it, where .NET would end the process.</summary>
    sealed class LoggingContext : SynchronizationContext
    {
        public override void Post(SendOrPostCallback d, object state) => ThreadPool.QueueUserWorkItem(_ =>
        {
            SetSynchronizationContext(this);
            try { d(state); }
            catch (Exception e) { UnityEngine.Debug.LogException(e); }
        });

        public override SynchronizationContext CreateCopy() => this;
    }
}
