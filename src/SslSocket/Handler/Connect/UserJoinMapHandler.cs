/*
 * Registers a player who joined the map. Handle decodes the payload and calls HandleUserJoinMap
 * directly. That method builds a UserInGame, stores it by id in the shared
 * SocketDataManager.UserInGames dictionary and logs every cached name. If the joiner is the local
 * user, the login is marked as having received the socket and a pending last action may be sent.
 * Every join ends with a ChangeUserStatus event on the Unity main thread.
 */
using System.Threading.Tasks;
using EduGame;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.SocketService;
using UnityUtils;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_COMMON_JOIN_MAP)]
    public class UserJoinMapHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            UserInMapResponse user = SocketCommon.ParseObjectSocket<UserInMapResponse>(message.Data);
            CustomLogger.LogSocket("N_COMMON_JOIN_MAP", user);
            HandleUserJoinMap(user);
            return await Task.FromResult<bool>(true);
        }

        private void HandleUserJoinMap(UserInMapResponse user)
        {
            UserInGame userData = new UserInGame()
                                  {
                                      Id = user.UserId,
                                      CharacterEquipments = user.CharacterEquipments,
                                      DisplayName = user.DisplayName,
                                      Level = user.Level,
                                      Status = user.Status
                                  };
            // Indexer assignment, so a repeat join replaces the earlier entry instead of throwing.
            Singleton<SocketDataManager>.Instance.UserInGames[userData.Id] = userData;
            string listPlayerName = "NEWSOCKET --- List user in game";
            foreach (var userPair in Singleton<SocketDataManager>.Instance.UserInGames)
            {
                listPlayerName += $" --- {userPair.Value.DisplayName}";
            }

            CustomLogger.LogErrorOfOther(listPlayerName);
            // Case-insensitive match: an id of "ab12" equals a configured "AB12" once both are
            // upper-cased.
            if (user.UserId.ToUpper().Equals(Singleton<Config>.Instance.UserInfo.id.ToUpper()))
            {
                Login.Instance.IsReceivedSocket = true;
                CallLastAction();
            }

            CustomLogger.LogErrorOfOther("Notify event:" + user.UserId);
            UnityMainThread.Instance.StartAnAction(() => { Singleton<EventManager>.Instance.Notify(EventName.ChangeUserStatus, user.UserId); });
        }
        
        private void CallLastAction()
        {
            // The flag acts as a one-shot: the last action is sent once, then the flag is cleared
            // until something sets it again.
            if (Singleton<SocketDataManager>.Instance.IsRequireAuthen)
            {
                SocketMainService.SendLastAction();
                Singleton<SocketDataManager>.Instance.IsRequireAuthen = false;
            }
        }
    }
}
