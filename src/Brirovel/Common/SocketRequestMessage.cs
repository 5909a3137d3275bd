/*
 * Payload shape pairing an action type of type T with untyped data.
 */
namespace Brirovel.Common
{
    public class SocketRequestMessage<T>
    {
        public T ActionType { get; set; }
        public object Data { get; set; }
    }
}
