/*
 * Declares the data shapes exchanged with the game's web API and master socket. These are response
 * envelopes with success, code, message and data, plus user, friend, chat, room, shop, gift,
 * reward and attendance records and request bodies. Apart from constructors that copy arguments
 * into fields, the types hold no logic. Field and property names act as the serialized keys, so
 * renaming one changes the wire format. Several classes use dictionaries, auto-properties,
 * nullable DateTime or object members, which Unity's JsonUtility does not fill. The imported
 * Newtonsoft.Json handles them.
 */
using System;
using System.Collections.Generic;
using _1.Game.Scripts.DTO;
using Duck.Http.Service;
using Brirovel.City.DTO.Request;
using Brirovel.Common.DTO;
using Brirovel.Common.Enum;
using Brirovel.DTO;
using Brirovel.Log;
using Brirovel.Room;
using Newtonsoft.Json;
using SslSocket.Enum;
using SslSocket.ResponseDTO;

namespace EduGame
{
    namespace APIDataType
    {
        /// <summary>
        /// Envelope whose data member is the Data record below. It has the same four-field shape as
        /// DataAPI&lt;T&gt;, with T fixed to Data.
        /// </summary>
        [Serializable]
        public class MessageDetails
        {
            public bool success;
            public string message;

            public int code;
            public Data data;
        }
        /// <summary>
        /// Error-shaped reply with code, error and message, but no success flag and no payload.
        /// </summary>
        [Serializable]
        public class DataApiMaster
        {
            public int code;
            public string error;
            public string message;
        }
        /// <summary>
        /// Holds both tokens and the profile. Each field name is the key it binds to, so the
        /// snake_case spellings (refresh_token, school_name) and camelCase ones (userName,
        /// displayName) are not interchangeable.
        /// </summary>
        [Serializable]
        public class Data
        {
            //login
            public string id;
            public string refresh_token;
            public string access_token;
            public string email;
            public string address;
            public string userName;
            public string firstname;
            public string lastname;
            public string school_name;
            public string displayName;

        }
        
        [Serializable]
        public class Character
        {
            public string characterId;
        }
        /// <summary>
        /// Same envelope as DataAPI&lt;string&gt;; the text payload sits in data.
        /// </summary>
        [Serializable]
        public class GameVersion
        {
            public bool success;

            public int code;
            public string message;
            public string data;
        }
        
        [Serializable]
        public class Notification
        {
            public string id;

            public string title;
            
            public string description;
            
        }
        
        /// <summary>
        /// Envelope whose data is a single boolean answer.
        /// </summary>
        [Serializable]
        public class UserCheck
        {
            public bool success;

            public int code;
            public string message;
            public bool data;
        }
        
        /// <summary>
        /// Envelope whose data is a single integer.
        /// </summary>
        [Serializable]
        public class MaxUserPerLobbyRoom
        {
            public bool success;

            public int code;
            public string message;
            public int data;
        }

        [Serializable]
        public class AfterUnlockStt
        {
            public int remainingGold;
        }
        
        /// <summary>
        /// description is typed object, so any JSON value (string, null or a nested object)
        /// deserializes into it. Readers must check its runtime type before use.
        /// </summary>
        [Serializable]
        public class LandInfor
        {
            public string id;

            public int landIndex;

            public string name;

            public object description;

            public int levelToUnlock;

            public int goldToUnlock;

            public int expReward;

            public bool canAccess;

        }
        [Serializable]
        public class BookData
        {
            public string id;

            public string title;

            public string author;

            public int totalPage;

            public string coverUrl;

            public string url;

            public int lastReadingPage;

            public int gold;

            public bool received;
        }

        [Serializable]
        public class BookCategoryData
        {
            public string id;
            public string name;
        }
        
        /// <summary>
        /// One page of a paged book query: results holds the entries and pageCount the number of
        /// pages.
        /// </summary>
        [Serializable]
        public class BookListData
        {
            public List<BookData> results;
            public int pageCount;
        }

        [Serializable]
        public class ReadingPage
        {
            public string bookId;

