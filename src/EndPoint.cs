/*
 * Holds the HTTP method names and the relative URL paths of a backend API, grouped by feature,
 * plus the serializable Position record sent when a player's location is saved. Paths ending in
 * "=" or "?" expect the caller to append a value or query string. Paths with numbered placeholders
 * are meant to be filled with string.Format, with arguments in placeholder order. The static
 * string fields can be reassigned at runtime, while the const ones are fixed and copied into
 * calling code when it is compiled.
 */
using System;

public class Endpoints
{
    /// <summary>
    /// Verb names kept as plain strings, so whatever sends a request passes one of these alongside
    /// a path.
    /// </summary>
    public static string GET = "GET";
    public static string POST = "POST";
    public static string DELETE = "DELETE";
    public static string UPDATE = "UPDATE";
    public static string PUT = "PUT";
    public static string PATCH = "PATCH";

    /// <summary>
    /// Paths carry no host part; the caller must prefix the server address before sending.
    /// </summary>
    public static string LOGIN = "/account/get-access-token/";
    public static string REGISTER_APP = "/account/register-app/";
    public static string MAPS = "/map";
    /// <summary>
    /// The map id is concatenated directly after "mapId=", e.g. appending "3" gives
    /// "/account/domain-udp?mapId=3".
    /// </summary>
    public static string DOMAIN_UDP = "/account/domain-udp?mapId=";


    public static string CREATE_USER_TYPING_TIME = "/typing/create-user-typing-speed";
    public static string UNLOCK_LEVEL = "/typing/unlock-level";
    public static string GET_LASTEST_LEVEL = "/typing/get-latest-level";
    /// <summary>
    /// From here on most entries are const, so they can serve as switch case labels or attribute
    /// arguments, which the static fields above cannot.
    /// </summary>
    public const string GET_SYSTEM_NOTIFICATION = "/notification/system-notification";
    /// <summary>
    /// Only the flag value is appended here, e.g. "true" gives
    /// "/account/user-info?isGetEquipment=true"; the variant for another user's info is further
    /// down.
    /// </summary>
    public const string GET_USER_INFO = "/account/user-info?isGetEquipment=";
    public const string UPDATE_SELECTED_CHARACTER = "/account/select-character";
    public const string CHECK_USER_EXIST = "/account/is-exists?userName=";
    public const string QUICK_LOGIN = "/account/quick-login";

    // User Resource
    public const string LEVEL_MAPPING = "/userresource/level-mapping";
    public const string UPDATE_TOTAL_STAR = "/star/unlock-total-star"; // for get star minigame
    public const string UPDATE_TOTAL_STAR_LEVEL = "";
    public const string UPDATE_CURRENT_STAR_FOR_USE = "/user/update-star"; // for star use

    //season star 
    public const string UPDATE_TOTAL_STAR_FOR_RATE = "/total-star/unlock-total-star";
    public const string GET_TOTAL_STAR_FOR_RATE = "/total-star/hightest-total-number-of-stars";

    //WPM
    public const string LEADERBOARD_CHALLENGE_TYPING = "/leaderboard-challenge-typing/all?count={0}";
    public const string LEADERBOARD_CHALLENGE_TYPING_SCORE = "/leaderboard-challenge-typing/unlock";
    public const string SAVE_COMPETITION_REULTS = "/typing/save-competition-results";

    // minigame
    public const string GET_TYPING_DATA = "/typing/get-typing-area-exam?roomId=";
    public const string GET_RANKING_DATA = "/npc/get-ranking-practice?numberOfUser="; //Get number user typing speed ranking
    public const string GET_WHEEL_INFO = "/wheel/wheel-info";
    /// <summary>
    /// The number of spins goes into the query, e.g. 5 gives "/wheel/spin?numOfSpin=5".
    /// </summary>
    public const string GET_WHEEL_SPIN = "/wheel/spin?numOfSpin={0}";
    public const string POST_WHEEL_BUY_NORMAL_WHEELTICKET = "/wheel/buy-normal-wheelticket";
    public const string POST_RECIEVE_ACCUMMULATE = "/wheel/receive-accummulate";

    //daily checkin
    public const string GET_DAILY_ATTENDANCE_cHECK = "/daily-attendance-check";
    public const string POST_DAILY_ATTENDANCE_CHECK_IN = "/daily-attendance-check/check-in";
    /// <summary>
    /// The placeholder sits in the path itself rather than the query, so the argument becomes the
    /// last path segment.
    /// </summary>
    public const string POST_CHECK_IN_ACCUMULATION_PRIZE = "/daily-attendance-check/accumulation/{0}";

