/*
 * Defines the response data shapes for chat, map presence, friends, score boards, questions, room
 * membership, game start, invitations and equipment updates. Every class is marked
 * [MessagePackObject] with integer [Key] attributes. MessagePack therefore writes each object as
 * an array in key order, and the key numbers, not the property names, must line up with the other
 * side's layout. Most classes derive from the empty ResponseDTO; ErrorMessage and RewardItem do
 * not. Several types nest others, for example score boards that hold player entries and room
 * snapshots that hold user roles.
 */
using MessagePack;
using Brirovel.Common.Enum;
using Brirovel.Room;
using SslSocket.Enum;
using System;
using System.Collections.Generic;

namespace SslSocket.ResponseDTO
{
    /// <summary>
    /// Empty base with no keys of its own, so a derived class's layout consists only of its own Key
    /// members.
    /// </summary>
    [MessagePackObject()]
    public class ResponseDTO
    {

    }


    [MessagePackObject()]
    public class ChatInGameResponse : ResponseDTO
    {
        [Key(0)] public string Message { get; set; }
        [Key(1)] public string SenderId { get; set; }
        [Key(2)] public DateTime TimeSent { get; set; }

    }



    [MessagePackObject()]
    public class ChatInTeamResponse : ResponseDTO
    {
        [Key(0)] public string SenderName { get; set; }
        [Key(1)] public string Message { get; set; }
        [Key(2)] public int CharacterIndex { get; set; }
    }

    [MessagePackObject()]
    public class LeaveMainScreenResponse : ResponseDTO
    {
        [Key(0)] public string UserId { get; set; }
        [Key(1)] public string UserName { get; set; }
        [Key(2)] public UserState Status { get; set; }
    }

    [MessagePackObject()]
    public class UserInMapResponse : ResponseDTO
    {
        /// <summary>
        /// These initializers mean a newly constructed instance holds empty strings rather than
        /// null in these two fields.
        /// </summary>
        [Key(0)] public string UserId { get; set; } = string.Empty;
        [Key(1)] public string DisplayName { get; set; } = string.Empty;
        [Key(2)] public int Level { get; set; }
        /// <summary>
        /// Uses the same map shape as UpdateCharacterEquipmentResponse.CharacterEquipments: one
        /// string per body position.
        /// </summary>
        [Key(3)] public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
        [Key(4)] public UserStatus Status { get; set; }
    }
    /// <summary>
    /// Does not derive from ResponseDTO, so it cannot be passed where a ResponseDTO is required.
    /// </summary>
    [MessagePackObject()]
    public class ErrorMessage
    {
        [Key(0)] public ErrorCode Code { get; set; }
        [Key(1)] public string Message { get; set; }
    }

    #region Friend

    [MessagePackObject()]
    public class FriendResponse : ResponseDTO
    {
        [Key(0)] public string UserId { get; set; }
        [Key(1)] public string Message { get; set; }
    }

    #endregion Friend

    #region ScoreBoard

    [MessagePackObject()]
    public class ScoreBoardResponse : ResponseDTO
    {
        /// <summary>
        /// Each entry is a PlayerScoreBoardResponse; the same entry type also appears in
        /// GamePlayersReponse.ScoreState.
        /// </summary>
        [Key(0)] public List<PlayerScoreBoardResponse> ScoreBoard { get; set; }
    }
    /// <summary>
    /// Renaming any property here leaves the wire format unchanged, since only the key numbers are
    /// written.
    /// </summary>
    [MessagePackObject()]
    public class PlayerScoreBoardResponse : ResponseDTO
    {
        [Key(0)] public string UserId { get; set; }
        [Key(1)] public int InvidualScore { get; set; }
        [Key(2)] public long GoldReward { get; set; }
        [Key(3)] public long ExpReward { get; set; }
        [Key(4)] public List<RewardItem> RewardItems { get; set; }
        [Key(5)] public bool IsViewer { get; set; }
        [Key(6)] public int WPM { get; set; }
        [Key(7)] public int Rank { get; set; }
        [Key(8)] public int Time { get; set; }
    }
    /// <summary>
    /// Nested in PlayerScoreBoardResponse.RewardItems; like ErrorMessage, it has no ResponseDTO
    /// base.
    /// </summary>
    [MessagePackObject()]
    public class RewardItem
    {
        [Key(0)] public string Id { get; set; }
        [Key(1)] public int Index { get; set; }
        [Key(2)] public int Amount { get; set; }
    }

    #endregion

