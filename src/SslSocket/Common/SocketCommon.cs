/*
 * JSON-only wrapper that handlers use to decode a NotifyMessage's Data bytes into typed responses.
 */
using MessagePack.Resolvers;
using MessagePack;
using SslSocket.RequestDTO;

namespace SslSocket.Common
{
    public class SocketCommon
    {
        public static T ParseObjectSocket<T>(byte[] data)
        {
            return MessageConverter.Deserialize<T>(data);
        }
    }
}
