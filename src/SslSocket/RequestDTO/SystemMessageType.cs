/*
 * Declares the enum SystemMessageType in SslSocket.RequestDTO; it defines no named values.
 */
namespace SslSocket.RequestDTO
{
    public enum SystemMessageType
    {
    }
}