    #region Question
    [MessagePackObject()]
    public class SingleAnswerQuestionResponse : ResponseDTO
    {
        [Key(0)] public string Id { get; set; }
        [Key(1)] public int Score { get; set; }
        [Key(2)] public int Index { get; set; }

        [Key(3)]
        //Time của thằng này
        public int TotalTime { get; set; }

        [Key(4)]
        //Dùng cho viewer biết thằng đó là ai trong list ui
        public string UserId { get; set; }
    }


    /// <summary>
    /// Also used as GamePlayersReponse.CurrentQuestion, so the question in progress arrives in the
    /// same shape as a standalone one.
    /// </summary>
    [MessagePackObject()]
    public class SingleQuestionResponse : ResponseDTO
    {
        [Key(0)] public string Question { get; set; }
        [Key(1)] public int Index { get; set; }
        [Key(2)] public string Id { get; set; }
        [Key(3)] public int TimeExpire { get; set; }
    }

    #endregion Question

    [MessagePackObject()]
    public class StartGameRespone : ResponseDTO
    {
        [Key(0)] public string Host { get; set; }
        [Key(1)] public int Port { get; set; }
        [Key(2)] public GameType GameType { get; set; }
        [Key(3)] public string GameId { get; set; }
    }

    [MessagePackObject()]
    public class RewardItemDTO : ResponseDTO
    {
        /// <summary>
        /// Key numbers follow the declaration order of the members.
        /// </summary>
        [Key(0)] public RewardTypeEnum RewardType { get; set; }
        [Key(1)] public string ItemId { get; set; }
        [Key(2)] public long Amount { get; set; }
    }

    [MessagePackObject()]
    public class UpdateCharacterEquipmentResponse : ResponseDTO
    {
        /// <summary>
        /// UserId and UserName start as empty strings, while DisplayName has no initializer and is
        /// null when constructed.
        /// </summary>
        [Key(0)] public string UserId { get; set; } = "";
        [Key(1)] public Dictionary<BodyPositionEnum, string> CharacterEquipments { get; set; }
        [Key(3)] public string UserName { get; set; } = "";
        [Key(4)] public string DisplayName { get; set; }
    }

    [MessagePackObject()]
    public class InviteRoomResponse : ResponseDTO
    {
        [Key(0)] public string SenderId { get; set; }
        [Key(1)] public string RoomId { get; set; }
        /// <summary>
        /// Password defaults to an empty string rather than null.
        /// </summary>
        [Key(2)] public string Password { get; set; } = "";
        [Key(3)] public string RoomName { get; set; }
    }

    [MessagePackObject()]
    public class GamePlayersReponse : ResponseDTO
    {
        /// <summary>
        /// A room snapshot: players in a string-keyed map, each with a role and a ready flag, plus
        /// the owner id, the question and score state, and the current question.
        /// </summary>
        [Key(0)] public Dictionary<string, UserRoomResponse> UserRooms { get; set; }
        [Key(1)] public string OwnerId { get; set; }
        [Key(2)] public List<string> QuestionState { get; set; }
        [Key(3)] public List<PlayerScoreBoardResponse> ScoreState { get; set; }
        [Key(4)] public SingleQuestionResponse CurrentQuestion { get; set; }
    }

    [MessagePackObject()]
    public class RoomInfoResponse : ResponseDTO
    {
        [Key(0)] public string RoomName { get; set; }
        [Key(1)] public string RoomId { get; set; }
        [Key(2)] public string RoomOwnerId { get; set; }
        [Key(3)] public string Password { get; set; }
        [Key(4)] public GameType GameType { get; set; }
        /// <summary>
        /// Users holds the same UserRoomResponse entries that GamePlayersReponse keeps in a
        /// dictionary, here as a list.
        /// </summary>
        [Key(5)] public List<UserRoomResponse> Users { get; set; }
    }

    [MessagePackObject()]
    public class RoomMateJoinResponse : ResponseDTO
    {
        [Key(0)] public string UserId { get; set; }
        [Key(1)] public bool IsViewer { get; set; }
    }

    [MessagePackObject()]
    public class RoomMateLeaveResponse : ResponseDTO
    {
        [Key(0)] public string UserId { get; set; }
        [Key(1)] public string NewOwnerId { get; set; }
    }

    [MessagePackObject()]
    public class UserRoomResponse : ResponseDTO
    {
        [Key(0)] public UserRoomRole Role { get; set; }
        [Key(1)] public bool IsReady { get; set; }
        [Key(2)] public string UserId { get; set; }
    }
}