            public int lastPage;
        }
        [Serializable]
        public class LogKibana
        {
            public string tittle;
            public string content;
        }
        /// <summary>
        /// Base shop entry. ShopCharacterData and ShopBalloonData inherit every field here, so a
        /// field added here appears in both serialized shapes.
        /// </summary>
        [Serializable]
        public class ItemData
        {
            public string id;
            public string name;
            public string description;
            public int gold;
            public int itemType;
            public int index;
            public bool received;
            public int itemTier;
        }

        [Serializable]
        public class ShopCharacterData : ItemData
        {
            public string characteristics;
            public int intelligence;
            public int reloadSpeed;
            public int energy;
            public int strength;
            public int movementSpeed;
        }

        [Serializable]
        public class ShopBalloonData : ItemData
        {
            public string color;
            public int glamour;
        }

        /// <summary>
        /// Groups the two shop lists under the keys characters and ballons, spelled exactly as
        /// these field names.
        /// </summary>
        [Serializable]
        public class ShopData
        {
            public List<ShopCharacterData> characters;
            public List<ShopBalloonData> ballons;
        }

        [Serializable]
        public class Star
        {
            public int star;
        }
        [Serializable]
        public class DataStar
        {
            public string id;
            public string userName;
            public int star;
        }
        
        /// <summary>
        /// Flat row whose field names carry table-style prefixes. DataTotalStarList wraps such rows
        /// under items.
        /// </summary>
        [Serializable]
        public class DataTotalStar
        {
            public string TotalStar_id;
            public string TotalStar_user_id;
            public string user_userName;
            public int TotalStar_star;
        }

        [Serializable]
        public class DataTotalStarList
        {
            public List<DataTotalStar> items;
        }
        [Serializable]
        public class Characters
        {
            public string id;

            public int characterIndex;

            public string name;
        }

        [Serializable]
        public class LoginInfo
        {
            public string imeiId;
            public string sessionId;
        }
        
        /// <summary>
        /// Full user profile. totalStar is long while totalExp is int, and dateOfBirth is object,
        /// so it takes whatever JSON value arrives. The three playerPosition floats together form
        /// one position, and equipment is a list of FittingUser entries.
        /// </summary>
        [Serializable]
        public class UserInfo
        {
            public string id;

            public string userName;

            public string email;

            public long totalStar;

            public int totalExp;

            public int level;

            public string firstName;

            public string lastName;

            public string displayName;

            public string address;

            public string phoneNumber;
        
            public string schoolName;
        
            public string description;
            
            public object dateOfBirth;
            
            public int expToNextLevel;

            public float playerPositionX;
            public float playerPositionY;
            public float playerPositionZ;
            public List<FittingUser> equipment;

            public bool isLiked;
            public int totalLike;

            public int indexAvatarFrame;

            public string lastSelectedMapId;
        }

        [Serializable]
        public class LevelMapping
        {
            public string id;

            public int level;

            public int exp;
        }

        /// <summary>
        /// startTime and endTime are kept as strings, not parsed dates.
        /// </summary>
        [Serializable]
        public class SettingPlayContestDTO
        {
            public string startTime;
            public string endTime;
            public int numberOfTestSetting;
            public int numberOfTestActual;
        }
        //Friend
        [Serializable]
        public class FriendData
        {
            /// <summary>
            /// relationship is a raw int, and fittings maps each BodyPositionEnum slot to a string.
            /// UpdatedAt is nullable, so it is null unless the second constructor or a deserializer
            /// sets it.
            /// </summary>
            public string userId;
            public string userName;
            public int level;
            public int lastSelectedCharacterIndex;
            public string nickName;
            public int relationship;
            public string sentRequestAddFriendMessage;
            public bool isNewFriend;
            public bool isNewRequest;
            public Dictionary<BodyPositionEnum, string> fittings;
            public bool hasGiftDoNotReceived;
            public bool canSendGift;
            public int indexAvatarFrame;
            public DateTime? UpdatedAt;
            /// <summary>
            /// Gives deserializers a no-argument constructor alongside the two parameterized ones.
            /// </summary>
            public FriendData() { }
            /// <summary>
            /// Sets identity, level, character index, message and the two new-flags.
            /// hasGiftDoNotReceived and canSendGift stay false, while UpdatedAt and fittings stay
            /// null.
            /// </summary>
            public FriendData(string uId, string uName, int lv, int charIndex, string nicName,string mess,bool isNewFri,bool isNewRq)
            {
                userId = uId;
                userName = uName;
                level = lv;
                lastSelectedCharacterIndex = charIndex;
                nickName = nicName;
                isNewFriend = isNewFri;
                isNewRequest = isNewRq;
                sentRequestAddFriendMessage = mess;
            }