    // leader board
    public const string GET_LEADER_BOARD_CATEGORY = "/system/get-leader-board-category";
    /// <summary>
    /// Four arguments fill the query in order: table type, ranking type, Skip, Limit; e.g. (1, 2,
    /// 20, 10) gives "...GoldTableType=1&amp;GoldRankingType=2&amp;Skip=20&amp;Limit=10". The WPM
    /// table below takes the same four in the same order.
    /// </summary>
    public const string GET_RANKING_GOLD = "/ranking_table/gold_table?GoldTableType={0}&GoldRankingType={1}&Skip={2}&Limit={3}";
    public const string GET_RANKING_WPM = "/ranking_table/wpm_table?WPMTableType={0}&WPMRankingType={1}&Skip={2}&Limit={3}";

    //gate
    public const string UPDATE_GATE_UNLOCK = "/total-star-open-level/unlock";
    public const string GET_GATE_UNLOCK = "/total-star-open-level/get";

    //multi player
    public const string GET_ROOM_GAME_LIST = "/regions/{0}/rooms";
    public const string CREATE_ROOM_GAME = "/rooms";

    //save usergate
    public const string UNLOCK_GATE = "/user-gate/unlock-gate";
    public const string GET_USER_GATE = "/user-gate";
    public const string GET_ALL_GATE = "/gate/getAll";
    public const string GET_UNLOCK_LAND = "/land/unlock-land?landId=";
    public const string GET_LIST_LANDS = "/land/list-lands";

    //Get Version Number
    public const string GET_LATEST_VERSION = "/game-version/get-latest-version";

    //Noti 
    public const string GET_NOTIFICATIONS = "/notification/get-notifications";
    public const string UPDATE_NOTIFICATION_STATUS = "/notification/mark-as-read?notificationId=";
    public const string ADD_NOTIFICATION = "/notification/add";

    //Shopping
    public const string GET_SHOPPING_ITEMS = "/shopping/get-shopping-items";
    public const string BUY_ITEM = "/shopping/buy-item";

    //Configrations
    public const string SET_POSITION = "/account/set-user-position";
    public const string GET_TIPS_AND_TRICKS = "/configuration/tipsandtricks";
    public const string MAX_USER_PER_LOBBY_ROOM = "/configuration/max-user-per-lobby-room";

    // Typing
    public const string GET_BOOK_LIST = "/book/list-books?";
    public const string BUY_BOOK = "/book/buy?bookId=";
    public const string GET_BOOK_CATEGORY = "/book/list-categories";

    //Start play typing
    public const string CAN_CREATE_ROOM_WITH_TICKET = "/configuration/is-account-create-lobby?userId=";
    public const string CAN_CREATE_ROOM = "/configuration/get-competitive?userId=";
    public const string UPDATE_READING_PAGE = "/book/update-read-book";

    // Game
    public const string TOKEN_IS_ACTIVE = "/token/is-active?userId={0}&accessToken={1}";
    public const string GET_SETTING_PLAY= "/typing/get-setting-play-contest";

    //------------------------------------------------------
    //SNS
    //--------------------------------------------------
    public const string FRIEND_SEARCH = "/relationship/search-user?filter=";
    public const string MY_FRIEND = "/relationship/get-friends-list";
    
    public const string FRIEND_RQ_SEND_LIST = "/relationship/set-user-requested";
    public const string FRIEND_RQ_RECEIVE_LIST = "/relationship/get-user-received";

    public const string SEND_FRIEND_RQ = "/relationship/send-friend-request?userId=";

    public const string CANCEL_FRIEND_RQ = "/relationship/cancel-friend-request?userId=";

    public const string ACCEPT_FRIEND_RQ = "/relationship/accept-friend-request?userId=";

    public const string DECLINE_FRIEND_RQ = "/relationship/decline-friend-request?userId=";

    public const string UN_FRIEND = "/relationship/unfriend?userId=";

    public const string NEW_REQUEST_COUNT = "/relationship/count-new-request";

    //Item
    public const string GET_INVENTORY = "/inventory/my-inventory";

    /// <summary>
    /// Same base path as the own-inventory entry above with one extra segment for the other user's
    /// id.
    /// </summary>
    public const string GET_OTHER_INVENTORY = "/inventory/my-inventory/{0}";

    public const string GET_ALL_TICKETS = "/inventory/ticket";

    public const string USE_INVENTORY = "/inventory/use-inventory";

    public const string EQUIPMENT = "/equipment";

