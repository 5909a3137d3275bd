/*
 * Action codes for each message group. No value has an explicit number, so each is numbered by its
 * position and any reordering changes what is sent.
 */
namespace Brirovel.Common
{
    public enum MessageGroup
    {
        /// <summary>
        /// At 0, so an unset MessageGroup reads as NAN.
        /// </summary>
        NAN,
        CONNECT,
        CHAT,
        FRIEND,
        GAME
    }

    public enum UserConnectAction
    {
        LOGIN,
        PING,
        RECONNECT,
        ANOTHER_LOGIN,
        APPLICATION_QUIT,
        JOIN_MAIN_SCREEN,
        LEAVE_MAIN_SCREEN,
        NEW_PLAYER,
        UPDATE_EQUIPMENT,
        UPDATE_USER_INFO,
        OUT_ROOM_GAME,
        NOT_READY
    }

    public enum UserChatAction
    {
        /// <summary>
        /// NOT_FOUND is 0 here and in the friend and game enums, so an unset action reads as
        /// NOT_FOUND.
        /// </summary>
        NOT_FOUND,
        GLOBAL_CHAT,
        FRIEND_CHAT,
        FRIEND_CHAT_FAILED,
        ROOM_CHAT,
        TEAM_CHAT
    }

    public enum UserFriendAction
    {
        NOT_FOUND,
        NEW_FRIEND_REQUEST,
        ACCEPT_FRIEND_REQUEST,
        DECLINE_FRIEND_REQUEST,
        CANCEL_FRIEND_REQUEST,
        UN_FRIEND
    }

    public enum UserGameAction
    {
        NOT_FOUND,
        QUICK_JOIN,
        REQUEST_JOIN_ROOM,
        REJECT_JOIN_ROOM,
        JOIN_ROOM_RESPONSE,
        MEMBER_LEFT_ROOM,
        REQUEST_JOIN_TEAM,
        MEMBER_LEFT_TEAM,
        INVITE_JOIN_ROOM,
        INVITE_JOIN_TEAM,
        INVITE_CAPTAIN,
        READY_PLAY_GAME,
        START_GAME,
        REQUEST_LIST_FRIEND
    }

    public enum GameAction
    {
        /// <summary>
        /// GameAction has no empty value, so an unset ActionType reads as START_SUCCESSFULL, the
        /// action the sailing receive loop forwards.
        /// </summary>
        START_SUCCESSFULL,
        REJECT_RECONNECT,
        REQUEST_QUESTION,
        ANSWER_QUESTION
    }
}