            /// <summary>
            /// Adds the gift flags and a non-null UpdatedAt to what the shorter constructor sets.
            /// The this. prefix is required where the nickName, hasGiftDoNotReceived and
            /// canSendGift parameters share the fields' names.
            /// </summary>
            public FriendData(string uId, string uName, int lv, int charIndex, string nickName, string mess, bool isNewFri, bool isNewRq, bool hasGiftDoNotReceived, bool canSendGift,DateTime updateAt)
            {
                this.userId = uId;
                this.userName = uName;
                this.level = lv;
                this.lastSelectedCharacterIndex = charIndex;
                this.nickName = nickName;
                this.isNewFriend = isNewFri;
                this.isNewRequest = isNewRq;
                this.sentRequestAddFriendMessage = mess;
                this.hasGiftDoNotReceived = hasGiftDoNotReceived;
                this.canSendGift = canSendGift;
                this.UpdatedAt = updateAt;
            }
        }
        
        /// <summary>
        /// Uses PascalCase auto-properties, which Unity's JsonUtility ignores. Newtonsoft writes
        /// them as UserId and Message.
        /// </summary>
        [Serializable]
        public class SendFriendRequestDTO
        {
            public string UserId { get; set; }
            public string Message { get; set; }
        }
        [Serializable]
        
        public class Fittings
        {
            public string HEAD;
            public string UPPER_BODY;
            public string LOWER_BODY;
            public string FOOT;
        }


        [Serializable]
        public class Item
        {
            public string itemId;
            public string itemName;
            public int index;
            public int amount;

            public string description;
            public int itemTier;
        }

        [Serializable]
        public class Ticket
        {
            public string id;
            public string name;
            public int index;
            public string description;
            public int itemTier;
            public int itemType;
        }

        [Serializable]
        public class ObjectChatResult
        {
            //ID đối phương
            public string userId;

            public string userName;
            public int unreadMessage;
            public string updatedAt;

            public int characterIndex;
            public int level;
            public Dictionary<BodyPositionEnum, string> fittings;
            public int indexAvatarFrame;
            /// <summary>
            /// Fills only id, name and character index. unreadMessage, level and indexAvatarFrame
            /// stay 0, while updatedAt and fittings stay null.
            /// </summary>
            public ObjectChatResult(string id, string name,int charIndex)
            {
                userId = id;
                userName = name;
                characterIndex = charIndex;
            }
            public ObjectChatResult() { }
        }

        /// <summary>
        /// port is a string here while SocketConfig.port is an int. The positions use double rather
        /// than the float used in UserInfo and PostionDefault.
        /// </summary>
        [Serializable]
        public class DomainInfo
        {
            public string domain;
            public string port;

            public double playerPositionX;
            public double playerPositionY;
            public double playerPositionZ;
        }
        
        /// <summary>
        /// One map with its index, a list of PostionDefault positions and connectedCount.
        /// </summary>
        [Serializable]
        public class MapId
        {
            public string id;

            public string name;

            public string description;

            public int index;
            
            public List<PostionDefault> defaultPositions;
            
            public int connectedCount;
        }
        [Serializable]
        public class PostionDefault
        {
            public float playerPositionX;
            public float playerPositionY;
            public float playerPositionZ;
        }

        [Serializable]
        public class ObjectChat
        {
            public List<ObjectChatResult> results;
        }
        
        [Serializable]
        public class ChatUnitResult
        {
            public Dictionary<BodyPositionEnum, string> fittings;
            public string userId;
            public string friendId;

            public string id;
            public string messageContent;
            public bool isMyMessage;
            public string userName;

