/*
 * Reacts to a player's status change in the map. Handle decodes the payload and starts
 * HandleChangeStatusPlayer without awaiting it. That method awaits the cached user and writes the
 * new status, then runs three steps in order. It removes the player from the lobby unless they are
 * on the main screen, tells friend lists when they reach the main screen or quit, and closes the
 * socket when the local user has quit. Lobby and friend updates are queued on the Unity main
 * thread; the socket close is not.
 */
using System.Threading.Tasks;
using EduGame;
using SslSocket.Common;
using SslSocket.Enum;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.SocketService;
using UnityEngine;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_COMMON_UPDATE_USER_STATUS_IN_MAP)]
    public class UpdateUserStatusHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            UserStatusUpdateResponse res = SocketCommon.ParseObjectSocket<UserStatusUpdateResponse>(message.Data);
            CustomLogger.LogSocket("N_COMMON_UPDATE_USER_STATUS_IN_MAP", res);
            HandleChangeStatusPlayer(res);
            return await Task.FromResult<bool>(true);
        }

        private async void HandleChangeStatusPlayer(UserStatusUpdateResponse res)
        {
            UserInGame user = await Singleton<SocketDataManager>.Instance.GetDataUser(res.UserId);
            if (user != null)
            {
                user.Status = res.Status;
                CustomLogger.LogErrorOfOther($"EDG Player {user.DisplayName} change status {user.Status.ToString()} ");
            }
            else
            {
                Debug.LogError($"EDG UserID {res.UserId} not has in list");
                // An uncached user ends processing here, so even the local user's QUIT will not
                // close the socket unless that user was cached.
                return;
            }
            HandleDisplayPlayer(user);
            HandleStatusInFriend(res);
            HandleQuitGame(res);
        }

        private void HandleDisplayPlayer(UserInGame user)
        {
            UnityMainThread.Instance.StartAnAction(() =>
            {
                // Reads user.Status when the queued action runs, not when it was queued.
                if (user.Status != SslSocket.Enum.UserStatus.MAIN_SCREEN && LobbyRoomManager.Instance != null)
                    LobbyRoomManager.Instance.DeletePlayerUserId(user.Id);
            });
        }

        private void HandleStatusInFriend(UserStatusUpdateResponse res)
        {
            if (res.Status == SslSocket.Enum.UserStatus.MAIN_SCREEN || res.Status == SslSocket.Enum.UserStatus.QUIT)
            {
                string userId = res.UserId;
                UnityMainThread.Instance.StartAnAction(() => 
                { 
                    try
                    {
                        Singleton<EventManager>.Instance.Notify(EventName.ChangeUserStatus, userId);
                    }
                    catch(System.Exception)
                    {
                        CustomLogger.LogEDG("EDG catch handle user status");
                    }
                });
                CustomLogger.LogErrorOfOther($"Notify {userId} HandleChangeStatusPlayer {res.Status}");
            }
        }

        private void HandleQuitGame(UserStatusUpdateResponse res)
        {
            // Compared case-sensitively with Equals, unlike the upper-cased comparison in the
            // join-map handler.
            if (res.UserId.Equals(Singleton<Config>.Instance.UserInfo.id) &&
                res.Status == UserStatus.QUIT)
            {
                SocketMainService.CloseSocket();
            }
        }
    }
}
