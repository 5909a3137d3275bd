/*
 * Payload shape pairing a game type of type T with untyped data.
 */
namespace Brirovel.Common
{
    public class SocketRequestGameType<T>
    {
        public T GameType { get; set; }
        public object Data { get; set; }
    }
}
