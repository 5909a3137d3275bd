/*
 * Applies another player's equipment change to the cached user data and refreshes avatars and the
 * lobby. Handle starts HandleUpdateSkin without awaiting it. That method awaits the user lookup,
 * writes the new equipment, then queues the RealtimeAvatar event and the lobby skin update on the
 * Unity main thread.
 */
using System.Threading.Tasks;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using SslSocket.SocketService;
using EduGame;
using UnityEngine;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_COMMON_UPDATE_EQUIPMENT)]
    public class UpdateEquipmentHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            UpdateCharacterEquipmentResponse res = SocketCommon.ParseObjectSocket<UpdateCharacterEquipmentResponse>(message.Data);
            CustomLogger.LogSocket("N_COMMON_UPDATE_EQUIPMENT", res);
            HandleUpdateSkin(res);
            return await Task.FromResult<bool>(true);
        }

        private async void HandleUpdateSkin(UpdateCharacterEquipmentResponse res)
        {
            UserInGame user = await Singleton<SocketDataManager>.Instance.GetDataUser(res.UserId);
            // An unknown user stops everything: no cache write, no event and no lobby update.
            if (user == null) return;
            user.CharacterEquipments = res.CharacterEquipments;
            UnityMainThread.Instance.StartAnAction(() =>
            {
                Singleton<EventManager>.Instance.Notify(EventName.RealtimeAvatar, user.Id);
                if (LobbyRoomManager.Instance)
                {
                    LobbyRoomManager.Instance.UpdateSkinPlayer(res);
                    Debug.Log($"Player {res.DisplayName} Update Skin {Newtonsoft.Json.JsonConvert.SerializeObject(res.CharacterEquipments)}");
                }
            });
        }
    }
}