            public int index;
            public int characterIndex;

            public string createdAt;

            public int level;

            public int indexAvatarFrame;

            /// <summary>
            /// These constructors set only messageContent and userName, plus isMyMessage in the
            /// four-argument form. Every other member, including characterIndex, keeps its default.
            /// </summary>
            public ChatUnitResult(string mess, string uName)
            {
                messageContent = mess;
                userName = uName;
            }
            public ChatUnitResult(string mess, string uName,bool ismine,int charId)
            {
                messageContent = mess;
                userName = uName;
                isMyMessage = ismine;
            }
            public ChatUnitResult(string mess, string uName,int charId)
            {
                messageContent = mess;
                userName = uName;
            }
            public ChatUnitResult() { }

        }
        
        [Serializable]
        public class ChatUnitResultListData
        {
            public List<ChatUnitResult> results;
        }
        
        /// <summary>
        /// Nests chat lines two levels deep: listData, then results.
        /// </summary>
        [Serializable]
        public class ChatContents
        {
            public ChatUnitResultListData listData;

        }

        /// <summary>
        /// password starts as string.Empty, so an unset password is empty rather than null.
        /// configJson carries the game-specific settings as a string.
        /// </summary>
        [Serializable]
        public class RoomInfo
        {
            public string regionId;
            public string roomId;
            public string roomOwner;
            public string roomOwnerId;
            public string createBy;
            public string roomName;
            public string password=string.Empty;
            public GameType gameType;
            public string configJson;
            public int currentPlayer;
            public int roomSize;
            public int maxPlayer;
            public List<RequireItemJoinRoom> listRewardItem;
            public int shortId;
           
        }

        /// <summary>
        /// Lobby listing entry: RoomInfo plus player and viewer counts, a hasPassword flag and a
        /// RoomStatus.
        /// </summary>
        [Serializable]
        public class RoomGame
        {
            public bool hasPassword;
            public int playerCount;
            public int viewerCount;
            public RoomInfo roomInfo;
            public RoomStatus status;
        }

        public class RequireItemJoinRoom
        {
            public string Id;
            public int Index;
            public string Name;
        }
        
        /// <summary>
        /// Request body for creating a room. ListRewardItem names RewardItem with its full
        /// _1.Game.Scripts.DTO namespace.
        /// </summary>
        public class CreateRoomDto
        {
            public string RegionId;
            public string RoomName;
            public GameType GameType;
            public string Password;
            public string ConfigJson;
            public int PlayerIndex;
            public int RoomSize;
            public string RequiredItem;
            public List<_1.Game.Scripts.DTO.RewardItem> ListRewardItem;
            public int NumOfReward;
        }

        /// <summary>
        /// The sailing config uses properties, while the math and typing configs use fields. All
        /// three share PlayersPerTeam and Team, and only the typing config adds a Language.
        /// </summary>
        public class ConfigJsonSailingGame
        {
            public int PlayersPerTeam { get; set; }
            public int Team { get; set; }
        }

        public class ConfigJsonMathBattleGame
        {
            public int PlayersPerTeam;
            public int Team;
            
            public bool IsOnlyViewer;
        }
        public class ConfigJsonTypingGame
        {
            public int PlayersPerTeam;
            public int Team;
            
            public bool IsOnlyViewer;
            
            public LanguageType Language;
        }
        
        /// <summary>
        /// Generic envelope: success, message and code describe the outcome, and data holds the
        /// typed payload. DataAPIList&lt;T&gt; below is the same with a List&lt;T&gt; payload.
        /// </summary>
        [Serializable]
        public class DataAPI<T>
        {
            public bool success;
            public string message;
            public int code;
            public T data;
        }
        public class DataAPIList<T>
        {
            public bool success;
            public string message;
            public int code;
            public List<T> data;
        }
        [Serializable]
        public class SendGiftRequestDTO
        {
            public string friendId;
            public string giftId;

            /// <summary>
            /// With no parameterless constructor, Newtonsoft deserializes through this constructor,
            /// matching friendId and giftId to JSON keys by parameter name.
            /// </summary>
            public SendGiftRequestDTO(string friendId, string giftId)
            {
                this.friendId = friendId;
                this.giftId = giftId;
            }
        }
        
