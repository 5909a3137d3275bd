/*
 * Turns a room invitation notification into an invite popup. Handle starts
 * HandleInviteRoomResponse without awaiting it, so Handle returns true before the wait and the
 * sender lookup run. The popup is shown on the Unity main thread, with a RoomInfo built from the
 * room id and password.
 */
using System.Threading.Tasks;
using EduGame;
using EduGame.APIDataType;
using EduGame.Manager;
using EduGame.UI;
using SslSocket.Common;
using SslSocket.RequestDTO;
using SslSocket.ResponseDTO;
using UnityEngine;

namespace SslSocket.Handler.Connect
{
    [EventMessageHandlerAttribute(MessageType = NotifyType.N_GAME_INVITE_JOIN_ROOM)]
    public class InviteRoomHandler : BaseHandler
    {
        public override async Task<bool> Handle(NotifyMessage message, BaseSocketClient session)
        {
            InviteRoomResponse res = SocketCommon.ParseObjectSocket<InviteRoomResponse>(message.Data);
            CustomLogger.LogSocket("N_GAME_INVITE_JOIN_ROOM", res);
            HandleInviteRoomResponse(res);
            return await Task.FromResult<bool>(true);
        }

        public async void HandleInviteRoomResponse(InviteRoomResponse inviteRoomResponse)
        {
            // Polls every 100 ms. It leaves once the scene stops loading the main scene or a
            // LobbyRoomManager appears, and keeps waiting while neither holds.
            while (Singleton<Config>.Instance.SceneStatus == SceneStatus.IS_LOADING_MAIN_SCENE && !LobbyRoomManager.Instance)
            {
                await Task.Delay(100);
            }
            CustomLogger.LogErrorOfOther("NEW SOCKET PLAYER IN LOBBY");
            UserInGame sender = await Singleton<SocketDataManager>.Instance.GetDataUser(inviteRoomResponse.SenderId);
            RoomInfo roomInfo = new RoomInfo() { roomId = inviteRoomResponse.RoomId, password = inviteRoomResponse.Password };
            UnityMainThread.Instance.StartAnAction(() =>
            {
                Singleton<Notice>.Instance.ShowPopupInvite(sender, roomInfo);
            });
        }
    }
}
