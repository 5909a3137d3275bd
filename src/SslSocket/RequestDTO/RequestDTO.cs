/*
 * Common base for request payloads; it declares no keyed members itself.
 */
using MessagePack;

namespace SslSocket.RequestDTO
{
    [MessagePackObject]
    public class RequestDTO
    {
        public RequestDTO() { }
    }
}
