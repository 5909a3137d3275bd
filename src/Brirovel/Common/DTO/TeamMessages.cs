/*
 * Bodies of the team-room messages: players, team state, boats and their scores, and the requests
 * and responses for joining, leaving, inviting and changing team status. Team references are
 * strings, whether called TeamId or TeamIndex. Requests name the user, team and room; responses
 * carry what the other players' views need, such as names and slot positions.
 */
using System.Collections.Generic;
using Brirovel.Common.Enum;
using Brirovel.Room;

namespace Brirovel.Common.DTO
{
    /// <summary>A player of a team room; TeamId "-1" means not on a team.</summary>
    public class UserInfo
    {
        public string UserId { get; set; }
        public string UserName { get; set; }
        public int CharacterIndex { get; set; }
        public string TeamId { get; set; }
        /// <summary>
        /// The player's slot within the team.
        /// </summary>
        public int PositionIndex { get; set; }
        public bool IsReady { get; set; }
        public bool IsCaptain { get; set; }
        public int InvidualScore { get; set; }
    }

    public class TeamInfo
    {
        /// <summary>
        /// A string like the TeamId fields it is matched against.
        /// </summary>
        public string TeamIndex { get; set; }
        public TeamStatus TeamStatus { get; set; }
        public int MaxPlayerInTeam { get; set; }
    }

    public class BoatInfoDTO
    {
        public int Index { get; set; }
        /// <summary>
        /// Score is the boat's total; ScoreForThisQuestion is a separate value carried alongside
        /// it.
        /// </summary>
        public int Score { get; set; }
        public int ScoreForThisQuestion { get; set; }
        /// <summary>
        /// The players on this boat, as UserInfo entries.
        /// </summary>
        public List<UserInfo> ListPlayerSocket { get; set; }
    }

    public class JoinTeamRequest
    {
        public string TeamId { get; set; }
        public string UserId { get; set; }
        public string RoomId { get; set; }
    }

    public class JoinTeamResponse
    {
        public bool IsSuccess { get; set; }
        public MessageCode Message { get; set; }
        public string UserName { get; set; }
        public string TeamId { get; set; }
        /// <summary>
        /// The slot the joining player took, so the other players can place them.
        /// </summary>
        public int PositionIndex { get; set; }
    }

    public class LeaveTeamRequest
    {
        public string TeamId { get; set; }
        public string UserId { get; set; }
        public string RoomId { get; set; }
    }

    public class LeaveTeamResponse
    {
        public string UserName { get; set; }
        public string TeamId { get; set; }
        public int PositionIndex { get; set; }
        /// <summary>
        /// The team's captain after the leave, which may have changed.
        /// </summary>
        public string CaptainName { get; set; }
    }

    public class InviteCaptainTeamRequest
    {
        public string UserIdWasInvited { get; set; }
        public string TeamId { get; set; }
        public string RoomId { get; set; }
    }

    public class InviteCaptainTeamResponse
    {
        /// <summary>
        /// Players are sent as SailingGamePlayer here, not UserInfo.
        /// </summary>
        public List<SailingGamePlayer> listUserInTeam { get; set; }
    }

    public class InviteTeamRequest
    {
        public string ReceiverId { get; set; }
        public string TeamId { get; set; }
        public string RoomId { get; set; }
    }

    public class InviteTeamResponse
    {
        public string SenderUserName { get; set; }
        public string TeamId { get; set; }
    }

    public class ChangeStatusTeamRequest
    {
        public string TeamId { get; set; }
        public string RoomId { get; set; }
        public string UserId { get; set; }
    }

    public class ChangeStatusTeamResponse
    {
        public string TeamId { get; set; }
        /// <summary>
        /// The team's ready state after the change.
        /// </summary>
        public bool IsReady { get; set; }
    }
}