        [Serializable]
        public class ReceiveGiftResponseDTO
        {
            public string userName;
            public string displayName;
            public RewardTypeEnum giftType;
            public int amount;
            
            /// <summary>
            /// The parameter order is displayName then userName, the reverse of the field order, so
            /// positional callers must follow the parameters.
            /// </summary>
            public ReceiveGiftResponseDTO(string displayName , string userName, RewardTypeEnum giftType, int amount)
            {
                this.displayName = displayName;
                this.userName = userName;
                this.giftType = giftType;
                this.amount = amount;
            }
        }

        [Serializable]
        public class GiftInfoDTO
        {
            public string userName;
            public string displayName;
            public Dictionary<BodyPositionEnum, string> fittings;
            public int indexAvatarFrame;
            public RewardTypeEnum giftType;
            public int amount;
            public int characterIndex;
            public int level;
            /// <summary>
            /// fittings and indexAvatarFrame are not parameters, so they stay null and 0.
            /// </summary>
            public GiftInfoDTO(string displayName, string userName, RewardTypeEnum giftType, int amount
            ,int characterIndex,int level)
            {
                this.displayName = displayName;
                this.userName = userName;
                this.giftType = giftType;
                this.amount = amount;
                this.characterIndex = characterIndex;
                this.level = level;
            }
        }

        [Serializable]
        public class GiftDTO
        {
            public string id;
            public RewardTypeEnum giftType;
            public int amount;
            public int index;
            public int requireLevel;
            public int closeness;
        }

        /// <summary>
        /// Members take implicit values 0 to 14 in declaration order, for example LOGIN 0 and
        /// PLAY_MATH 14. Inserting or reordering members changes the number any integer-serialized
        /// value maps to.
        /// </summary>
        [Serializable]
        public enum ActionReportTypeEnum
        {
            LOGIN,
            LOGOUT,
            RECEIVEGOLD,
            RECEIVEEXP,
            RECEIVEACHIVEMENT,
            LEVELUP,
            PLAYGAME,
            ADDFRIEND,
            REACTFRIEND,
            RECEIVEGIFT,
            CHATFRIEND,
            SENDGIFT,
            PRACTICE,
            PLAY_TYPING,
            PLAY_MATH
        }

        [Serializable]
        public class ActionHistoryPost
        {
            /// <summary>
            /// The three timestamps are nullable, so they can be absent. listItemReceived starts as
            /// an empty list, so Add works without a null check.
            /// </summary>
            public DateTime? createdAt;
            
            public DateTime? updatedAt;
            
            public DateTime? deletedAt;
            
            public ActionReportTypeEnum type { get; set; }
            
            public string data { get; set; }
            
            public string description { get; set; }
            
            public string userId { get; set; }
            
            public string action { get; set; }
            
            public int goldReceived { get; set; }
            
            public int expReceived { get; set; }
            
            public List<ReceivedItem> listItemReceived { get; set; } = new List<ReceivedItem>();
            
            public int totalLike { get; set; }
            
            public int totalComment { get; set; }
            
            public int totalShare { get; set; }
        }

        public class ReceivedItem
        {
            public string itemId { get; set;}
            
            public int amount { get; set; }
        }

        /// <summary>
        /// Declaration order gives GOLD 0, EXP 1 and ITEM 2.
        /// </summary>
        [Serializable]
        public enum DailyAttendanceCheckRewardTypeEnum
        {
            GOLD,
            EXP,
            ITEM
        }
        
        /// <summary>
        /// Two lists: accumulation rewards, each with a targetValue, and per-day entries flagged
        /// with isCurrentDate. Both carry isReceived.
        /// </summary>
        [Serializable]
        public class UserDailyAttendanceCheckResponseDTO
        {
            public List<UserAccumulationDailyAttendanceCheckDTO> listDataAccumulation { get; set; }
            
            public List<UserDailyAttendanceCheckDTO> listDataDailyAttendanceCheck { get; set; }
        }
        
        
        
