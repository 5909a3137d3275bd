using Brirovel.Room;

namespace Brirovel.Common
{
    /// <summary>
    /// A game-socket frame as received: a SocketMessage whose Data is a SocketRequestGameType, whose
    /// own Data holds a MessageData.
    /// </summary>
    public class GameSocketMessage
    {
        public MessageGroup MessageGroup { get; set; }
        public SocketRequestGameType<GameType> Data { get; set; }
    }
}