    //------------------------------------------------------
    //Chat
    //--------------------------------------------------
    public const string GET_USER_CHAT = "/chat/user?";

    public const string GET_CHAT_CONTENTS = "/chat/get-list?";

    public const string SEEN_CHAT = "/chat/seen?friendId=";


    //------------------------------------------------------
    //GET NPC
    //------------------------------------------------------
    public const string GET_NPC = "/npc?mapid=";


    //------------------------------------------------------
    //LOG
    //------------------------------------------------------
    public const string LOG = "/log?userId=";

    //------------------------------------------------------
    // Những thứ trao đổi với room tạm
    //------------------------------------------------------
    public static string GET_USERS_IN_GAME = "/api/v1/ext/users?limit={0}&offset={1}";

    public static string GET_USER_IN_GAME = "/api/v1/ext/users/{0}";

    public static string GET_MAPS = "/api/v1/ext/maps";

    public static string GET_CONNECT_CONFIG = "/api/v1/ext/connect/{0}";

    /// <summary>
    /// Three arguments in order: game type, then limit, then offset.
    /// </summary>
    public static string GET_ROOMS_GAME = "/api/v1/ext/rooms?gameType={0}&limit={1}&offset={2}";

    public static string POST_CHANGE_MAP = "/api/v1/ext/maps/{0}";

    //------------------------------------------------------
    // Quests
    //------------------------------------------------------
    public const string GET_DAILY_QUEST = "/dailyquest/user-daily-quest";
    /// <summary>
    /// Same path as POST_ACHIEVEMENT_REWARD below, so only the HTTP method sent with it tells the
    /// two requests apart.
    /// </summary>
    public const string PUT_ACHIEVEMENT = "/achievement";
    public const string GET_ACHIEVEMENT_QUEST = "/achievements?isAllLevel=";

    public const string PUT_ACHIEVEMENT_REWARD_GIFT = "/achievements/reward";

    public const string POST_DAILY_REWARD = "/dailyquest/receive-reward?type=";
    public const string POST_ACHIEVEMENT_REWARD = "/achievement";

    //------------------------------------------------------
    //GET NPC QUEST
    //------------------------------------------------------
    public const string GET_DAILY_NPC_DETAIL = "/dailyquest/npc-detail";
    /// <summary>
    /// Five arguments in order: map id, NPC id, value, gold, exp; e.g. (2, 7, 1, 50, 10) gives
    /// "...MapId=2&amp;NPCId=7&amp;Value=1&amp;Gold=50&amp;Exp=10".
    /// </summary>
    public const string POST_TRIGGER_NPC = "/dailyquest/trigger-npc?MapId={0}&NPCId={1}&Value={2}&Gold={3}&Exp={4}";
    public const string GET_QUESTION_CERTIFICATE = "/typing/get-question-certificate";

    //------------------------------------------------------
    //BADGE
    //------------------------------------------------------
    public const string USER_BADGES = "/achievement/user-badges?userId={0}";
    /// <summary>
    /// Two arguments: the achievement id, then the action type.
    /// </summary>
    public const string ACTIVE_INDEX = "/achievement/active-index?achievementId={0}&actionType={1}";

    //------------------------------------------------------
    //ADDITIONAL
    //------------------------------------------------------
    public const string LIKE_PLAYER = "/reaction/like";
    public const string UPDATE_USER_STATISTIC = "/account/update-user-statistic";
    public const string GET_ACTION_REPORT = "/action-report/get-action-report?&UserId={0}";

    //------------------------------------------------------
    //AVATAR
    //------------------------------------------------------
    public const string GET_USER_INFO_OTHER = "/account/user-info?userId={0}&isGetEquipment={1}";

    public const string GET_ACHIEVEMENT_OTHER = "/achievements?userId={0}";

    //------------------------------------------------------
    //SEND GIFT
    //------------------------------------------------------
    public const string SEND_GIFT = "/relationship/send-gift";
    /// <summary>
    /// Ends with a slash, so the caller appends a trailing path segment.
    /// </summary>
    public const string RECEIVE_GIFT = "/relationship/received-gift/";
    public const string RECEIVE_ALL_GIFT = "/relationship/received-all-gift";
    public const string GET_LIST_GIFT = "/relationship/gift";
}

/// <summary>
/// Public fields become the JSON keys when Json.NET serializes it, e.g.
/// {"x":1.0,"y":0.0,"z":2.5,"mapId":"m1"}.
/// </summary>
[Serializable]
public class Position
{
    public float x;
    public float y;
    public float z;
    public string mapId;
}
