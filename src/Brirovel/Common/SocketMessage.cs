namespace Brirovel.Common
{
    /// <summary>
    /// Outer envelope of the legacy sockets; Data is a SocketRequestMessage (or a
    /// SocketRequestGameType) and comes back as JSON to be parsed again.
    /// </summary>
    public class SocketMessage
    {
        public MessageGroup MessageGroup { get; set; }
        public object Data { get; set; }
    }
}
