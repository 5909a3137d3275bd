/*
 * Parses the room state sent when the user joins a room, logs it, and forwards it to
 * MathBattleGameCollectData on the Unity main thread for typing and math battle rooms only.
 */
using SslSocket.Common;
using SslSocket.RequestDTO;
using Cysharp.Threading.Tasks;
using UnityEngine;
using System.Threading.Tasks;

using SslSocket.ResponseDTO;
using Brirovel.Room;

namespace SslSocket.Handler.Game
{
    /// <summary>
    /// Message happen when user success join room
    /// </summary>
    [EventMessageHandler(MessageType = NotifyType.N_GAME_ROOM_USERS)]
    public class RoomInfoHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            RoomInfoResponse roomInfoResponse = SocketCommon.ParseObjectSocket<RoomInfoResponse>(message.Data);
            CustomLogger.LogSocket($"{NotifyType.N_GAME_ROOM_USERS}", roomInfoResponse);

            HandleJoinRoom(roomInfoResponse);
            return await Task.FromResult(true);
        }

        private void HandleJoinRoom(RoomInfoResponse roomInfo)
        {
            // The game type is checked before anything is dispatched, so for any other type, such
            // as SailingGame, no action is started and the parsed room info is only logged.
            switch (roomInfo.GameType)
            {
                case GameType.TypingGame:
                case GameType.MathBattleGame:
                    UnityMainThread.Instance.StartAnAction(() =>
                    {
                        MathBattleGameCollectData.Instance.HandleJoinRoomResponse(roomInfo);
                    });
                    break;
                default:
                    break;
            }
        }
    }
}
