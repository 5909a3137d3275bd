/*
 * One game action with an untyped payload that callers parse again.
 */
namespace Brirovel.Common
{
    public class MessageData
    {
        public GameAction ActionType { get; set; }
        public object Data { get; set; }
    }
}
