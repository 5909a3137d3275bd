/*
 * Groups the game's constants into nested static classes: voice settings, story titles, general
 * limits, invitation marker strings, PlayerPrefs and room filter keys, numeric room return codes,
 * scene names and on-screen messages. Values marked const are compiled into each place that uses
 * them, so changing one requires rebuilding that code. The voice settings and story titles are
 * static fields that are read at runtime.
 */
using Brirovel.Room;
using TMPro;
using UnityEngine;

public static class GameConst
{
    public static class Edu_VoiceCallControl
    {
        /// <summary>
        /// These are plain static fields, not const or readonly, so any code can reassign them
        /// while the game runs.
        /// </summary>
        public static string DOMAIN_VIVOX = "mt1s.vivox.com";
        public static string ISSUER_VIVOX = "YOUR_VIVOX_ISSUER";
        public static string TOKENKEY_VIVOX = "YOUR_VIVOX_TOKEN_KEY";
    }
    public static class StoryTitles
    {
        /// <summary>
        /// Holds three titles at indexes 0 to 2; the array reference is readonly, but its elements
        /// can still be replaced.
        /// </summary>
        public static readonly string[] Titles = {
        "Thần gió và mặt trời",
        "Giải thưởng tình bạn",
        "Chú quạ thông minh"
        };
    }

    public static class Common
    {
        /// <summary>
        /// A string.Format template: formatting it with 3 gives "Player 3".
        /// </summary>
        public const string PLAYER = "Player {0}";
        public const string FirstRoom = "FirstRoom";
        public const int NUMBER_RANKING_SHOW = 10;
        public const float TIME_PING = 15f;
    }

    public static class StringConstant
    {
        public const string InviteDefineString = "Invite@Player@Brirovel";
        public const string InviteResponseString = "InviteResponse@Player@Brirovel";
        public const string KickPlayerString = "Kick@Player@Brirovel";
        public const string InviteAcceptString = "JoinRoomResponse@Player@Brirovel";
    }

    public static class PlayerPrefsKeys
    {
        public const string ARENA_KEY = "ARENA_KEY";
    }

    /// <summary>
    /// Filter keys are compared as exact strings, so changing any value, spelling included, changes
    /// which stored property it matches.
    /// </summary>
    public static class RoomFilter
    {
        public const string level = "level";
        public const string gameType = "gameType";
        public const string roomName = "roomName";
        public const string roomNickName = "roomNickName";
        public const string masterClientName = "masterClientName";
        public const string pass = "pass";
        public const string isWaitting = "isWaitting";
        public const string isMasterClientViewer = "isMasterClientViewer";
        public const string joinedPeopleNumber = "joinedPeopleNumber";
    }

    public static class PhotonReturnCode
    {
        /// <summary>
        /// Plain integer codes, to be compared against a returned room code.
        /// </summary>
        public const int ROOM_FULL = 32765;
        public const int ROOM_NOT_EXISTED = 32758;
        public const int ROOM_IN_PLAYED = 32764;
    }


    /// <summary>
    /// Each value must match a scene name exactly for loading by name to work;
    /// LobbyRoomManager.ResolveConnection loads LOGIN.
    /// </summary>
    public static class SceneName
    {
        public const string MAIN_GAME = "MainGame";
        public const string ROOMUI = "RoomUI";
        public const string RANKING = "Ranking";
        public const string SETTING = "Setting";
        public const string QUEST = "Quest";
        public const string FIREND = "Friend";
        public const string SHOP = "Shop";
        public const string CHAT = "Chat";
        public const string INVENTORY = "Inventory";
        public const string PROFILE = "Profile";
        public const string LIBRARY = "Library";
        public const string UI_GLOBAL = "UIGlobal";
        public const string LOGIN = "Login";
        public const string MINIGAME_TYPINGGAME = "TypingGameOffline";
        public const string WAITING_ROOM = "WaitingRoom";
        public const string TYPING_MATCH_GAME = "TypingGame";
        public const string SAILING_MATCH_GAME = "SailingGame";
        public const string MATH_BATTLE_MATCH_GAME = "MathBattleGame";
        public const string SEND_GIFT = "SendGift";
        public const string RECEIVE_GIFT = "ReceiveGift";
        public const string DAILY_BENEFIT = "DailyBenefit";
    }
    public static class GameMessage
    {
        /// <summary>
        /// WAIT_FOR_ANOTHER_PLAYER, PLAYER_NAME_IS_TELLING and CONGRATULATION_TEXT take one format
        /// argument and PLAYER_IS_TELLING_TEXT takes two. Several messages use \n for line breaks,
        /// and PLAYER_NAME_ON_THE_PIT ends with a space so a name can be appended.
        /// </summary>
        public const string NOT_GAIN_LEVEL_91 = "Chua dat lv 91";
        public const string WAIT_FOR_ANOTHER_PLAYER = "Mời bạn {0} lên bục";
        public const string PLAYER_NAME_ON_THE_PIT = "Bắt đầu kể ";
        public const string END_OF_STORY_TELLING = "KẾT THÚC \n Cảm ơn các bé";
        public const string PLAYER_NAME_IS_TELLING = "Bạn {0} đang kể chuyện";
        public const string PLAYER_VOTE_INTRODUCE = "Mời các bé vote";
        public const string WAIT_FOR_ENOUGH_PEOPLE = "KỂ CHUYỆN \n Các bé vui lòng đợi cho đủ người nhé!";
        public const string CONGRATULATION_TEXT = "Chúc mừng đội {0} đã chiến thắng\nKẾT THÚC \n Cảm ơn các bé";
        public const string SOMEONE_HAVE_LEFT = "Có bạn đã thoát khỏi phòng";
        public const string PLAYER_IS_TELLING_TEXT = "Bạn {0} đang kể chuyện ở team {1}";
    }

}
