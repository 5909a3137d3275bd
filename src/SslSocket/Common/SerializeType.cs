/*
 * Lists the two serialisation formats, JSON and MessagePack, as SerializeType values.
 */
namespace SslSocket.Common
{
    public enum SerializeType
    {
        JSON,
        MessagePack
    }
}