        [Serializable]
        public class UserAccumulationDailyAttendanceCheckDTO
        {
            public int id { get; set; }
            
            public string itemId { get; set; }
            
            public RewardTypeEnum rewardType { get; set; }
            
            public long amount { get; set; }
            
            public int targetValue { get; set; }
            
            public bool isReceived { get; set; }
        }
        
        [Serializable]
        public class UserDailyAttendanceCheckDTO
        {
            public int id { get; set; }
            
            public string itemId { get; set; } 
            
            public RewardTypeEnum rewardType { get; set; }
            
            public long amount { get; set; }
            
            public bool isReceived { get; set; }
            
            public bool isCurrentDate { get; set; }
        }


        /// <summary>
        /// Adds Id and Rate to the members inherited from RewardItemDTO.
        /// </summary>
        [Serializable]
        public class WheelItem : RewardItemDTO
        {
            public int Id { get; set; }
            public int Rate { get; set; }
        }

        /// <summary>
        /// Adds isReceived, Id and NumberToArchive to the RewardItemDTO members. The camelCase
        /// isReceived sits beside PascalCase properties, and each binds under its own spelling.
        /// </summary>
        [Serializable]
        public class WheelAccummulation : RewardItemDTO
        {
            public bool isReceived { get; set; }
            public int Id { get; set; }
            public int NumberToArchive { get; set; }
        }

        /// <summary>
        /// Wheel state: the item and accumulation lists, two counters and the ticket count.
        /// </summary>
        [Serializable]
        public class WheelInfo
        {
            public List<WheelItem> WheelItems { get; set; }
            public List<WheelAccummulation> WheelAccummulations { get; set; }
            public int TimesOfSpinned { get; set; }
            public int TimesOfArchived { get; set; }
            public int NumberOfWheelTicket { get; set; }
        }

        [Serializable]
        public class EquipTrophy
        {
            public string AchievementId;
            public EquipAchivementType actionType;
        }

        [Serializable]
        public class UseItemDTO
        {
            public string ItemId;
            /// <summary>
            /// Amount is long, unlike the int amounts in Item and GiftDTO.
            /// </summary>
            public long Amount;
        }

        [Serializable]
        public class EquimentItems
        {
            public string additionalProp1;
            public string additionalProp2;
            public string additionalProp3;
        }

        [Serializable]
        public class SkinEquipment
        {
            /// <summary>
            /// Maps body slots to strings through a dictionary, unlike the fixed-slot Fittings and
            /// EquimentItems classes.
            /// </summary>
            public Dictionary<BodyPositionEnum, string> equimentItems;
            public string displayName;
            public string mapId;
        }

        /// <summary>
        /// Envelope shape with an extra metaData string and a boolean data.
        /// </summary>
        [Serializable]
        public class ItemLogin
        {
            public bool success;

            public int code;
            public string message;
            public string metaData;

            public bool data;

        }

        /// <summary>
        /// Registration request. grade is the only numeric field, dateOfBirth travels as a string,
        /// and errorMessage sits beside the input fields.
        /// </summary>
        [Serializable]
        public class RegisterRequest
        {
            public string userName;
            public string password;
            public string firstName;
            public string lastName;
            public string email;
            public string address;
            public int grade;
            public string schoolName;
            public string displayName;
            public string description;
            public string dateOfBirth;
            public string phoneNumber;
            public string orgId;
            public string imeiId;
            public string sessionId;
            public string errorMessage;
        }

        /// <summary>
        /// Values follow the sign convention of comparisons: Lower -1, Equal 0, Greater 1. Casting
        /// any other integer yields a value that matches no member.
        /// </summary>
        [Serializable]
        public enum CheckResult
        {
            Lower = -1,
            Equal = 0,
            Greater = 1
        }
        /// <summary>
        /// Carries a secretKey and separate SocketConfig host and port settings for TCP and UDP.
        /// </summary>
        [Serializable]
        public class ConnectMasterResponse
        {
            public string secretKey;
            public SocketConfig tcp;
            public SocketConfig udp;

        }
        [Serializable]
        public class SocketConfig
        {
            public string id;
            public string host;
            public int port;
        }
    }
}
