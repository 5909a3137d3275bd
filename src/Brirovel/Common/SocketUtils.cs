using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using UnityEngine;

namespace Brirovel.Common
{
    /// <summary>
    /// Framing of the legacy TCP sockets: [int32 length][1 type byte][payload]. A type byte of '{'
    /// is the first character of a JSON payload, and the length then covers the whole JSON.
    /// </summary>
    public static class SocketUtils
    {
        private const int MAX_LENGTH = 100000;

        public static Thread StartThread(Action action, bool isBackground)
        {
            var thread = new Thread(() => action()) { IsBackground = isBackground };
            thread.Start();
            return thread;
        }

        public static void StartNewThread(Action action, bool isBackground)
        {
            StartThread(action, isBackground);
        }

        /// <summary>
        /// Blocks until one whole frame is read and returns its payload as text; "" for a frame whose
        /// length is out of range.
        /// </summary>
        public static string ReceivedData(Socket socket)
        {
            var length = BitConverter.ToInt32(Receive(socket, sizeof(int)), 0);
            if (length > MAX_LENGTH || length < 0)
            {
                return "";
            }

            var type = Receive(socket, 1);
            if (type[0] == (byte)'{')
            {
                return "{" + Encoding.UTF8.GetString(Receive(socket, length - 1));
            }
            return Encoding.UTF8.GetString(Receive(socket, length));
        }

        public static void SendSocketData(Socket socket, byte type, object data)
        {
            if (socket == null || !socket.Connected)
            {
                Debug.LogWarning("Legacy socket not connected, not sent: " + JsonConvert.SerializeObject(data));
                return;
            }

            var payload = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(data));
            var frame = new byte[sizeof(int) + 1 + payload.Length];
            Array.Copy(BitConverter.GetBytes(payload.Length), frame, sizeof(int));
            frame[sizeof(int)] = type;
            Array.Copy(payload, 0, frame, sizeof(int) + 1, payload.Length);
            socket.Send(frame);
        }

        private static byte[] Receive(Socket socket, int size)
        {
            var buffer = new byte[size];
            var read = 0;
            while (read < size)
            {
                var count = socket.Receive(buffer, read, size - read, SocketFlags.None);
                if (count == 0)
                {
                    // The peer closed: close our side too, which ends the callers' receive loops.
                    socket.Close();
                    throw new SocketException((int)SocketError.ConnectionReset);
                }
                read += count;
            }
            return buffer;
        }
    }
}
