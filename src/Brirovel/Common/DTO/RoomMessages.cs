/*
 * Bodies of the room messages: leaving, inviting and answering invites, quick and normal joining,
 * starting a game, and the connection checks that come before a start.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;

namespace Brirovel.Common.DTO
{
    public class LeaveRoomRequest
    {
        public string UserId { get; set; }
        public string RoomId { get; set; }
        public string RegionId { get; set; }
    }

    public class InviteRoomRequest
    {
        /// <summary>
        /// Lower camel case here, so these JSON keys differ in case from the Pascal-case properties
        /// of the other classes.
        /// </summary>
        public string roomId { get; set; }
        public List<UserDto> listUserIdReceiver { get; set; }
    }

    /// <summary>An invitation to a room, received from another user.</summary>
    public class InviteRoomResponse
    {
        public string RoomId { get; set; }
        public string UserIdSend { get; set; }
    }

    public class ResultInviteRoomRequest
    {
        public string RoomId { get; set; }
        public bool IsAccept { get; set; }
        public string SenderId { get; set; }
        public string ReceiverDisplayName { get; set; }
        public string ReceiverId { get; set; }
        public bool IsDecline { get; set; }
    }

    /// <summary>The answer of an invited user.</summary>
    public class DeclineInviteRoom
    {
        public string ReceiverName { get; set; }
        /// <summary>
        /// The invited user's answer, with the name of the user who gave it.
        /// </summary>
        public ResponseInvite ResponseInvite { get; set; }
    }

    public class QuickJoinRoomResponse
    {
        public string Message { get; set; }
    }

    public class JoinRoomResponse
    {
        /// <summary>
        /// Status, a message code and the room itself; RoomInfo carries the room's state on a join.
        /// </summary>
        public EnumStatus Status { get; set; }
        public MessageCode Message { get; set; }
        public RoomInfo RoomInfo { get; set; }
    }

    public class StartGameRequest
    {
        public string RoomId { get; set; }
        public string RequestID { get; set; }
        /// <summary>
        /// The ids of the users marked ready when the start is requested.
        /// </summary>
        public List<string> ListUserIdReady { get; set; }
    }

    public class StartableResponseDTO
    {
        /// <summary>
        /// Ids of users not yet connected, returned when a start is checked.
        /// </summary>
        public List<string> UsersNotConnected { get; set; }
    }

    public class ConnectPlayGameSocketResponseDTO
    {
        public EnumStatus Status { get; set; }
    }
}
