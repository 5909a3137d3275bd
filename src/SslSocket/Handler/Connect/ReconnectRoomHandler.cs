/*
 * Routes reconnect-room notifications to per-game code on the Unity main thread. Handle queues
 * HandleReconnectRoom, which queues its own switch again, so the work runs one main-thread hop
 * later. Math battle and typing games both go to MathBattleGameCollectData, while sailing and
 * every other game type are ignored.
 */
using System.Threading.Tasks;
using Brirovel.Room;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_GAME_RECONNECT_ROOM)]
    public class ReconnectRoomHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            RoomInfoResponse roomInfo = SocketCommon.ParseObjectSocket<RoomInfoResponse>(message.Data);
            CustomLogger.LogSocket("N_GAME_RECONNECT_ROOM", roomInfo);
            UnityMainThread.Instance.StartAnAction(() => { HandleReconnectRoom(roomInfo); });
            return await Task.FromResult<bool>(true);
        }

        private void HandleReconnectRoom(RoomInfoResponse roomInfo)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // A game type with no case here falls to the empty default, and nothing happens.
                switch (roomInfo.GameType)
                {
                    case GameType.MathBattleGame:
                    case GameType.TypingGame:
                        Singleton<MathBattleGameCollectData>.Instance.HandleReconnectRoom(roomInfo);
                        break;
                    case GameType.SailingGame:
                        break;
                    default:
                        break;
                }
            });
        }
    }
}
