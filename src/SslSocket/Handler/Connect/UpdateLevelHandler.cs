/*
 * Applies a level change to the cached user and tells the UI. Handle fires HandleChangeLevelPlayer
 * and returns true. That method awaits the user lookup, sets the new level, then raises
 * RealtimeAvatar and updates the lobby on the Unity main thread.
 */
using System.Threading.Tasks;
using EduGame;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using UnityEngine;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_COMMON_LEVEL_UP)]
    public class UpdateLevelHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            LevelUpResponse res = SocketCommon.ParseObjectSocket<LevelUpResponse>(message.Data);
            CustomLogger.LogSocket("N_COMMON_LEVEL_UP", res);
            HandleChangeLevelPlayer(res);
            return await Task.FromResult<bool>(true);
        }

        private async void HandleChangeLevelPlayer(LevelUpResponse res)
        {
            UserInGame user = await Singleton<SocketDataManager>.Instance.GetDataUser(res.UserId);
            if (user != null)
                user.Level = res.NewLevel;
            // Unlike the equipment handler, a missing user does not stop here. The event is
            // skipped, but the lobby still receives the level change and the log prints an empty
            // name.
            UnityMainThread.Instance.StartAnAction(() =>
            {
                if (user != null)
                    Singleton<EventManager>.Instance.Notify(EventName.RealtimeAvatar, user.Id);
                if (LobbyRoomManager.Instance)
                {
                    LobbyRoomManager.Instance.UpdateLevelPlayer(res);
                    Debug.Log($"Player {user?.DisplayName} Update level {res.NewLevel}"); 
                }
            });
        }
    }
}
